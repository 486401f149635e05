/*
 * Builds the element tree that draws each splitter panel and handles its input. XPanelHost lays
 * out an optional collapsing strip and, for a visible panel, an outer bordered area topped by an
 * XPanelHeader with caption text, a close button and an optional rule line. Each ApplyTheme clones
 * a style from the ScTheme and overlays colors, sizes and images read from the owning ZalvoZa and
 * the panel at that moment, so it has to run again after those settings change. Header clicks,
 * close-button clicks and custom header and splitter painting are forwarded to the panel's Raise
 * methods. XSplitter holds the drag logic shared by splitters, and subclasses supply positioning
 * and theming.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// Strip holding the single collapse/expand handle; CollapsingAreaWidth sets its thickness
    /// across the panel's docking direction.
    /// </summary>
    internal class XCollapsingArea : C1.Framework.RowPanel
    {
        private C1SplitterPanel _panel;
        private XCollapsingHandle _handle;

        internal XCollapsingArea(C1SplitterPanel panel)
        {
            _panel = panel;
            _handle = new XCollapsingHandle(panel);
            Children.Add(_handle);
        }
        internal void ApplyTheme(ScTheme theme)
        {
            // Colors and sizes are set on a clone of the theme style rather than on the theme's
            // entry.
            Style style = theme[ScStyles.CollapsingArea].Clone();
            ZalvoZa sc = _panel.SplitContainer;
            style.BackColor = sc.CollapsingAreaColor;
            // With left or right docking the strip runs vertically, so CollapsingAreaWidth becomes
            // its width; otherwise it becomes its height.
            if (_panel.LeftRightDocked)
            {
                Width = sc.CollapsingAreaWidth;
            }
            else
            {
                Height = sc.CollapsingAreaWidth;
            }
            Style = style;
            _handle.ApplyTheme(theme);
        }
    }

    /// <summary>
    /// Clickable image that toggles the panel between shown and collapsed; its image and tooltip
    /// depend on the panel's dock side and visibility.
    /// </summary>
    internal class XCollapsingHandle : C1.Framework.RowPanel, IToolTipElement
    {
        private C1SplitterPanel _panel;

        internal XCollapsingHandle(C1SplitterPanel panel)
        {
            _panel = panel;
            HitTestable = true;
        }

        string IToolTipElement.ToolTipText
        {
            get
            {
                // A panel's own text overrides the container's, chosen by state: CollapsingToolTip
                // while the panel is visible, CollapsedToolTip while it is hidden. Any '{0}' is
                // replaced with the panel Text and the result trimmed, so 'Collapse {0}' with an
                // empty Text gives 'Collapse'. Without a container the tip is empty.
                string text = string.Empty;
                ZalvoZa sc = _panel.SplitContainer;
                if (sc != null)
                {
                    if (_panel.Visible)
                    {
                        text = _panel.CollapsingToolTip;
                        if (text.Length == 0)
                        {
                            text = sc.CollapsingToolTip;
                        }
                    }
                    else
                    {
                        text = _panel.CollapsedToolTip;
                        if (text.Length == 0)
                        {
                            text = sc.CollapsedToolTip;
                        }
                    }
                    if (text.Contains("{0}"))
                    {
                        text = text.Replace("{0}", _panel.Text).Trim();
                    }
                }
                return text;
            }
        }

        internal void ApplyTheme(ScTheme theme)
        {
            Style style = theme[ScStyles.CollapsingHandle].Clone();
            Image img = null;
            ZalvoZa sc = _panel.SplitContainer;
            // A hidden panel counts as collapsed and gets the collapsed image for its dock side;
            // the chosen image also sets the handle's width and height.
            bool useCollapsed = !_panel.Visible;
            switch (_panel.Dock)
            {
                default:
                    break;
                case PanelDockStyle.Left:
                    img = useCollapsed ? sc.LeftCollapsed : sc.LeftExpanded;
                    break;
                case PanelDockStyle.Right:
                    img = useCollapsed ? sc.RightCollapsed : sc.RightExpanded;
                    break;
                case PanelDockStyle.Top:
                    img = useCollapsed ? sc.TopCollapsed : sc.TopExpanded;
                    break;
                case PanelDockStyle.Bottom:
                    img = useCollapsed ? sc.BottomCollapsed : sc.BottomExpanded;
                    break;
            }
            style.BackImage = img;
            Width = img.Width;
            Height = img.Height;
            Style = style;
        }

        public override void OnClick(EventArgs e)
        {
            // Flips visibility; hiding the panel is what collapses it, and showing it expands it
            // again.
            _panel.Visible ^= true;
        }
    }

    /// <summary>
    /// Thin themed line; the vertical flag decides whether FixedLineWidth sets its width or its
    /// height.
    /// </summary>
    internal class XFixedLine : C1.Framework.RowPanel
    {
        private C1SplitterPanel _panel;
        private bool _vertical;

        internal XFixedLine(C1SplitterPanel panel, bool vertical)
            : base(null)
        {
            _panel = panel;
            _vertical = vertical;
        }

        internal C1SplitterPanel Panel
        {
            get
            {
                return _panel;
            }
        }

        internal void ApplyTheme(ScTheme theme)
        {
            ZalvoZa sc = _panel.SplitContainer;
            Style style = theme[ScStyles.FixedLine].Clone();
            style.BackColor = sc.FixedLineColor;
            if (_vertical)
            {
                Width = sc.FixedLineWidth;
            }
            else
            {
                Height = sc.FixedLineWidth;
            }
            Style = style;
        }
    }

    internal class XPanelHeader : C1.Framework.DockPanel
    {
        private C1SplitterPanel _panel;
        private XTextElement _textElement;
        private OwnerDrawCell _textCell;
        private CloseButtonElement _closeButton;
        private C1.Framework.RowPanel _buttonCell;
        private XFixedLine _line;

        /// <summary>
        /// The header is split into a bottom rule line, a close-button cell docked right and a text
        /// cell filling the rest; the text cell and close button receive the panel so they can
        /// forward events to it.
        /// </summary>
        internal XPanelHeader(C1SplitterPanel panel)
        {
            _panel = panel;
            _buttonCell = new C1.Framework.RowPanel();
            _closeButton = new CloseButtonElement(panel);
            _textCell = new OwnerDrawCell(panel);
            _textElement = new XTextElement(_textCell);
            _line = new XFixedLine(panel, false);

            _textCell.Children.Add(_textElement);
            _buttonCell.Children.Add(_closeButton);

            AddChild(_line, DockStyle.Bottom);
            AddChild(_buttonCell, DockStyle.Right);
            AddChild(_textCell, DockStyle.Fill);
        }

        public C1SplitterPanel Panel
        {
            get
            {
                return _panel;
            }
        }

        internal void ApplyTheme(ScTheme theme)
        {
            _textElement.Text = _panel.Text;
            Style = theme[ScStyles.PanelHeader];

            // A bold font built by an earlier call sits in the current text style, so it is
            // disposed before that style is replaced. The disabled sub-style held the same font
            // and is cleared too.
            Style s = _textElement.Style;
            if (s != null)
            {
                if (s.Font != null)
                {
                    s.Font.Dispose();
                    s.Font = null;
                    if (s.Disabled != null)
                    {
                        s.Disabled.Font = null;
                    }
                }
            }

            PanelTextAlign pta = _panel.HeaderTextAlign;
            // Left maps to Near, Right to Far and Center to Center; any other value keeps the
            // theme's alignment.
            s = theme[ScStyles.PanelHeaderText].Clone();
            switch (pta)
            {
                case PanelTextAlign.Left:
                    s.HorizontalAlignment = Alignment.Near;
                    break;
                case PanelTextAlign.Right:
                    s.HorizontalAlignment = Alignment.Far;
                    break;
                case PanelTextAlign.Center:
                    s.HorizontalAlignment = Alignment.Center;
                    break;
            }

            ZalvoZa sc = _panel.SplitContainer;
            // An empty header color falls back to the container's ForeColor.
            Color c = _panel.GetHeaderForeColor();
            if (c.IsEmpty)
            {
                c = sc.ForeColor;
            }
            s.ForeColor = c;
            if (sc.BoldHeaderFont)
            {
                // This new font is the one disposed by the next ApplyTheme call.
                s.Font = new Font(sc.Font, sc.Font.Style | FontStyle.Bold);
                s.Disabled.Font = s.Font;
            }
            _textElement.Style = s;

            s = theme[ScStyles.PanelTextCell].Clone();
            switch (pta)
            {
                case PanelTextAlign.Left:
                    // Padding puts the scaled HeaderTextOffset on the side the text is aligned to
                    // and a small scaled gap on the other side; centered text gets the small gap
                    // on both sides.
                    s.Padding = new Thickness(ScUtil.Scale(sc.HeaderTextOffset), 0, ScUtil.Scale(3), 0);
                    break;
                case PanelTextAlign.Right:
                    s.Padding = new Thickness(ScUtil.Scale(3), 0, ScUtil.Scale(sc.HeaderTextOffset), 0);
                    break;
                case PanelTextAlign.Center:
                    s.Padding = new Thickness(ScUtil.Scale(3), 0, ScUtil.Scale(3), 0);
                    break;
            }
            c = _panel.GetHeaderBackColor();
            if (c.IsEmpty)
            {
                // An empty header back color leaves the text cell transparent.
                c = Color.Transparent;
            }
            s.BackColor = c;
            _textCell.Style = s;

            Size sz = sc.CloseButtonNormal.Size;
            // The button grows by half the spare header height. With HeaderHeight 24 and a 16x16
            // image, delta is (24-16)>>1 = 4, the button becomes 20x20, and its cell's right
            // padding is 4/2 = 2. The image width is used to find the spare height.
            int delta = (sc.HeaderHeight - sz.Width) >> 1;
            sz.Width += delta;
            sz.Height += delta;

            // When ShowCloseButton is off, the cell is hidden but stays in the layout tree.
            _buttonCell.Visible = _panel.ShowCloseButton;

            s = theme[ScStyles.CloseButtonCell].Clone();
            s.Padding = new Thickness(ScUtil.Scale(2), 0, delta / 2, 0);
            _buttonCell.Style = s;

            s = theme[ScStyles.CloseButton].Clone();
            s.BackImage = sc.CloseButtonNormal;
            s.Hot.BackImage = sc.CloseButtonHot;
            s.Hot.BackBrush = Brushes.White;
            s.Hot.Border = new Thickness(1);
            s.Hot.BorderBrush = Brushes.Pink;
            s.Pressed.BackImage = sc.CloseButtonPressed;
            s.Pressed.BackBrush = Brushes.Maroon;
            _closeButton.Style = s;
            _closeButton.Size = sz;

            if (sc.LineBelowHeader)
            {
                int lineWidth = sc.HeaderLineWidth;
                // A HeaderLineWidth of 0 falls back to FixedLineWidth. The text cell gives up that
                // many pixels so the header keeps HeaderHeight overall: 24 with a 1-pixel line
                // leaves 23, and the height never goes below 0.
                if (lineWidth == 0)
                {
                    lineWidth = sc.FixedLineWidth;
                }
                _textCell.Height = Math.Max(0, sc.HeaderHeight - lineWidth);

                s = theme[ScStyles.FixedLine].Clone();
                s.BackColor = _panel.GetHeaderLineColor();
                _line.Height = lineWidth;
                _line.Style = s;

                // The line is added only when missing and removed only when present, so repeated
                // calls never add it twice.
                if (_line.Parent == null)
                {
                    Children.Add(_line);
                }
            }
            else
            {
                _textCell.Height = sc.HeaderHeight;
                if (_line.Parent != null)
                {
                    Children.Remove(_line);
                }
            }
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // At run time a click raises HeaderClick only for an enabled panel. In the designer it
            // instead selects the panel through the selection service, when the panel is sited and
            // that service exists.
            if (!_panel.InDesignMode)
            {
                if (_panel.Enabled)
                {
                    _panel.RaiseHeaderClick();
                }
            }
            else
            {
                ISite cSite = _panel.Site;
                if (cSite != null)
                {
                    ISelectionService svcSel = (ISelectionService)cSite.GetService(typeof(ISelectionService));
                    if (svcSel != null)
                    {
                        svcSel.SetSelectedComponents(new IComponent[] { _panel }, SelectionTypes.Auto);
                    }
                }
            }
        }

        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Double clicks raise an event only at run time and only for an enabled panel.
            if (!_panel.InDesignMode)
            {
                if (_panel.Enabled)
                {
                    _panel.RaiseHeaderDoubleClick();
                }
            }
        }
    }

    /// <summary>
    /// Header text cell that will forward OnClick and OnDoubleClick to panel.
    /// </summary>
    internal class OwnerDrawCell : C1.Framework.RowPanel, IEllipsisAware, IToolTipElement
    {
        private C1SplitterPanel _panel;
        /// <summary>
        /// Set by the last render when the DrawHeader handler reported Finished; the default text
        /// children are then not drawn.
        /// </summary>
        private bool _skipChildren;
        /// <summary>
        /// Tooltip supplied by the ellipsis logic through SetEllipsisToolTip and returned as this
        /// cell's tooltip.
        /// </summary>
        private string _toolTip = string.Empty;

        internal OwnerDrawCell(C1SplitterPanel panel)
        {
            HitTestable = true;
            _panel = panel;
        }

        // IEllipsisAware
        //
        bool IEllipsisAware.AutoEllipsis
        {
            get
            {
                return true;
            }
        }
        void IEllipsisAware.SetEllipsisToolTip(string toolTip)
        {
            _toolTip = toolTip;
        }
        string IToolTipElement.ToolTipText
        {
            get
            {
                return _toolTip;
            }
        }

        // rendering
        //
        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(g, r);

            // The clip is narrowed to the cell for the DrawHeader handler and restored afterwards,
            // so later painting is not confined to the cell.
            System.Drawing.Region clip = g.Clip;
            g.IntersectClip(r);

            DrawHeaderEventArgs e = new DrawHeaderEventArgs(g, r);
            _panel.RaiseDrawHeader(e);
            _skipChildren = e.Finished;

            g.Clip = clip;
        }
        public override void RenderChildren(Graphics g, Rectangle r)
        {
            if (!_skipChildren)
            {
                base.RenderChildren(g, r);
            }
        }

        // events
        //
        public override void OnClick(EventArgs e)
        {
            // A click reaches the panel as HeaderClick only when the panel is enabled; the base
            // handler runs either way.
            if (_panel.Enabled)
            {
                _panel.RaiseHeaderClick();
            }
            base.OnClick(e);
        }

        public override void OnDoubleClick(EventArgs e)
        {
            if (_panel.Enabled)
            {
                _panel.RaiseHeaderDoubleClick();
            }
            base.OnDoubleClick(e);
        }
    }

    /// <summary>
    /// ButtonElement that makes close panel.
    /// </summary>
    internal class CloseButtonElement : ButtonElement, IToolTipElement
    {
        private C1SplitterPanel _panel;
        /// <summary>
        /// True from a left press that started on the button until the next left release; it gates
        /// both hot tracking and the click.
        /// </summary>
        private bool _mouseDownOccurred;

        internal CloseButtonElement(C1SplitterPanel panel)
        {
            _panel = panel;
        }

        string IToolTipElement.ToolTipText
        {
            get
            {
                // The panel's own tooltip text wins; an empty one falls back to the container's
                // CloseButtonToolTip.
                string text = _panel.CloseButtonToolTip;
                if (text.Length == 0)
                {
                    text = _panel.SplitContainer.CloseButtonToolTip;
                }
                return text;
            }
        }

        protected override void OnClick()
        {
            if (_panel.Enabled)
            {
                _panel.RaiseCloseButtonClick();
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // A press counts only when the button is enabled and under the pointer.
            if (this.IsEnabled && base.IsHot)
            {
                if (e.Button == MouseButtons.Left)
                {
                    _mouseDownOccurred = true;
                }
                base.OnMouseDown(e);
            }
        }
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_mouseDownOccurred)
            {
                // While the button is held, hot and pressed both follow whether the pointer is
                // still over it, so dragging off shows it released.
                base.IsHot = base.IsPressed = ScUtil.IsElementHot(this);
            }
        }
        public override void OnMouseUp(MouseEventArgs e)
        {
            // The click fires only when the release follows a press and the pointer is still over
            // the button; releasing elsewhere cancels it. Any left release clears the press flag.
            if (base.IsPressed && e.Button == MouseButtons.Left)
            {
                if (_mouseDownOccurred && ScUtil.IsElementHot(this))
                {
                    OnClick();
                }
                base.IsPressed = false;
            }
            if (e.Button == MouseButtons.Left)
            {
                _mouseDownOccurred = false;
            }
        }
    }

    /// <summary>
    /// Top-level element for one panel; PanelBounds reports the fill area left inside the outer
    /// panel once the header is docked.
    /// </summary>
    internal class XPanelHost : C1.Framework.DockPanel
    {
        private C1SplitterPanel _panel;
        private C1.Framework.DockPanel _outerPanel;
        private XCollapsingArea _collapsingArea;
        private XPanelHeader _header;

        internal XPanelHost(C1SplitterPanel panel)
        {
            _panel = panel;
            _outerPanel = new C1.Framework.DockPanel();
            _collapsingArea = new XCollapsingArea(panel);
            _header = new XPanelHeader(panel);
        }
        internal C1SplitterPanel Panel
        {
            get
            {
                return _panel;
            }
        }
        internal Rectangle PanelBounds
        {
            get
            {
                return _outerPanel.FillBounds;
            }
        }

        internal void ApplyTheme(ScTheme theme)
        {
            // Both child lists are rebuilt from scratch on every call, so changes to docking,
            // collapsing or the caption take effect without tracking the previous layout.
            Children.Clear();
            _outerPanel.Children.Clear();

            Style = theme[ScStyles.PanelHost];

            // collapsing area
            if (_panel.IsCollapsible())
            {
                _collapsingArea.ApplyTheme(theme);
                // The strip docks on the side opposite the panel's own dock edge, so a left-docked
                // panel gets it on its right.
                switch (_panel.Dock)
                {
                    default:
                        break;
                    case PanelDockStyle.Left:
                        AddChild(_collapsingArea, DockStyle.Right);
                        break;
                    case PanelDockStyle.Right:
                        AddChild(_collapsingArea, DockStyle.Left);
                        break;
                    case PanelDockStyle.Top:
                        AddChild(_collapsingArea, DockStyle.Bottom);
                        break;
                    case PanelDockStyle.Bottom:
                        AddChild(_collapsingArea, DockStyle.Top);
                        break;
                }
            }

            // A hidden (collapsed) panel shows only the collapsing strip; the outer panel and
            // header are added only while it is visible.
            if (_panel.Visible)
            {
                Style s = theme[ScStyles.OuterPanel];
                // The theme's style is used as is unless a border is needed; in that case a clone
                // carries the border width and color.
                if (_panel.BorderWidth > 0)
                {
                    s = s.Clone();
                    s.Border = new Thickness(_panel.BorderWidth);
                    s.BorderColor = _panel.GetBorderColor();
                }
                _outerPanel.Style = s;
                AddChild(_outerPanel, DockStyle.Fill);
                if (_panel.HasCaption)
                {
                    _header.ApplyTheme(theme);
                    _outerPanel.AddChild(_header, DockStyle.Top);
                }
            }
        }
    }

    /// <summary>
    /// Base for draggable splitters. A left press starts resize mode if the subclass agrees through
    /// PrepareResizeMode, moves call UpdatePos, and a release ends the drag. Unless the panel
    /// resizes while dragging, a SplitterWindow shows a preview of the splitter during the drag.
    /// </summary>
    internal abstract class XSplitter : C1.Framework.RowPanel
    {
        // fields
        private Rectangle _rc;
        private C1SplitterPanel _panel;
        /// <summary>
        /// Preview window; it exists only during a drag with ResizeWhileDragging off.
        /// </summary>
        private SplitterWindow _sw;
        private bool _resizeMode;
        /// <summary>
        /// Location of the press that started the current drag.
        /// </summary>
        internal Point _startPt = new Point();

        // constructor
        internal XSplitter(C1SplitterPanel panel)
        {
            _panel = panel;
            HitTestable = true;
        }

        // abstract behavior
        //
        internal abstract void ApplyTheme(ScTheme theme);
        protected abstract void UpdatePos(Point pt);
        protected abstract bool PrepareResizeMode();

        // properties
        internal C1SplitterPanel Panel
        {
            get
            {
                return _panel;
            }
        }
        protected ZalvoZa SplitContainer
        {
            get
            {
                return _panel.SplitContainer;
            }
        }
        internal bool ResizeMode
        {
            get
            {
                return _resizeMode;
            }
        }
        internal int RcX
        {
            get
            {
                return _rc.X;
            }
            set
            {
                // Only acts during a preview drag and when the value changes; the preview window
                // is then moved to the whole updated rectangle.
                if (_sw != null && _rc.X != value)
                {
                    _rc.X = value;
                    _sw.Bounds = _rc;
                }
            }
        }
        internal int RcY
        {
            get
            {
                return _rc.Y;
            }
            set
            {
                if (_sw != null && _rc.Y != value)
                {
                    _rc.Y = value;
                    _sw.Bounds = _rc;
                }
            }
        }

        // implementation
        //
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && PrepareResizeMode())
            {
                StartResizeMode(e.Location);
            }
        }
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizeMode)
            {
                // A move with the left button no longer down ends the drag, so the drag still
                // stops when the release never reaches OnMouseUp.
                if (e.Button != MouseButtons.Left)
                {
                    StopResizeMode(e.Location);
                }
                else
                {

                    UpdatePos(e.Location);
                }
            }
        }
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_resizeMode)
            {
                if (e.Button == MouseButtons.Left)
                {
                    StopResizeMode(e.Location);
                }
            }
        }

        // splitter windows appears and stops appearing here; inheritors resolve them and prepare in overrides.
        protected virtual void StartResizeMode(Point pt)
        {
            _resizeMode = true;
            _startPt = pt;

            if (!_panel.ResizeWhileDragging)
            {
                ZalvoZa sc = SplitContainer;
                // The splitter's bounds within the container are converted to screen coordinates
                // and used as the preview window's starting bounds.
                _rc = sc.GetBounds(this);
                _rc = sc.RectangleToScreen(_rc);
                _sw = new SplitterWindow(sc.SplitterMovingColor, sc.SplitterMovingOpacity);
                _sw.Bounds = _rc;
                _sw.Parent = sc;
                _sw.Visible = true;
            }
        }
        protected virtual void StopResizeMode(Point pt)
        {
            // Once the window is disposed and cleared, RcX and RcY setters do nothing until the
            // next drag.
            if (_sw != null)
            {
                _sw.Dispose();
                _sw = null;
            }
            _resizeMode = false;
        }

        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(g, r);

            System.Drawing.Region clip = g.Clip;
            g.IntersectClip(r);

            // The DrawSplitter handler paints with the clip limited to the splitter and learns
            // whether the panel is docked left or right; the original clip is restored afterwards.
            _panel.RaiseDrawSplitter(new DrawSplitterEventArgs(g, r, _panel.LeftRightDocked));

            g.Clip = clip;
        }
    }
}
