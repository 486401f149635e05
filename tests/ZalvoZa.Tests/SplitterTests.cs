/*
 * Drives a shared Harness through mouse moves, presses and drags to check how the ZalvoZa
 * container resizes docked panels when their splitters are dragged. Each test adds panels with a
 * dock side and size, shows the harness, then asserts panel sizes, bounds, cursors and event
 * counts. The asserted numbers put the container at 600 by 400 and each splitter at 4 pixels wide.
 * The tests cover a preview drag and a live drag, panels docked right and bottom, right-to-left
 * layout, cancelling, minimum sizes and fixed panels.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.ZalvoZa.Tests
{
    public class SplitterTests
    {
        [Fact]
        public void DraggingASplitterResizesItsPanel()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("", PanelDockStyle.Left, 150);
                C1SplitterPanel top = h.Add("", PanelDockStyle.Top, 100);
                C1SplitterPanel fill = h.Add();
                // moving counts every SplitterMoving raised during a drag; moved counts
                // SplitterMoved, which the test expects exactly once per released drag.
                int moving = 0, moved = 0;
                h.Container.SplitterMoving += (s, e) => moving++;
                h.Container.SplitterMoved += (s, e) => moved++;
                h.Show();

                // preview: the panel keeps its size until the release, a splitter window follows the pointer
                h.Move(152, 300);
                Assert.Equal(Cursors.SizeWE, h.Container.Cursor);
                // The left splitter spans x 150 to 154 (a 150 panel plus a 4 splitter), so 152
                // hits it, and moving 30 to 182 asks for a width of 180.
                h.Down(152, 300);
                h.Move(182, 300, MouseButtons.Left);
                Form preview = Application.OpenForms.OfType<SplitterWindow>().Single();
                Assert.Equal(h.Container.SplitterMovingColor, preview.BackColor);
                // The preview strip sits at the requested edge 180, one splitter wide and the full
                // 400 height.
                Assert.Equal(new Rectangle(180, 0, 4, 400), h.Container.RectangleToClient(preview.Bounds));
                Assert.Equal(150, left.Width);
                h.Up(182, 300);
                Assert.Empty(Application.OpenForms.OfType<SplitterWindow>());
                Assert.Equal(180, left.Width);
                // The fill panel starts after the new width plus the splitter: 180 + 4 = 184.
                Assert.Equal(184, fill.Bounds.X);
                Assert.Equal(1, moved);
                Assert.True(moving > 0);

                // live: the top panel resizes during the move
                top.ResizeWhileDragging = true;
                // The top splitter spans y 100 to 104 right of the left splitter; pressing at 102
                // and moving 40 down gives a height of 140 before any release.
                h.Move(300, 102);
                Assert.Equal(Cursors.SizeNS, h.Container.Cursor);
                h.Down(300, 102);
                h.Move(300, 142, MouseButtons.Left);
                Assert.Equal(140, top.Height);
                h.Up(300, 142);
                // x 184, y 140 + 4 = 144, width 600 - 184 = 416, height 400 - 144 = 256.
                Assert.Equal(new Rectangle(184, 144, 416, 256), fill.Bounds);
                Assert.Equal(2, moved);
            }
        }

        [Fact]
        public void RightPanelsGrowTheOtherWayAndRightToLeftSwapsThem()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel right = h.Add("", PanelDockStyle.Right, 120);
                C1SplitterPanel bottom = h.Add("", PanelDockStyle.Bottom, 100);
                h.Add();
                h.Show();
                // The right splitter lies at 476 to 480 (600 - 120 - 4); dragging 30 to the left
                // widens the panel to 150, the opposite sign of a left panel.
                h.Drag(478, 200, 448, 200);
                Assert.Equal(150, right.Width);
                // The bottom splitter lies at 296 to 300, so moving up 20 makes the panel 120
                // high.
                h.Drag(200, 298, 200, 278);
                Assert.Equal(120, bottom.Height);

                // Right-to-left puts the right-docked panel at the left edge, 0 to 150 with its
                // splitter at 150 to 154, so dragging 30 to the right from 151 gives 180.
                h.Container.RightToLeft = RightToLeft.Yes;
                h.Drag(151, 200, 181, 200);
                Assert.Equal(180, right.Width);
            }
        }

        [Fact]
        public void ACancelledMoveKeepsTheSize()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("", PanelDockStyle.Left, 150);
                h.Add();
                // Cancelling every SplitterMoving keeps the width at 150 even after the release.
                h.Container.SplitterMoving += (s, e) => e.Cancel = true;
                h.Show();
                h.Drag(152, 200, 250, 200);
                Assert.Equal(150, left.Width);
            }
        }

        [Fact]
        public void MinSizesAndTheRoomOfTheOthersStopTheMove()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("", PanelDockStyle.Left, 150);
                left.MinWidth = 100;
                C1SplitterPanel right = h.Add("", PanelDockStyle.Right, 100);
                C1SplitterPanel fill = h.Add();
                fill.MinWidth = 50;
                h.Show();
                // Moving to 20 would leave about 18 pixels, but MinWidth stops the panel at 100
                // and moves its splitter to 100 to 104.
                h.Drag(152, 200, 20, 200);
                Assert.Equal(100, left.Width);
                // 600 - 4 (left splitter) - 100 (right) - 4 (its splitter) - 50 (fill's minimum)
                h.Drag(102, 200, 590, 200);
                Assert.Equal(442, left.Width);
                // The fill panel is held at its MinWidth while the right panel keeps its 100.
                Assert.Equal(50, fill.Width);
            }
        }

        [Fact]
        public void AFixedPanelHasALineAndCannotBeDragged()
        {
            using (Harness h = new Harness())
            {
                C1SplitterPanel left = h.Add("", PanelDockStyle.Left, 150);
                left.Resizable = false;
                C1SplitterPanel fill = h.Add();
                h.Container.UseSizingCursor = false;
                h.Show();
                // A non-resizable panel gets a 1-pixel line instead of a 4-pixel splitter, so fill
                // starts at 151.
                Assert.Equal(151, fill.Bounds.X);
                // Dragging from the line at 150 leaves the width alone.
                h.Drag(150, 200, 200, 200);
                Assert.Equal(150, left.Width);

                left.Resizable = true;
                // With the panel resizable again and UseSizingCursor off, hovering its splitter
                // shows VSplit, not the SizeWE seen in the first test.
                h.Move(152, 200);
                Assert.Equal(Cursors.VSplit, h.Container.Cursor);
            }
        }
    }
}
