namespace C1.Win.ZalvoZa
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using C1.Win.ZalvoZa.Localization;
    #endregion

    /// <summary>
    /// Represents a panel of a <see cref="ZalvoZa"/>, docked to one of its edges.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class C1SplitterPanel : Panel
    {
        #region ** fields

        private ZalvoZa _owner;
        private PanelDockStyle _dock = PanelDockStyle.Left;
        private bool _visible = true;
        private int _width;
        private int _height;
        private int _minWidth;
        private int _minHeight;
        private bool _collapsible;
        private bool _resizable = true;
        private bool _resizeWhileDragging;
        private int _borderWidth;
        private PanelTextAlign _headerTextAlign = PanelTextAlign.Left;
        private bool _showCloseButton;
        private string _closeButtonToolTip = string.Empty;
        private string _collapsingToolTip = string.Empty;
        private string _collapsedToolTip = string.Empty;
        private Rectangle _hostBounds;

        #endregion ** fields

        /// <summary>
        /// Initializes a new instance of <see cref="C1SplitterPanel"/>.
        /// </summary>
        public C1SplitterPanel()
        {
            _width = DefaultSize.Width;
            _height = DefaultSize.Height;
        }

        #region ** properties

        /// <summary>
        /// Gets the <see cref="ZalvoZa"/> that contains the panel.
        /// </summary>
        [Browsable(false)]
        public ZalvoZa SplitContainer
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets or sets the edge of the container the panel is docked to.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1SplitterPanel.Dock", "The edge of the container the panel is docked to.")]
        [DefaultValue(PanelDockStyle.Left)]
        public new PanelDockStyle Dock
        {
            get { return _dock; }
            set
            {
                if (_dock != value)
                {
                    _dock = value;
                    Relayout();
                }
            }
        }

        internal bool LeftRightDocked
        {
            get { return _dock == PanelDockStyle.Left || _dock == PanelDockStyle.Right; }
        }

        /// <summary>
        /// Gets or sets whether the panel is expanded (false: collapsed).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.Visible", "Indicates whether the panel is expanded.")]
        [DefaultValue(true)]
        public new bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    base.Visible = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets the actual width of the panel, or sets its width when it is docked to the left or right.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1SplitterPanel.Width", "The width of the panel when it is docked to the left or right.")]
        public new int Width
        {
            get { return _hostBounds.IsEmpty ? _width : _hostBounds.Width; }
            set
            {
                value = Math.Max(0, value);
                if (_width != value)
                {
                    _width = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets the actual height of the panel, or sets its height when it is docked to the top or bottom.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1SplitterPanel.Height", "The height of the panel when it is docked to the top or bottom.")]
        public new int Height
        {
            get { return _hostBounds.IsEmpty ? _height : _hostBounds.Height; }
            set
            {
                value = Math.Max(0, value);
                if (_height != value)
                {
                    _height = value;
                    Relayout();
                }
            }
        }

        internal int WidthInt
        {
            get { return _width; }
        }

        internal int HeightInt
        {
            get { return _height; }
        }

        // the bounds of the panel with its header, border and collapsing area, set by the layout
        internal Rectangle HostBounds
        {
            get { return _hostBounds; }
            set { _hostBounds = value; }
        }

        /// <summary>
        /// Gets or sets the minimum width of the panel when it is resized by the user.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1SplitterPanel.MinWidth", "The minimum width of the panel.")]
        [DefaultValue(0)]
        public int MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = Math.Max(0, value); }
        }

        /// <summary>
        /// Gets or sets the minimum height of the panel when it is resized by the user.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1SplitterPanel.MinHeight", "The minimum height of the panel.")]
        [DefaultValue(0)]
        public int MinHeight
        {
            get { return _minHeight; }
            set { _minHeight = Math.Max(0, value); }
        }

        /// <summary>
        /// Gets or sets whether the panel can be collapsed by a click on its collapsing handle.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.Collapsible", "Indicates whether the panel can be collapsed.")]
        [DefaultValue(false)]
        public bool Collapsible
        {
            get { return _collapsible; }
            set
            {
                if (_collapsible != value)
                {
                    _collapsible = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the panel can be resized with a splitter (false: a fixed line).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.Resizable", "Indicates whether the panel can be resized by the user.")]
        [DefaultValue(true)]
        public bool Resizable
        {
            get { return _resizable; }
            set
            {
                if (_resizable != value)
                {
                    _resizable = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the panel is resized while its splitter is dragged.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.ResizeWhileDragging", "Indicates whether the panel is resized while the splitter is dragged.")]
        [DefaultValue(false)]
        public bool ResizeWhileDragging
        {
            get { return _resizeWhileDragging; }
            set { _resizeWhileDragging = value; }
        }

        /// <summary>
        /// Gets or sets the width of the panel's border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1SplitterPanel.BorderWidth", "The width of the panel's border.")]
        [DefaultValue(0)]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                value = Math.Max(0, Math.Min(value, ScConst.MaxBorderWidth));
                if (_borderWidth != value)
                {
                    _borderWidth = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the header text.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1SplitterPanel.HeaderTextAlign", "The alignment of the header text.")]
        [DefaultValue(PanelTextAlign.Left)]
        public PanelTextAlign HeaderTextAlign
        {
            get { return _headerTextAlign; }
            set
            {
                if (_headerTextAlign != value)
                {
                    _headerTextAlign = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether a Close button appears in the header.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1SplitterPanel.ShowCloseButton", "Indicates whether a Close button appears in the header.")]
        [DefaultValue(false)]
        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set
            {
                if (_showCloseButton != value)
                {
                    _showCloseButton = value;
                    Relayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tooltip of the Close button (empty: the container's).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.CloseButtonToolTip", "Tooltip text for the Close button.")]
        [DefaultValue("")]
        public string CloseButtonToolTip
        {
            get { return _closeButtonToolTip; }
            set { _closeButtonToolTip = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the tooltip of the collapsing handle of the expanded panel (empty: the container's).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.CollapsingToolTip", "Tooltip text for the collapsing handle.")]
        [DefaultValue("")]
        public string CollapsingToolTip
        {
            get { return _collapsingToolTip; }
            set { _collapsingToolTip = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the tooltip of the expanding handle of the collapsed panel (empty: the container's).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitterPanel.CollapsedToolTip", "Tooltip text for the expanding handle.")]
        [DefaultValue("")]
        public string CollapsedToolTip
        {
            get { return _collapsedToolTip; }
            set { _collapsedToolTip = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the text shown in the panel's header.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        internal bool HasCaption
        {
            get { return Text.Length > 0 && _owner != null && _owner.HeaderHeight > 0; }
        }

        internal bool InDesignMode
        {
            get { return DesignMode || (_owner != null && _owner.InDesignMode); }
        }

        #endregion ** properties

        #region ** events

        /// <summary>Occurs when the header is clicked.</summary>
        [C1Description("C1SplitterPanel.HeaderClick", "Occurs when the header is clicked.")]
        public event EventHandler HeaderClick;
        /// <summary>Occurs when the header is double-clicked.</summary>
        [C1Description("C1SplitterPanel.HeaderDoubleClick", "Occurs when the header is double-clicked.")]
        public event EventHandler HeaderDoubleClick;
        /// <summary>Occurs when the header is drawn.</summary>
        [C1Description("C1SplitterPanel.DrawHeader", "Occurs when the header is drawn.")]
        public event EventHandler<DrawHeaderEventArgs> DrawHeader;
        /// <summary>Occurs when the splitter of the panel is drawn.</summary>
        [C1Description("C1SplitterPanel.DrawSplitter", "Occurs when the splitter is drawn.")]
        public event EventHandler<DrawSplitterEventArgs> DrawSplitter;
        /// <summary>Occurs when the Close button is clicked; the panel then leaves its container.</summary>
        [C1Description("C1SplitterPanel.CloseButtonClick", "Occurs when the Close button is clicked.")]
        public event EventHandler CloseButtonClick;

        internal void RaiseHeaderClick()
        {
            if (HeaderClick != null)
            {
                HeaderClick(this, EventArgs.Empty);
            }
        }
        internal void RaiseHeaderDoubleClick()
        {
            if (HeaderDoubleClick != null)
            {
                HeaderDoubleClick(this, EventArgs.Empty);
            }
        }
        internal void RaiseDrawHeader(DrawHeaderEventArgs e)
        {
            if (DrawHeader != null)
            {
                DrawHeader(this, e);
            }
        }
        internal void RaiseDrawSplitter(DrawSplitterEventArgs e)
        {
            if (DrawSplitter != null)
            {
                DrawSplitter(this, e);
            }
        }
        internal void RaiseCloseButtonClick()
        {
            if (CloseButtonClick != null)
            {
                CloseButtonClick(this, EventArgs.Empty);
            }
            if (_owner != null)
            {
                _owner.Panels.Remove(this);
            }
        }

        #endregion ** events

        #region ** internals

        internal void SetOwner(ZalvoZa owner)
        {
            if (owner == null)
            {
                if (_owner != null)
                {
                    _owner.Controls.Remove(this);
                }
                _hostBounds = Rectangle.Empty;
            }
            else
            {
                owner.Controls.Add(this);
            }
            _owner = owner;
        }

        internal bool IsCollapsible()
        {
            return _collapsible && _owner != null && _owner.Panels.IndexOf(this) < _owner.Panels.Count - 1;
        }

        internal Color GetBorderColor()
        {
            Color c = _owner.BorderColor;
            return c.IsEmpty ? _owner.FixedLineColor : c;
        }
        internal Color GetHeaderForeColor()
        {
            return _owner.HeaderForeColor;
        }
        internal Color GetHeaderBackColor()
        {
            return _owner.HeaderBackColor;
        }
        internal Color GetHeaderLineColor()
        {
            return _owner.FixedLineColor;
        }

        // copies a style property of the container to the containers directly inside the panel
        internal void SyncStyleProperty(NestedStyleProperty nsp)
        {
            PropertyInfo pi = typeof(ZalvoZa).GetProperty(nsp.ToString(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object value = pi.GetValue(_owner, null);
            foreach (ZalvoZa sc in NestedContainers)
            {
                pi.SetValue(sc, value, null);
            }
        }
        internal void SyncAllStyleProperties()
        {
            foreach (NestedStyleProperty nsp in Enum.GetValues(typeof(NestedStyleProperty)))
            {
                SyncStyleProperty(nsp);
            }
            foreach (ZalvoZa sc in NestedContainers)
            {
                sc.UpdateNestedContainers = true;
            }
        }
        internal void UnsyncStyleProperties()
        {
            foreach (ZalvoZa sc in NestedContainers)
            {
                sc.UpdateNestedContainers = false;
            }
        }

        private IEnumerable<ZalvoZa> NestedContainers
        {
            get
            {
                List<ZalvoZa> list = new List<ZalvoZa>();
                foreach (Control c in Controls)
                {
                    ZalvoZa sc = c as ZalvoZa;
                    if (sc != null)
                    {
                        list.Add(sc);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Lays out the container again when the header text changes.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Relayout();
        }

        /// <summary>
        /// The container places the panel, so scaling leaves its bounds alone.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, BoundsSpecified.None);
        }

        private void Relayout()
        {
            if (_owner != null)
            {
                _owner.Panels.RealignPanels();
            }
        }

        #endregion ** internals
    }
}
