using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using C1.Framework;

namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// Helpers of the split container: scaling, naming, images, hot tracking and signatures.
    /// </summary>
    internal static class ScUtil
    {
        /// <summary>
        /// Zero means the DPI has not been measured yet. After the first call the factor is cached
        /// for the life of the process.
        /// </summary>
        private static float _dpiFactor;

        /// <summary>
        /// Scales a value by the screen DPI / 96.
        /// </summary>
        internal static int Scale(int value)
        {
            if (_dpiFactor == 0F)
            {
                float dpi = 96F;
                try
                {
                    // A zero handle gives the screen's device context. A non-positive DpiX is
                    // ignored and 96 is kept.
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        if (g.DpiX > 0F)
                        {
                            dpi = g.DpiX;
                        }
                    }
                }
                catch (Exception)
                {
                    // no screen (e.g. under Mono without a display): keep 96
                }
                // For example, 144 dpi gives 1.5, so Scale(20) returns 30.
                _dpiFactor = dpi / 96F;
            }
            return Scale(value, _dpiFactor);
        }

        /// <summary>
        /// Scales a value by a factor, rounded.
        /// </summary>
        internal static int Scale(int value, float factor)
        {
            // Math.Round rounds halves to even, so Scale(5, 0.5F) gives 2, not 3.
            return (int)Math.Round(value * factor);
        }

        /// <summary>
        /// Gets the name when it is free in the container, else the first free c1SplitterPanelN.
        /// </summary>
        internal static string CreateUniqueName(IContainer container, string name)
        {
            // The requested name is returned unchanged only when it is non-empty and not yet used
            // in the container.
            if (!string.IsNullOrEmpty(name) && container.Components[name] == null)
            {
                return name;
            }
            string baseName = typeof(C1SplitterPanel).Name;
            // This lowers the first letter, giving "c1SplitterPanel"; the first candidate is
            // "c1SplitterPanel1". The loop ends at the first free number.
            baseName = char.ToLower(baseName[0]) + baseName.Substring(1);
            for (int i = 1; ; i++)
            {
                name = baseName + i;
                if (container.Components[name] == null)
                {
                    return name;
                }
            }
        }

        /// <summary>
        /// Gets a new bitmap where key colour 1 (black) becomes color1 and key colour 2 (white) becomes color2.
        /// </summary>
        internal static Image Replace2Colors(Image image, Color color1, Color color2)
        {
            // The caller owns the returned bitmap.
            Bitmap bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            using (Bitmap src = new Bitmap(image))
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color p = src.GetPixel(x, y);
                        // Alpha is masked off, so only the RGB value selects a key colour. Every
                        // other pixel is copied as is.
                        int rgb = p.ToArgb() & 0xFFFFFF;
                        if (rgb == 0x000000)
                        {
                            // The pixel's alpha is scaled by the target's alpha. For example, 128
                            // * 128 / 255 gives 64.
                            p = Color.FromArgb(p.A * color1.A / 255, color1);
                        }
                        else if (rgb == 0xFFFFFF)
                        {
                            p = Color.FromArgb(p.A * color2.A / 255, color2);
                        }
                        bmp.SetPixel(x, y, p);
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Gets the index-th of count equal slices laid side by side.
        /// </summary>
        internal static Image ExtractImageH(Image image, int index, int count)
        {
            // Integer division drops leftover pixels. For example, width 30 with count 4 gives
            // 7-pixel slices at 0, 7, 14 and 21, and the last 2 columns are never used.
            int w = image.Width / count;
            return Extract(image, new Rectangle(index * w, 0, w, image.Height));
        }

        /// <summary>
        /// Gets the index-th of count equal slices stacked top to bottom.
        /// </summary>
        internal static Image ExtractImageV(Image image, int index, int count)
        {
            int h = image.Height / count;
            return Extract(image, new Rectangle(0, index * h, image.Width, h));
        }

        /// <summary>
        /// Gets whether the pointer is over the element now.
        /// </summary>
        internal static bool IsElementHot(Element element)
        {
            XView view = element.View;
            return view != null && view.IsMouseOver(element);
        }

        /// <summary>
        /// Gets whether the assembly is signed with this library's own public key token.
        /// </summary>
        internal static bool CheckKnownSignatures(Assembly assembly)
        {
            if (assembly == null)
            {
                return false;
            }
            byte[] token = assembly.GetName().GetPublicKeyToken();
            byte[] own = typeof(ScUtil).Assembly.GetName().GetPublicKeyToken();
            // An empty token, meaning an unsigned assembly, gives false even when this assembly's
            // token is also empty.
            if (token == null || own == null || token.Length == 0 || token.Length != own.Length)
            {
                return false;
            }
            for (int i = 0; i < token.Length; i++)
            {
                if (token[i] != own[i])
                {
                    return false;
                }
            }
            return true;
        }

        // a copy of a part of an image
        private static Image Extract(Image image, Rectangle r)
        {
            Bitmap bmp = image as Bitmap;
            if (bmp != null)
            {
                // The copy is made with Bitmap.Clone. Other Image types are first copied into a
                // temporary bitmap, which is disposed once the slice is cloned.
                return bmp.Clone(r, PixelFormat.Format32bppArgb);
            }
            using (Bitmap copy = new Bitmap(image))
            {
                return copy.Clone(r, PixelFormat.Format32bppArgb);
            }
        }
    }
}
