/*
 * Checks the container's appearance on a shown window. Each appearance property must repaint and
 * reset through its property descriptor. Settings reach a nested container only while
 * UpdateNestedContainers is true. Visual styles spread to nested containers and are recognised
 * again from their colours. The tooltip must use the container's tooltip colours. Snapshots are
 * compared as raw pixel bytes, and the tooltip test reads the screen itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.ZalvoZa.Tests
{
    public class AppearanceTests
    {
        /// <summary>
        /// Copies Stride × Height bytes, padding included, so two snapshots compare equal only when
        /// every byte matches.
        /// </summary>
        private static byte[] Pixels(Harness h)
        {
            using (Bitmap bmp = h.Snapshot())
            {
                BitmapData data = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                bmp.UnlockBits(data);
                return bytes;
            }
        }

        [Fact]
        public void AppearancePropertiesRepaintAndReset()
        {
            using (Harness h = new Harness())
            {
                // Includes a collapsible panel, a non-resizable middle panel drawn with a fixed
                // line, and a bordered fill panel.
                C1SplitterPanel left = h.Add("Folders", PanelDockStyle.Left, 150);
                left.Collapsible = true;
                h.Add("Top", PanelDockStyle.Top, 100).Resizable = false;
                h.Add("Fill").BorderWidth = 2;
                h.Show();
                byte[] original = Pixels(h);
                // Pairs of property name and new value.
                object[] changes =
                {
                    "BackColor", Color.Red, "ForeColor", Color.Red, "Font", new Font(FontFamily.GenericSerif, 14),
                    "BorderColor", Color.Red, "BorderWidth", 3, "CollapsingAreaColor", Color.Red,
                    "FixedLineColor", Color.Red, "FixedLineWidth", 3, "SplitterColor", Color.Red, "SplitterWidth", 8,
                    "HeaderBackColor", Color.Red, "HeaderForeColor", Color.Red, "HeaderHeight", 30,
                    "HeaderLineWidth", 3, "HeaderTextOffset", 20, "BoldHeaderFont", false, "LineBelowHeader", false,
                    "EnlargeCollapsingHandle", true
                };
                for (int i = 0; i < changes.Length; i += 2)
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(h.Container)[(string)changes[i]];
                    // Each property must start at its default, become serializable once set, and
                    // change the pixels. After reset it must be default again and give back the
                    // original pixels. A failure names the property.
                    Assert.False(pd.ShouldSerializeValue(h.Container), pd.Name);
                    pd.SetValue(h.Container, changes[i + 1]);
                    Assert.True(pd.ShouldSerializeValue(h.Container), pd.Name);
                    Assert.False(original.SequenceEqual(Pixels(h)), pd.Name + " is not painted");
                    if (pd.Name == "ForeColor")
                    {
                        h.Container.ForeColor = Color.Empty; // Mono's ResetForeColor raises no ForeColorChanged
                    }
                    pd.ResetValue(h.Container);
                    Assert.False(pd.ShouldSerializeValue(h.Container), pd.Name);
                    Assert.True(original.SequenceEqual(Pixels(h)), pd.Name + " is not reset");
                }
            }
        }

        [Fact]
        public void NestedContainersFollowTheOuterOneWhileUpdateNestedContainers()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel panel = h.Add("Outer");
                ZalvoZa inner = new ZalvoZa();
                panel.Controls.Add(inner);
                h.Show();
                // Each enum member names a public container property of the same name.
                foreach (NestedStyleProperty nsp in Enum.GetValues(typeof(NestedStyleProperty)))
                {
                    PropertyInfo pi = typeof(ZalvoZa).GetProperty(nsp.ToString());
                    // Members with no such property, or with an enum type, are skipped.
                    if (pi == null || pi.PropertyType.IsEnum)
                    {
                        continue; // InnerVisualStyle (see VisualStyles) and the one-value gradient
                    }
                    object value = pi.GetValue(h.Container, null);
                    Type t = pi.PropertyType;
                    // Picks a new value by type: ints get +2, bools flip, a double becomes 0.25,
                    // strings get a placeholder and any other type a Font.
                    value = t == typeof(Color) ? (object)Color.Teal : t == typeof(int) ? (object)((int)value + 2)
                        : t == typeof(bool) ? (object)!(bool)value : t == typeof(double) ? (object)0.25
                        : t == typeof(string) ? (object)"Do {0}" : new Font(FontFamily.GenericSerif, 12);
                    pi.SetValue(h.Container, value, null);
                    // The inner container must report the very value set on the outer one.
                    Assert.True(value.Equals(pi.GetValue(inner, null)), pi.Name);
                }

                // With the flag off, the inner container keeps Teal and takes the flag itself.
                // Turning it on again pushes the outer Navy at once.
                h.Container.UpdateNestedContainers = false;
                h.Container.SplitterColor = Color.Navy;
                Assert.Equal(Color.Teal, inner.SplitterColor);
                Assert.False(inner.UpdateNestedContainers);
                h.Container.UpdateNestedContainers = true;
                Assert.Equal(Color.Navy, inner.SplitterColor);
                Assert.True(inner.UpdateNestedContainers);
            }
        }

        [Fact]
        public void VisualStylesApplyToTheContainerAndItsNestedOnes()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel panel = h.Add("Outer");
                ZalvoZa inner = new ZalvoZa();
                panel.Controls.Add(inner);
                h.Show();
                Assert.Equal(VisualStyle.Office2010Blue, h.Container.VisualStyle);

                h.Container.VisualStyle = VisualStyle.System;
                // These are the System entries of ScPreset's colour table.
                Assert.Equal(SystemColors.ControlDark, h.Container.FixedLineColor);
                Assert.Equal(VisualStyle.System, inner.VisualStyle);
                Assert.Equal(SystemColors.Control, inner.SplitterColor);

                inner.SplitterColor = Color.Red;
                // With one colour changed, no style matches all four colours, so the style reads
                // Custom. The reset makes it System again.
                Assert.Equal(VisualStyle.Custom, inner.VisualStyle);
                inner.ResetVisualStyle();
                Assert.Equal(VisualStyle.System, inner.VisualStyle);

                // A container added later also takes System.
                ZalvoZa added = new ZalvoZa();
                panel.Controls.Add(added);
                Assert.Equal(VisualStyle.System, added.VisualStyle);
            }
        }

        [Fact]
        public void TheToolTipIsDrawnWithTheToolTipProperties()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("Folders", PanelDockStyle.Left, 150);
                left.Collapsible = true;
                h.Add();
                h.Container.ToolTipBackColor = Color.Yellow;
                h.Container.ToolTipForeColor = Color.Blue;
                h.Container.ToolTipBorderColor = Color.Red;
                h.Container.ToolTipFont = new Font(FontFamily.GenericSansSerif, 16);
                h.Container.ToolTipShadow = false;
                h.Container.ToolTipRoundedCorners = true;
                h.Container.ToolTipUseFading = false;
                // UseFading passes straight to InnerTooltip, even before the window is shown.
                Assert.False(h.Container.InnerTooltip.UseFading);
                h.Show();
                // The pointer is moved to (146, 200), inside the 150-pixel left panel, and the
                // test pumps before reading the screen.
                h.Move(146, 200);
                Harness.Pump();

                // what the screen shows below the pointer; the pointer itself stays uncovered,
                // else the tooltip window takes the mouse from the container
                Point at = h.Container.PointToScreen(new Point(100, 200));
                using (Bitmap screen = new Bitmap(300, 80))
                {
                    using (Graphics g = Graphics.FromImage(screen))
                    {
                        g.CopyFromScreen(at, Point.Empty, screen.Size);
                    }
                    // Counts yellow background, red border, blue text, and yellow within the first
                    // cursor-height rows of the 300×80 capture.
                    int[] seen = new int[4];
                    for (int y = 0; y < screen.Height; y++)
                    {
                        for (int x = 0; x < screen.Width; x++)
                        {
                            int argb = screen.GetPixel(x, y).ToArgb();
                            seen[0] += argb == Color.Yellow.ToArgb() ? 1 : 0;
                            seen[1] += argb == Color.Red.ToArgb() ? 1 : 0;
                            seen[2] += argb == Color.Blue.ToArgb() ? 1 : 0;
                            seen[3] += argb == Color.Yellow.ToArgb() && y < SystemInformation.CursorSize.Height ? 1 : 0;
                        }
                    }
                    // The thresholds need each colour to be present. seen[3] must be zero, so the
                    // tooltip begins below the rows the pointer covers.
                    Assert.True(seen[0] > 500 && seen[1] > 50 && seen[2] > 20 && seen[3] == 0, string.Join(",", seen));
                }
                // The tooltip is hidden before the harness is disposed.
                h.Container.InnerTooltip.Hide(h.Container);
            }
        }
    }
}
