/*
 * Turns a drag of a panel's splitter into a new width or height for that panel. XVSplitter handles
 * Left/Right panels, and XHSplitter reuses all of it with the vertical flag false for Top/Bottom
 * panels. PrepareResizeMode records the drag state: the start size, the largest allowed size and
 * the splitter's start location. UpdatePos and StopResizeMode read that state, so
 * PrepareResizeMode must succeed first in every drag. UpdatePos clamps each move and then either
 * resizes the panel at once or only moves the preview. StopResizeMode sets the last accepted size
 * and raises SplitterMoved.
 */
namespace C1.Win.ZalvoZa
{
    #region Using directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;
    #endregion

    /// <summary>
    /// The splitter of a panel docked to the left or right; drags change the panel's width.
    /// </summary>
    internal class XVSplitter : XSplitter
    {
        /// <summary>
        /// True for Left/Right panels, so sizes run along X and Width; false runs them along Y and
        /// Height.
        /// </summary>
        private readonly bool _vertical;
        /// <summary>
        /// _startSize is the size at drag start, _maxSize the cap, and _size the last size
        /// UpdatePos accepted.
        /// </summary>
        private int _startSize;
        private int _maxSize;
        private int _size;
        /// <summary>
        /// The splitter's start point in container coordinates; _startScreen is the same point on
        /// screen, which places the preview rectangle.
        /// </summary>
        private Point _startLocation;
        private Point _startScreen;

        internal XVSplitter(C1SplitterPanel panel)
            : this(panel, true)
        {
        }

        /// <summary>
        /// Lets XHSplitter pass false and share all of the drag logic.
        /// </summary>
        protected XVSplitter(C1SplitterPanel panel, bool vertical)
            : base(panel)
        {
            _vertical = vertical;
        }

        // the panel grows toward the left or the top
        private bool GrowsBack
        {
            get
            {
                // GetDock swaps Left and Right under right-to-left, so the direction of growth
                // follows the side the panel is laid out on.
                PanelDockStyle dock = XViewSurface.GetDock(Panel);
                return dock == PanelDockStyle.Right || dock == PanelDockStyle.Bottom;
            }
        }

        internal override void ApplyTheme(ScTheme theme)
        {
            ZalvoZa sc = SplitContainer;
            // Cloned because ScTheme hands out shared styles.
            Style style = theme[ScStyles.Splitter].Clone();
            style.BackColor = sc.SplitterColor;
            Style = style;
            if (_vertical)
            {
                Width = sc.SplitterWidth;
                Cursor = sc.UseSizingCursor ? Cursors.SizeWE : Cursors.VSplit;
            }
            else
            {
                Height = sc.SplitterWidth;
                Cursor = sc.UseSizingCursor ? Cursors.SizeNS : Cursors.HSplit;
            }
        }

        protected override bool PrepareResizeMode()
        {
            C1SplitterPanel panel = Panel;
            // A fixed or hidden panel refuses the drag and leaves the previous drag state
            // untouched.
            if (!panel.Resizable || !panel.Visible)
            {
                return false;
            }
            ZalvoZa sc = SplitContainer;
            C1SplitterPanel last = sc.Panels[sc.Panels.Count - 1];
            Rectangle fill = sc.Surface.FillBounds;
            _startSize = _size = _vertical ? panel.Width : panel.Height;
            // The panel may grow only by what the last panel can give up above its minimum. For
            // example, width 150, FillBounds width 400 and last MinWidth 50 give 150 + 350 = 500.
            _maxSize = _startSize + (_vertical ? fill.Width - last.MinWidth : fill.Height - last.MinHeight);
            _startLocation = sc.GetBounds(this).Location;
            _startScreen = sc.PointToScreen(_startLocation);
            return true;
        }

        protected override void UpdatePos(Point pt)
        {
            C1SplitterPanel panel = Panel;
            ZalvoZa sc = SplitContainer;
            int delta = _vertical ? pt.X - _startPt.X : pt.Y - _startPt.Y;
            bool back = GrowsBack;
            // For a Right or Bottom panel, moving toward +X or +Y shrinks it. The minimum is
            // applied after the cap, so it wins when the two conflict. For example, start 150 with
            // the pointer moved +30 gives 120.
            int size = Math.Min(_startSize + (back ? -delta : delta), _maxSize);
            size = Math.Max(size, _vertical ? panel.MinWidth : panel.MinHeight);
            // The splitter's own signed move. In the example above, 150 − 120 = +30, so the
            // splitter follows the clamped pointer.
            int offset = back ? _startSize - size : size - _startSize;

            SplitterCancelEventArgs e = _vertical
                ? new SplitterCancelEventArgs(pt.X, pt.Y, _startLocation.X + offset, _startLocation.Y)
                : new SplitterCancelEventArgs(pt.X, pt.Y, _startLocation.X, _startLocation.Y + offset);
            sc.OnSplitterMoving(e);
            // On cancel, _size keeps the last accepted value, and StopResizeMode applies that
            // value.
            if (e.Cancel)
            {
                return;
            }
            _size = size;
            // Live resizing sets the panel size directly. Otherwise only the preview moves, in
            // screen coordinates.
            if (panel.ResizeWhileDragging)
            {
                SetPanelSize();
            }
            else if (_vertical)
            {
                RcX = _startScreen.X + offset;
            }
            else
            {
                RcY = _startScreen.Y + offset;
            }
        }

        protected override void StopResizeMode(Point pt)
        {
            base.StopResizeMode(pt);
            // Applied here as well, so a drag without live resizing still ends at the last
            // accepted size.
            SetPanelSize();
            Rectangle rc = SplitContainer.GetBounds(this);
            SplitContainer.OnSplitterMoved(new SplitterEventArgs(pt.X, pt.Y, rc.X, rc.Y));
        }

        private void SetPanelSize()
        {
            if (_vertical)
            {
                Panel.Width = _size;
            }
            else
            {
                Panel.Height = _size;
            }
        }
    }

    /// <summary>
    /// The splitter of a panel docked to the top or bottom; drags change the panel's height.
    /// </summary>
    internal sealed class XHSplitter : XVSplitter
    {
        /// <summary>
        /// Passes false, so the drag sizes Height along Y.
        /// </summary>
        internal XHSplitter(C1SplitterPanel panel)
            : base(panel, false)
        {
        }
    }
}
