using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Framework;
using Xunit;

namespace C1.Win.ZalvoZa.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void PanelsDockInCollectionOrderAndTheLastFills()
        {
            using (Harness h = new Harness())
            {
                // The border of 2 moves every panel in by 2, so the inner area of the 600 by 400
                // client runs from 2 to 598 across and from 2 to 398 down.
                h.Container.BorderWidth = 2;
                C1SplitterPanel left = h.Add("Left", PanelDockStyle.Left, 150);
                C1SplitterPanel top = h.Add("", PanelDockStyle.Top, 100);
                top.Resizable = false;
                C1SplitterPanel right = h.Add("", PanelDockStyle.Right, 120);
                C1SplitterPanel fill = h.Add();
                h.Show();

                // header of 21 above the left panel, splitter of 4 after it, fixed line of 1 after the top one
                Assert.Equal(new Rectangle(2, 23, 150, 375), left.Bounds);
                // The left panel was docked first, so the top panel starts to its right: 156 = 2 +
                // 150 + 4, and 442 = 598 - 156.
                Assert.Equal(new Rectangle(156, 2, 442, 100), top.Bounds);
                // 478 = 598 - 120, and 103 = 2 + 100 + 1 for the fixed line.
                Assert.Equal(new Rectangle(478, 103, 120, 295), right.Bounds);
                // The fill panel takes what remains: 318 = 478 - 4 - 156, where the 4 is the right
                // panel's splitter.
                Assert.Equal(new Rectangle(156, 103, 318, 295), fill.Bounds);

                // Once the top panel is gone, the right and fill panels reach the top border
                // again.
                h.Container.Panels.Remove(top);
                Assert.Equal(new Rectangle(478, 2, 120, 396), right.Bounds);
                Assert.Equal(new Rectangle(156, 2, 318, 396), fill.Bounds);
                Assert.False(h.Container.Controls.Contains(top));

                // Inserted first, the top panel now spans the full inner width of 596. The left
                // panel starts below it: 124 = 2 + 100 + 1 + 21 for the header.
                h.Container.Panels.Insert(0, top);
                Assert.Equal(new Rectangle(2, 2, 596, 100), top.Bounds);
                Assert.Equal(new Rectangle(2, 124, 150, 274), left.Bounds);

                Harness.Pump();
                h.Container.Panels.Clear();
                Assert.Empty(h.Container.Controls);
                // x 154 lies inside the former left splitter, so after Clear it must show the
                // container's background.
                Assert.Equal(h.Container.BackColor.ToArgb(), h.Snapshot().GetPixel(154, 200).ToArgb());
            }
        }

        [Fact]
        public void BeginUpdateLaysOutOnceAtEndUpdate()
        {
            using (Harness h = new Harness().Show())
            {
                h.Container.Panels.BeginUpdate();
                C1SplitterPanel left = h.Add("", PanelDockStyle.Left, 150);
                C1SplitterPanel fill = h.Add();
                // Layout waits while the update is open, so the width is not yet 150.
                Assert.NotEqual(150, left.Bounds.Width);
                h.Container.Panels.EndUpdate();
                Assert.Equal(new Rectangle(0, 0, 150, 400), left.Bounds);
                // 154 = 150 + 4 for the splitter, and 446 = 600 - 154.
                Assert.Equal(new Rectangle(154, 0, 446, 400), fill.Bounds);
            }
        }

        [Fact]
        public void DesignerInitializationLaysOutOnTheFirstPaint()
        {
            using (Harness h = new Harness())
            {
                ISupportInitializeOf(h.Container).BeginInit();
                C1SplitterPanel top = h.Add("", PanelDockStyle.Bottom, 80);
                C1SplitterPanel fill = h.Add();
                ISupportInitializeOf(h.Container).EndInit();
                h.Show();
                // 320 = 400 - 80. The fill panel stops at the bottom panel's splitter: 316 = 320 -
                // 4.
                Assert.Equal(new Rectangle(0, 320, 600, 80), top.Bounds);
                Assert.Equal(new Rectangle(0, 0, 600, 316), fill.Bounds);
            }
        }

        [Fact]
        public void RightToLeftMirrorsLeftAndRight()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("", PanelDockStyle.Left, 150);
                C1SplitterPanel fill = h.Add();
                h.Show();
                h.Container.RightToLeft = RightToLeft.Yes;
                // Mirrored: 450 = 600 - 150. The fill panel keeps x 0, with 446 = 450 - 4.
                Assert.Equal(new Rectangle(450, 0, 150, 400), left.Bounds);
                Assert.Equal(new Rectangle(0, 0, 446, 400), fill.Bounds);
            }
        }

        [Fact]
        public void ScaleScalesPanelSizesSplitterAndHeader()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("Left", PanelDockStyle.Left, 150);
                C1SplitterPanel fill = h.Add();
                h.Show();
                // A factor of 2 turns width 150 into 300 and splitter 4 into 8. The header goes
                // from 21 to 41 and the client height to 800, so 759 = 800 - 41 and 308 = 300 + 8.
                h.Container.Scale(new SizeF(2, 2));
                Assert.Equal(300, left.Width);
                Assert.Equal(8, h.Container.SplitterWidth);
                Assert.Equal(41, h.Container.HeaderHeight);
                Assert.Equal(new Rectangle(0, 41, 300, 759), left.Bounds);
                Assert.Equal(308, fill.Bounds.X);
            }
        }

        [Fact]
        public void ResourceLoaderGivesTheLibrarysImagesAndStreams()
        {
            System.Reflection.Assembly a = typeof(ZalvoZa).Assembly;
            Image close = ResourceLoader.GetImage(a, "CloseButton.png");
            Assert.Equal(new Size(9, 9), close.Size);
            // Names match without regard to case, and the same Image instance comes back.
            Assert.Same(close, ResourceLoader.GetImage(a, "closebutton.PNG"));
            Assert.Null(ResourceLoader.GetImage(a, "Missing.png"));
            using (Stream s = ResourceLoader.GetStream(a, "VCollapseSmall.png"))
            {
                byte[] bytes = new byte[s.Length];
                s.Read(bytes, 0, bytes.Length);
                // DecodeImage takes the Base64 text of the stream's bytes.
                Image decoded = ResourceLoader.DecodeImage(Convert.ToBase64String(bytes));
                Assert.Equal(new Size(20, 30), decoded.Size);
            }
            Assert.Null(ResourceLoader.GetStream(a, "Missing.png"));
        }

        [Fact]
        public void EveryContainerRunsAsAnEvaluationCopy()
        {
            // the example's first container is validated: no licence, a notice on standard error
            string exe = Path.Combine(Path.GetDirectoryName(typeof(LayoutTests).Assembly.Location), "Demo.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                // ReadLine waits for the first line of the notice. The demo is a windowed program
                // that stays open, so it is killed afterwards.
                string line = p.StandardError.ReadLine();
                p.Kill();
                Assert.Contains("ZalvoZa", line);
                Assert.Contains("evaluation", line);
            }
        }

        /// <summary>
        /// Converting to the interface lets the test call BeginInit and EndInit even if ZalvoZa
        /// implements them explicitly.
        /// </summary>
        private static System.ComponentModel.ISupportInitialize ISupportInitializeOf(ZalvoZa sc)
        {
            return sc;
        }
    }
}
