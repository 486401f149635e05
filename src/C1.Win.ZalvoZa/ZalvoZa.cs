/*
 * A split container control that owns a collection of splitter panels and keeps one shared set of
 * style properties: colors, widths, header settings and tooltip options. It pushes these down to
 * the panels and draws everything through a single XViewSurface element. Almost every setter
 * follows the same path: compare, store, call SyncStyleProperty to copy the value into each panel,
 * then ReapplyTheme or UpdateLayout to refresh the surface. The _initializing flag, raised during
 * construction, between BeginInit and EndInit, while a visual-style preset is applied and from the
 * start of Dispose, suppresses that propagation and layout so batches of changes do not cascade.
 * Visual styles can be inherited from an ambient value, applied as a preset, or read key by key
 * from a theme object. The color-dependent close-button and collapsing-handle images are built
 * lazily and discarded whenever a color they depend on changes.
 */
namespace C1.Win.ZalvoZa
{
    #region Using directives

    using System;
    using System.CodeDom;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using C1.Framework;
    using C1.Util.Win;
    using C1.Win.C1Themes.Shared;
    using C1.Win.ZalvoZa.Localization;
    using ToolTipGradient = C1.Win.C1SuperTooltip.BackgroundGradient;
    #endregion

    /// <summary>
    /// Represents a container for resizable docked panels.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ZalvoZa), "ZalvoZa.png")]
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [C1Description("ZalvoZa", "Represents a container for resizable docked panels.")]
    [Designer("C1.Win.ZalvoZa.Design.SplitContainerDesigner, " + C1.Util.Licensing.VersionInfo.DesignAssembly)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class ZalvoZa : XView, ISupportInitialize, IC1ThemeControl
    {
        #region ** fields

        /// <summary>
        /// The single element assigned to base.Element. Layout, theming, dirty marking and the
        /// Enabled state are all forwarded to it. It is created near the end of the constructor, so
        /// anything that runs earlier must not reach it, which the _initializing guard takes care
        /// of.
        /// </summary>
        private XViewSurface _surface;
        /// <summary>
        /// Panels owned by this container. The constructor passes this to the collection, and
        /// Dispose clears it with true before the base disposal runs.
        /// </summary>
        private PanelCollection _panels;
        /// <summary>
        /// These four colors never hold Color.Empty. Their setters map Empty to the ScTheme
        /// default, and the constructor seeds them with those same defaults, so their
        /// ShouldSerialize methods compare against the default rather than testing IsEmpty.
        /// </summary>
        private Color _fixedLineColor;
        private Color _collapsingAreaColor;
        private Color _splitterColor;
        private Color _splitterMovingColor;
        private int _borderWidth;
        private int _headerLineWidth;
        /// <summary>
        /// Ambient VisualStyle value built over this control with Custom as its default. Its
        /// GetValue is read by OnParentChanged, OnAmbientChangedVisualStyle and ResetVisualStyle.
        /// </summary>
        private AmbientProperty<VisualStyle> _ambVisualStyle;
        private bool _enlargeCollapsingHandle;
        /// <summary>
        /// True only after ToolTipFont was given a non-null font. While it is false, OnFontChanged
        /// keeps the inner tooltip font equal to this control's Font and the ToolTipFont getter
        /// reports null.
        /// </summary>
        private bool _tooltipFontSet;
        /// <summary>
        /// Suppression flag, checked directly by the layout setters, OnPaint, OnResize and the
        /// visual-style hooks, and indirectly through SyncStyleProperty and ReapplyTheme. It is
        /// true during the constructor, between BeginInit and EndInit, while InnerVisualStyle
        /// applies a preset, and from the first line of Dispose onward, where nothing clears it
        /// again.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Lazily built close-button images for the normal, hot and pressed states.
        /// DiscardCloseButtonImage disposes and nulls all three together, so the matching getter
        /// rebuilds each one on its next access.
        /// </summary>
        private Image _closeButtonNormal;
        private Image _closeButtonHot;
        private Image _closeButtonPressed;
        /// <summary>
        /// Eight per-direction collapsing images, each cut from _vCollapseSet (left and right) or
        /// _hCollapseSet (top and bottom). Because they derive from those sets,
        /// DiscardCollapsingImages clears them in the same call as both sets.
        /// </summary>
        private Image _leftCollapsed;
        private Image _leftExpanded;
        private Image _rightCollapsed;
        private Image _rightExpanded;
        private Image _topCollapsed;
        private Image _topExpanded;
        private Image _bottomCollapsed;
        private Image _bottomExpanded;
        /// <summary>
        /// Source images for the collapsing handles. Each is chosen large or small by
        /// _enlargeCollapsingHandle and recolored with CollapsingCueColor, or with FixedLineColor
        /// when the cue color is Empty.
        /// </summary>
        private Image _vCollapseSet;
        private Image _hCollapseSet;
        /// <summary>
        /// Tooltip texts. InitToolTip seeds them from the ScConst defaults, and their setters store
        /// a null value as an empty string.
        /// </summary>
        private string _closeButtonToolTip;
        private string _collapsedToolTip;
        private string _collapsingToolTip;
        /// <summary>
        /// Prefix for every theme key read in ThemeChanged and UpdateTheme. For example, the
        /// splitter width key becomes ZalvoZa\Splitter\SplitterWidth.
        /// </summary>
        private const string sRoot = "ZalvoZa\\";

        /// <summary>
        /// These four colors use Color.Empty to mean "not set". Unlike the four normalized colors
        /// above, their setters keep Empty and ShouldSerialize skips it. Readers such as
        /// CloseButtonNormal and VCollapseSet fall back to ForeColor or FixedLineColor when they
        /// see Empty.
        /// </summary>
        private Color _borderColor;
        private Color _collapsingCueColor;
        private Color _headerBackColor;
        private Color _headerForeColor;
        /// <summary>
        /// The constructor assigns these fields the same values their DefaultValue attributes
        /// declare (4, 0.5, 1, 21, 6 and the true flags). ResetTheme restores the numeric ones, so
        /// these numbers must stay in step in all three places.
        /// </summary>
        private int _splitterWidth;
        private double _splitterMovingOpacity;
        private int _fixedLineWidth;
        private int _headerHeight;
        private int _headerTextOffset;
        private bool _boldHeaderFont;
        private bool _lineBelowHeader;
        private bool _updateNestedContainers;
        private bool _useParentVisualStyle;
        private bool _useSizingCursor;

        #endregion ** fields

        /// <summary>
        /// Runs once, before the type is first used. It layers a DynamicDesignerProvider over the
        /// current TypeDescriptor provider for object, so the registration applies to every type,
        /// not only this control.
        /// </summary>
        static ZalvoZa()
        {
            TypeDescriptor.AddProvider(new DynamicDesignerProvider(
                TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        // --------------------------------------------------------------------
        // ** constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ZalvoZa"/>.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZalvoZa()
            : base()
        {
            _borderColor = Color.Empty;
            _collapsingCueColor = Color.Empty;
            _headerBackColor = Color.Empty;
            _headerForeColor = Color.Empty;
            _splitterWidth = 4;
            _splitterMovingOpacity = 0.5;
            _fixedLineWidth = 1;
            _headerHeight = 21;
            _headerTextOffset = 6;
            _boldHeaderFont = true;
            _lineBelowHeader = true;
            _updateNestedContainers = true;
            _useParentVisualStyle = true;
            _useSizingCursor = true;

            // validate the license (use the base type to avoid failing under VS designer)
            // only if Assembly was not verified before
            if (!ScUtil.CheckKnownSignatures(System.Reflection.Assembly.GetCallingAssembly()))
            {
                C1.Util.Licensing.ProviderInfo.Validate(typeof(ZalvoZa), this);
            }

            // Raised before any property is assigned, so setters and overrides that test the flag
            // skip UpdateLayout, SyncStyleProperty and ReapplyTheme while _surface is still null.
            // It is cleared only on the constructor's last line, after _surface exists.
            _initializing = true;
            
            // XView init
            this.SetStyle(ControlStyles.ContainerControl, true);
            // Opaque tells Windows Forms not to paint the background before OnPaint.
            // OnBackColorChanged clears this style when BackColor becomes translucent.
            this.SetStyle(ControlStyles.Opaque, true);
            // Turning Selectable off keeps the container itself from taking focus.
            this.SetStyle(ControlStyles.Selectable, false);

            _ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Custom);

            // These go through base because this class overrides BorderStyle and ScrollBars with
            // setters that discard the value. These constructor lines are where the control sets
            // them to None.
            base.AutoSizeElement = AutoSizeElement.Layout;
            base.BorderStyle = BorderStyle.None;
            this.Padding = Padding.Empty;
            base.ScrollBars = ScrollBars.None;
            this.TabStop = false;
            base.Text = string.Empty;

            _panels = new PanelCollection(this);
            // The four normalized colors start at their ScTheme defaults, which is exactly what
            // their ShouldSerialize methods compare against, so a new control serializes none of
            // them.
            _collapsingAreaColor = ScTheme.CollapsingArea_DefaultColor;
            _splitterColor = ScTheme.Splitter_DefaultColor;
            _splitterMovingColor = ScTheme.Splitter_DefaultMovingColor;
            _fixedLineColor = ScTheme.FixedLine_DefaultColor;

            // Seeds the tooltip text fields and the inner tooltip's look. With _initializing still
            // true, nothing is pushed to panels.
            this.InitToolTip();

            // Created last. Once _initializing clears on the next line, UpdateLayout, ReapplyTheme
            // and the overrides can use it.
            _surface = new XViewSurface(this);
            base.Element = _surface;

            _initializing = false;
        }

        #region IDisposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Raised before anything is released and never lowered again. Setters, ReapplyTheme,
            // OnPaint and the OnResize layout that fire while panels and images are being released
            // therefore skip work on the half-disposed control.
            _initializing = true;
            // Panels are cleared and cached images disposed only on explicit disposal. On the
            // finalizer path (disposing false) only the base disposal runs.
            if (disposing)
            {
                _panels.Clear(true);
                this.DiscardCollapsingImages();
                this.DiscardCloseButtonImage();
            }
            base.Dispose(disposing);
        }
        #endregion IDisposable

        // --------------------------------------------------------------------
        // * helpers

        #region ** ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            // Between BeginInit and EndInit, property setters only store values: no layout, no
            // panel sync and no theme refresh.
            _initializing = true;
        }
        void ISupportInitialize.EndInit()
        {
            _initializing = false;
            // Clearing the flag does not replay the per-property work that was suppressed. It only
            // marks _surface dirty, the same first step UpdateLayout takes.
            _surface.SetDirty();
        }

        #endregion ** ISupportInitialize

        #region ** Panels

        /// <summary>
        /// Gets the <see cref="C1SplitterPanel"/> collection contained by the <see cref="ZalvoZa"/> control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ZalvoZa.Panels", "The collection of panels.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelCollection Panels
        {
            get
            {
                return _panels;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializePanels()
        {
            // Panels reach designer code only when at least one exists. With Content visibility
            // the designer writes the collection's items rather than assigning a new collection.
            return _panels.Count > 0;
        }

        #endregion ** Panels

        #region ** UpdateNestedContainers & UseParentVisualStyle

        /// <summary>
        /// Gets or sets a value indicating whether changes to the style properties affect the nested split containers as well.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ZalvoZa.UpdateNestedContainers", "Indicates whether changes to the style properties affect the nested split containers as well.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(true)]
        public bool UpdateNestedContainers
        {
            get
            {
                return _updateNestedContainers;
            }
            set
            {
                if (_updateNestedContainers != value)
                {
                    _updateNestedContainers = value;
                    // Changes reach the panels immediately, but only outside initialization.
                    if (!_initializing)
                    {
                        // NOTE: don't use SyncStyleProperty here
                        foreach (C1SplitterPanel panel in _panels)
                        {
                            // SyncStyleProperty cannot serve here because it returns early when
                            // _updateNestedContainers is false and copies a single property at a
                            // time. Turning the option on therefore needs a full copy through
                            // SyncAllStyleProperties, and turning it off calls
                            // UnsyncStyleProperties on each panel.
                            if (value)
                            {
                                panel.SyncAllStyleProperties();
                            }
                            else
                            {
                                panel.UnsyncStyleProperties();
                            }
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(true)]
        public bool UseParentVisualStyle
        {
            // True only when the raw flag is set and InnerVisualStyle does not report Custom. Once
            // the current settings report Custom, the control counts as not following its parent
            // even though the flag may still be true, and ShouldSerializeVisualStyle then returns
            // true.
            get { return _useParentVisualStyle && (InnerVisualStyle != VisualStyle.Custom); }
            // Stores only the raw flag; the getter still combines it with InnerVisualStyle.
            set { _useParentVisualStyle = value; }
        }

        #endregion ** UseParentVisualStyle

        #region ** VisualStyle

        /// <summary>
        /// Gets or sets the visual style for the <see cref="ZalvoZa"/> control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.VisualStyle", "Gets or sets the visual style for the ZalvoZa control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public VisualStyle VisualStyle
        {
            get
            {
                return this.InnerVisualStyle;
            }
            set
            {
                // Custom is never applied as a preset, but the assignment still counts as an
                // explicit choice: the flag below is cleared either way.
                if (value != VisualStyle.Custom)
                {
                    this.InnerVisualStyle = value;
                    // Raised only after the new preset is in place, through AmbientProperty, under
                    // the "VisualStyle" name the ambient value of this control uses.
                    AmbientProperty<VisualStyle>.NotifyChildrenOfAmbientChange(this, "VisualStyle");
                }
                // Any explicit assignment stops this control from following ambient style changes.
                // ResetVisualStyle is the way to follow the parent again.
                _useParentVisualStyle = false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeVisualStyle()
        {
            // The style is written only when it was chosen explicitly or no longer matches a
            // preset. A style inherited from the parent is not serialized.
            return !this.UseParentVisualStyle;
        }

        /// <summary>
        /// Resets the <see cref="VisualStyle"/> property to its default value.
        /// </summary>
        public void ResetVisualStyle()
        {
            // The ambient value goes through the public setter, which clears
            // _useParentVisualStyle, so the flag is restored on the next line. When the ambient
            // value is Custom, the style itself stays unchanged and only the flag returns to true.
            this.VisualStyle = _ambVisualStyle.GetValue();
            _useParentVisualStyle = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void OnAmbientChangedVisualStyle()
        {
            // Reacts only when following the parent and not initializing. A Custom ambient value
            // is ignored, and in the designer nothing is applied until DesignerInitialized allows
            // it. Assigning InnerVisualStyle rather than VisualStyle keeps _useParentVisualStyle
            // true.
            if (!_initializing && this.UseParentVisualStyle)
            {
                VisualStyle vs = _ambVisualStyle.GetValue();
                if (vs != VisualStyle.Custom && DesignerInitialized)
                {
                    this.InnerVisualStyle = vs;
                }
            }
        }
        #endregion ** VisualStyle

        #region ** properties

        /// <summary>
        /// Gets or sets a value indicating whether the sizing cursor should appear for splitters
        /// instead of the split cursor.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.UseSizingCursor", "Indicates whether the sizing cursor should appear for splitters instead of the split cursor.")]
        [DefaultValue(true), Localizable(true)]
        public bool UseSizingCursor
        {
            get
            {
                return _useSizingCursor;
            }
            set
            {
                if (_useSizingCursor != value)
                {
                    // The typical style setter: store the value, copy it to each panel through
                    // SyncStyleProperty (a no-op while initializing or when UpdateNestedContainers
                    // is false), then re-theme the surface through ReapplyTheme.
                    _useSizingCursor = value;
                    this.SyncStyleProperty(NestedStyleProperty.UseSizingCursor);
                    this.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Specifies the border color of a <see cref="ZalvoZa"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.BorderColor", "Specifies the border color of a ZalvoZa.")]
        [Localizable(true)]
        public Color BorderColor
        {
            get 
            {
                return _borderColor;
            }
            set
            {
                if (_borderColor != value)
                {
                    _borderColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.BorderColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBorderColor()
        {
            // Empty means no border color was chosen, so nothing is serialized for it and
            // ResetBorderColor returns to Empty.
            return !this.BorderColor.IsEmpty;
        }

        /// <summary>
        /// Reset the <see cref="BorderColor"/> property to its default value.
        /// </summary>
        public void ResetBorderColor()
        {
            this.BorderColor = Color.Empty;
        }
        
        /// <summary>
        /// The color of the collapsing area.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.CollapsingAreaColor", "The color of the collapsing area.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public Color CollapsingAreaColor
        {
            get 
            {
                return _collapsingAreaColor;
            }
            set
            {
                // Empty is replaced by the default before the comparison. Assigning Color.Empty
                // therefore has the same effect as ResetCollapsingAreaColor, and the stored value
                // is never Empty.
                if (value.IsEmpty) value = ScTheme.CollapsingArea_DefaultColor;
                if (_collapsingAreaColor != value)
                {
                    _collapsingAreaColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.CollapsingAreaColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCollapsingAreaColor()
        {
            return this.CollapsingAreaColor != ScTheme.CollapsingArea_DefaultColor;
        }

        /// <summary>
        /// Reset the <see cref="CollapsingAreaColor"/> property to its default value.
        /// </summary>
        public void ResetCollapsingAreaColor()
        {
            this.CollapsingAreaColor = ScTheme.CollapsingArea_DefaultColor;
        }

        /// <summary>
        /// The color of a small triangle drawing on the collapsing handle.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.CollapsingCueColor", "The color of a small triangle drawing on the collapsing handle.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public Color CollapsingCueColor
        {
            get 
            {
                return _collapsingCueColor;
            }
            set
            {
                if (_collapsingCueColor != value)
                {
                    _collapsingCueColor = value;
                    // The collapsing-handle images have the cue color baked in, so the cache is
                    // dropped and rebuilt from the new value on the next access.
                    DiscardCollapsingImages();
                    this.SyncStyleProperty(NestedStyleProperty.CollapsingCueColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCollapsingCueColor()
        {
            return !this.CollapsingCueColor.IsEmpty;
        }

        /// <summary>
        /// Reset the <see cref="CollapsingCueColor"/> property to its default value.
        /// </summary>
        public void ResetCollapsingCueColor()
        {
            this.CollapsingCueColor = Color.Empty;
        }

        /// <summary>
        /// Indicates whether the large image should appear as the collapsing handle.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.EnlargeCollapsingHandle", "Indicates whether the large image should appear as the collapsing handle.")]
        [DefaultValue(false), Localizable(true)]
        public bool EnlargeCollapsingHandle
        {
            get
            {
                return _enlargeCollapsingHandle;
            }
            set
            {
                if (_enlargeCollapsingHandle != value)
                {
                    _enlargeCollapsingHandle = value;
                    // The image sets are chosen by handle size, so the cache is discarded even
                    // during initialization, when layout and sync are skipped.
                    this.DiscardCollapsingImages();
                    if (!_initializing)
                    {
                        // CollapsingAreaWidth changes with this flag (7 or 11 before scaling), so
                        // the layout is recomputed before the flag is copied to the panels. Unlike
                        // the color setters, no ReapplyTheme follows.
                        this.UpdateLayout();
                        this.SyncStyleProperty(NestedStyleProperty.EnlargeCollapsingHandle);
                    }
                }
            }
        }

        internal int CollapsingAreaWidth
        {
            get
            {
                // Width of the collapsing strip: 11 when enlarged and 7 otherwise, passed through
                // ScUtil.Scale for the current display scaling.
                return ScUtil.Scale(_enlargeCollapsingHandle ? 11 : 7);
            }
        }

        /// <summary>
        /// Tooltip text for the expanding handle of a collapsed panel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ZalvoZa.CollapsedToolTip", "Tooltip text for the expanding handle of a collapsed panel.")]
        [Localizable(true)]
        public string CollapsedToolTip
        {
            get
            {
                return _collapsedToolTip;
            }
            set
            {
                // Null is stored as an empty string, so assigning null and assigning "" behave the
                // same. Only the panels are synced; neither layout nor theme is refreshed for a
                // text change.
                if (value == null) value = string.Empty;
                if (_collapsedToolTip != value)
                {
                    _collapsedToolTip = value;
                    this.SyncStyleProperty(NestedStyleProperty.CollapsedToolTip);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCollapsedToolTip()
        {
            // Serialized whenever the text differs from ScConst.Collapsed_DefaultToolTip. That
            // includes an empty string, unless the default is itself empty.
            return this.CollapsedToolTip != ScConst.Collapsed_DefaultToolTip;
        }

        /// <summary>
        /// Reset the <see cref="CollapsedToolTip"/> property to its default value.
        /// </summary>
        public void ResetCollapsedToolTip()
        {
            this.CollapsedToolTip = ScConst.Collapsed_DefaultToolTip;
        }

        /// <summary>
        /// Tooltip text for the collapsing handle of an expanded panel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ZalvoZa.CollapsingToolTip", "Tooltip text for the collapsing handle of an expanded panel.")]
        [Localizable(true)]
        public string CollapsingToolTip
        {
            get
            {
                return _collapsingToolTip;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (_collapsingToolTip != value)
                {
                    _collapsingToolTip = value;
                    this.SyncStyleProperty(NestedStyleProperty.CollapsingToolTip);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCollapsingToolTip()
        {
            // CollapsingToolTip's default is ScConst.Expanded_DefaultToolTip, the value
            // InitToolTip seeds. ShouldSerialize and ResetCollapsingToolTip both use that same
            // constant.
            return this.CollapsingToolTip != ScConst.Expanded_DefaultToolTip;
        }

        /// <summary>
        /// Reset the <see cref="CollapsingToolTip"/> property to its default value.
        /// </summary>
        public void ResetCollapsingToolTip()
        {
            this.CollapsingToolTip = ScConst.Expanded_DefaultToolTip;
        }

        /// <summary>
        /// The background color of a C1SplitterPanel header.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.HeaderBackColor", "The background color of a C1SplitterPanel header.")]
        [Localizable(true)]
        public Color HeaderBackColor
        {
            get 
            {
                return _headerBackColor;
            }
            set
            {
                if (_headerBackColor != value)
                {
                    _headerBackColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.HeaderBackColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeHeaderBackColor()
        {
            return !this.HeaderBackColor.IsEmpty;
        }

        /// <summary>
        /// Reset the <see cref="HeaderBackColor"/> property to its default value.
        /// </summary>
        public void ResetHeaderBackColor()
        {
            this.HeaderBackColor = Color.Empty;
        }

        /// <summary>
        /// The foreground color of a C1SplitterPanel header.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.HeaderForeColor", "The foreground color of a C1SplitterPanel header.")]
        [Localizable(true)]
        public Color HeaderForeColor
        {
            get 
            {
                return _headerForeColor;
            }
            set
            {
                if (_headerForeColor != value)
                {
                    _headerForeColor = value;
                    // CloseButtonNormal is colored from HeaderForeColor, or from ForeColor when it
                    // is Empty, so the close images are discarded. The hot and pressed images use
                    // fixed colors but are dropped along with it.
                    DiscardCloseButtonImage();
                    this.SyncStyleProperty(NestedStyleProperty.HeaderForeColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeHeaderForeColor()
        {
            return !this.HeaderForeColor.IsEmpty;
        }

        /// <summary>
        /// Reset the <see cref="HeaderForeColor"/> property to its default value.
        /// </summary>
        public void ResetHeaderForeColor()
        {
            this.HeaderForeColor = Color.Empty;
        }

        /// <summary>
        /// The color of a splitter element.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.SplitterColor", "The color of a splitter element.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public Color SplitterColor
        {
            get 
            {
                return _splitterColor;
            }
            set
            {
                if (value.IsEmpty) value = ScTheme.Splitter_DefaultColor;
                // Same Empty-to-default rule as CollapsingAreaColor, so
                // ShouldSerializeSplitterColor compares against ScTheme.Splitter_DefaultColor.
                if (_splitterColor != value)
                {
                    _splitterColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.SplitterColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeSplitterColor()
        {
            return this.SplitterColor != ScTheme.Splitter_DefaultColor;
        }

        /// <summary>
        /// Reset the <see cref="SplitterColor"/> property to its default value.
        /// </summary>
        public void ResetSplitterColor()
        {
            this.SplitterColor = ScTheme.Splitter_DefaultColor;
        }

        /// <summary>
        /// The color of a splitter being moved by the user.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.SplitterMovingColor", "The color of a splitter being moved by the user.")]
        [Localizable(true)]
        public Color SplitterMovingColor
        {
            get 
            {
                return _splitterMovingColor;
            }
            set
            {
                // Same Empty-to-default rule. Only the panels receive the new color here; neither
                // layout nor ReapplyTheme runs.
                if (value.IsEmpty) value = ScTheme.Splitter_DefaultMovingColor;
                if (_splitterMovingColor != value)
                {
                    _splitterMovingColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.SplitterMovingColor);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeSplitterMovingColor()
        {
            return this.SplitterMovingColor != ScTheme.Splitter_DefaultMovingColor;
        }

        /// <summary>
        /// Reset the <see cref="SplitterMovingColor"/> property to its default value.
        /// </summary>
        public void ResetSplitterMovingColor()
        {
            this.SplitterMovingColor = ScTheme.Splitter_DefaultMovingColor;
        }

        /// <summary>
        /// The opacity level of a splitter being moved by the user.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.SplitterMovingOpacity", "The opacity level of a splitter being moved by the user.")]
        [DefaultValue(0.5)]
        [TypeConverter(typeof(OpacityConverter))]
        [Localizable(true)]
        public double SplitterMovingOpacity
        {
            get 
            {
                return _splitterMovingOpacity;
            }
            set
            {
                // Clamped to 0..1 before the comparison: 1.3 is stored as 1.0 and -0.2 as 0.0.
                // Assigning the same out-of-range value twice is therefore a no-op the second
                // time.
                if (value < 0.0) value = 0.0;
                if (value > 1.0) value = 1.0;
                if (_splitterMovingOpacity != value) 
                {
                    _splitterMovingOpacity = value;
                    this.SyncStyleProperty(NestedStyleProperty.SplitterMovingOpacity);
                }
            }
        }

        /// <summary>
        /// Specifies the border width of the split container.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ZalvoZa.BorderWidth", "Specifies the border width of the split container.")]
        [DefaultValue(0), Localizable(true)]
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                // Clamped to 0..ScConst.MaxBorderWidth. The layout is recomputed, but unlike the
                // other width properties the value is not passed to the panels through
                // SyncStyleProperty.
                if (value < 0) value = 0;
                if (value > ScConst.MaxBorderWidth) value = ScConst.MaxBorderWidth;
                if (_borderWidth != value)
                {
                    _borderWidth = value;
                    if (!_initializing)
                    {
                        this.UpdateLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the panel headers use a bold font.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.BoldHeaderFont", "Indicates whether the panel headers use a bold font.")]
        [DefaultValue(true), Localizable(true)]
        public bool BoldHeaderFont
        {
            get
            {
                return _boldHeaderFont;
            }
            set
            {
                if (_boldHeaderFont != value)
                {
                    _boldHeaderFont = value;
                    this.SyncStyleProperty(NestedStyleProperty.BoldHeaderFont);
                    this.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Indicates whether a horizontal line should appear below panel headers.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.LineBelowHeader", "Indicates whether a horizontal line should appear below panel headers.")]
        [DefaultValue(true), Localizable(true)]
        public bool LineBelowHeader
        {
            get
            {
                return _lineBelowHeader;
            }
            set
            {
                if (_lineBelowHeader != value)
                {
                    _lineBelowHeader = value;
                    this.SyncStyleProperty(NestedStyleProperty.LineBelowHeader);
                    this.ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Specifies the width of a horizontal line that appears below panel headers.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ZalvoZa.HeaderLineWidth", "Specifies the width of a horizontal line that appears below panel headers.")]
        [DefaultValue(0), Localizable(true)]
        public int HeaderLineWidth
        {
            get
            {
                return _headerLineWidth;
            }
            set
            {
                if (value < 0) value = 0;
                // Clamped to 0..20. A value of 0 makes ScaleControl use FixedLineWidth as the
                // width of the line below the header.
                if (value > 20) value = 20;
                if (_headerLineWidth != value)
                {
                    _headerLineWidth = value;
                    this.SyncStyleProperty(NestedStyleProperty.HeaderLineWidth);
                    // The surface is re-themed only when the line is shown. With LineBelowHeader
                    // false, the new width is stored and synced but nothing is redrawn.
                    if (_lineBelowHeader)
                    {
                        this.ReapplyTheme();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the width of a splitter element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ZalvoZa.SplitterWidth", "Specifies the width of a splitter element.")]
        [DefaultValue(4), Localizable(true)]
        public int SplitterWidth
        {
            get 
            {
                return _splitterWidth;
            }
            set
            {
                if (value < 0) value = 0;
                // Clamped to 0..ScConst.MaxSplitterWidth. Layout comes before the panel sync, and
                // both are skipped while initializing because UpdateLayout has no guard of its
                // own.
                if (value > ScConst.MaxSplitterWidth) value = ScConst.MaxSplitterWidth;
                if (_splitterWidth != value)
                {
                    _splitterWidth = value;
                    if (!_initializing)
                    {
                        this.UpdateLayout();
                        this.SyncStyleProperty(NestedStyleProperty.SplitterWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the width of a fixed dividing line.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ZalvoZa.FixedLineWidth", "Specifies the width of a fixed dividing line.")]
        [DefaultValue(1), Localizable(true)]
        public int FixedLineWidth
        {
            get
            {
                return _fixedLineWidth;
            }
            set
            {
                if (value < 0) value = 0;
                // Clamped to 0..50. Like SplitterWidth, this setter does layout then sync, both
                // skipped during initialization. ScaleControl also reads this value as the header
                // line width when HeaderLineWidth is 0.
                if (value > 50) value = 50;
                if (_fixedLineWidth != value)
                {
                    _fixedLineWidth = value;
                    if (!_initializing)
                    {
                        this.UpdateLayout();
                        this.SyncStyleProperty(NestedStyleProperty.FixedLineWidth);
                    }
                }
            }
        }

        /// <summary>
        /// The color of a fixed dividing line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.FixedLineColor", "The color of a fixed dividing line.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localizable(true)]
        public Color FixedLineColor
        {
            get 
            {
                return _fixedLineColor;
            }
            set
            {
                if (value.IsEmpty) value = ScTheme.FixedLine_DefaultColor;
                if (_fixedLineColor != value)
                {
                    _fixedLineColor = value;
                    // FixedLineColor is both the color replaced in the collapsing image sets and
                    // the fallback cue color, so the image cache is dropped.
                    DiscardCollapsingImages();
                    this.SyncStyleProperty(NestedStyleProperty.FixedLineColor);
                    this.ReapplyTheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeFixedLineColor()
        {
            return this.FixedLineColor != ScTheme.FixedLine_DefaultColor;
        }

        /// <summary>
        /// Reset the <see cref="FixedLineColor"/> property to its default value.
        /// </summary>
        public void ResetFixedLineColor()
        {
            this.FixedLineColor = ScTheme.FixedLine_DefaultColor;
        }

        /// <summary>
        /// Specifies the height of the C1SplitterPanel header.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ZalvoZa.HeaderHeight", "Specifies the height of the C1SplitterPanel header.")]
        [DefaultValue(21), Localizable(true)]
        public int HeaderHeight
        {
            get
            {
                return _headerHeight;
            }
            set
            {
                if (value < 0) value = 0;
                // Clamped to 0..ScConst.MaxHeaderHeight. ScaleControl treats HeaderHeight as the
                // header plus the line below it when LineBelowHeader is on, and scales only the
                // header part.
                if (value > ScConst.MaxHeaderHeight) value = ScConst.MaxHeaderHeight;
                if (_headerHeight != value)
                {
                    _headerHeight = value;
                    if (!_initializing)
                    {
                        this.UpdateLayout();
                        this.SyncStyleProperty(NestedStyleProperty.HeaderHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Tooltip text for the Close button of a panel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ZalvoZa.CloseButtonToolTip", "Tooltip text for the Close button of a panel.")]
        [Localizable(true)]
        public string CloseButtonToolTip
        {
            get
            {
                return _closeButtonToolTip;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (_closeButtonToolTip != value)
                {
                    _closeButtonToolTip = value;
                    this.SyncStyleProperty(NestedStyleProperty.CloseButtonToolTip);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeCloseButtonToolTip()
        {
            return this.CloseButtonToolTip != ScConst.CloseButton_DefaultToolTip;
        }

        /// <summary>
        /// Reset the <see cref="CloseButtonToolTip"/> property to its default value.
        /// </summary>
        public void ResetCloseButtonToolTip()
        {
            this.CloseButtonToolTip = ScConst.CloseButton_DefaultToolTip;
        }

        /// <summary>
        /// Specifies the offset value (in pixels) of the panel caption text.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ZalvoZa.HeaderTextOffset", "Specifies the offset value (in pixels) of the panel caption text.")]
        [DefaultValue(6), Localizable(true)]
        public int HeaderTextOffset
        {
            get
            {
                return _headerTextOffset;
            }
            set
            {
                if (value < 0) value = 0;
                // Clamped with the same upper bound as HeaderHeight, ScConst.MaxHeaderHeight, and
                // handled like the other layout properties: layout, then panel sync, both skipped
                // while initializing.
                if (value > ScConst.MaxHeaderHeight) value = ScConst.MaxHeaderHeight;
                if (_headerTextOffset != value)
                {
                    _headerTextOffset = value;
                    if (!_initializing)
                    {
                        this.UpdateLayout();
                        this.SyncStyleProperty(NestedStyleProperty.HeaderTextOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Redeclared to hide it from the property grid and from serialization. Reads and writes go
        /// straight to the base, and UpdateLayout copies it onto the Graphics used for layout.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TextRenderingHint TextRenderingHint
        {
            get
            {
                return base.TextRenderingHint;
            }
            set
            {
                base.TextRenderingHint = value;
            }
        }

        protected override Size DefaultSize
        {
            // 300 by 200 pixels when the control is created without an explicit size.
            get { return new Size(300, 200); }
        }
        #endregion ** properties

        #region ** internals

        #region ** AboutBox

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #endregion ** AboutBox

        #region ** ToolTip

        /// <summary>
        /// Fills the tooltip text fields directly rather than through their setters, then turns
        /// base tooltips on and gives the inner tooltip no gradient, a gray border and this
        /// control's Font. The gray border and the Font-following tooltip font are also what
        /// ResetTheme restores.
        /// </summary>
        private void InitToolTip()
        {
            _closeButtonToolTip = ScConst.CloseButton_DefaultToolTip;
            _collapsedToolTip = ScConst.Collapsed_DefaultToolTip;
            _collapsingToolTip = ScConst.Expanded_DefaultToolTip;

            base.ShowToolTips = true;
            C1SuperTooltip.C1SuperTooltipBase tooltip = base.InnerTooltip;
            tooltip.BackgroundGradient = C1SuperTooltip.BackgroundGradient.None;
            tooltip.BorderColor = Color.Gray;
            tooltip.Font = this.Font;
        }

        /// <summary>
        /// Specifies a background gradient for the tooltips.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ZalvoZa.ToolTipGradient", "Specifies a background gradient for the tooltips.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(ToolTipGradient.None)]
        public ToolTipGradient ToolTipGradient
        {
            get { return base.InnerTooltip.BackgroundGradient; }
            set
            {
                // There is no backing field: the value lives on base.InnerTooltip, and the getter
                // reads it back for the change check. The same pattern holds for all the tooltip
                // properties below.
                if (this.ToolTipGradient != value)
                {
                    base.InnerTooltip.BackgroundGradient = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipGradient);
                }
            }
        }

        // ToolTipBackColor: base.InnerTooltip.BackColor
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Color ToolTipBackColor
        {
            get { return base.InnerTooltip.BackColor; }
            set
            {
                // Any translucent color is replaced by SystemColors.Info before the comparison.
                // Both Color.Transparent (A = 0) and a color with A = 200 end up as Info.
                if (value.A < 255)
                {
                    value = SystemColors.Info;
                }
                if (this.ToolTipBackColor != value)
                {
                    base.InnerTooltip.BackColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipBackColor);
                }
            }
        }

        // ToolTipForeColor: base.InnerTooltip.ForeColor
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Color ToolTipForeColor
        {
            get { return base.InnerTooltip.ForeColor; }
            set
            {
                if (this.ToolTipForeColor != value)
                {
                    base.InnerTooltip.ForeColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipForeColor);
                }
            }
        }

        // ToolTipFont: base.InnerTooltip.Font
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Font ToolTipFont
        {
            get
            {
                // Reports null until a font is explicitly assigned, even though the inner tooltip
                // always has a font (this control's Font by default). Callers can therefore tell
                // an inherited font from a chosen one.
                return _tooltipFontSet ? base.InnerTooltip.Font : null;
            }
            set
            {
                if (this.ToolTipFont != value)
                {
                    // A null value returns the tooltip to this control's Font and clears
                    // _tooltipFontSet, so OnFontChanged keeps it following later Font changes.
                    if (value != null)
                    {
                        base.InnerTooltip.Font = value;
                        _tooltipFontSet = true;
                    }
                    else
                    {
                        base.InnerTooltip.Font = this.Font;
                        _tooltipFontSet = false;
                    }
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipFont);
                }
            }
        }

        // ToolTipBorder: base.InnerTooltip.Border
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ToolTipBorder
        {
            get { return base.InnerTooltip.Border; }
            set
            {
                if (this.ToolTipBorder != value)
                {
                    base.InnerTooltip.Border = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipBorder);
                }
            }
        }

        // ToolTipBorderColor: base.InnerTooltip.BorderColor
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Color ToolTipBorderColor
        {
            get { return base.InnerTooltip.BorderColor; }
            set
            {
                if (this.ToolTipBorderColor != value)
                {
                    base.InnerTooltip.BorderColor = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipBorderColor);
                }
            }
        }

        // ToolTipShadow: base.InnerTooltip.Shadow
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ToolTipShadow
        {
            get { return base.InnerTooltip.Shadow; }
            set
            {
                if (this.ToolTipShadow != value)
                {
                    base.InnerTooltip.Shadow = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipShadow);
                }
            }
        }

        // ToolTipRoundedCorners: base.InnerTooltip.RoundedCorners
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ToolTipRoundedCorners
        {
            get { return base.InnerTooltip.RoundedCorners; }
            set
            {
                if (this.ToolTipRoundedCorners != value)
                {
                    base.InnerTooltip.RoundedCorners = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipRoundedCorners);
                }
            }
        }

        // ToolTipUseFading: base.InnerTooltip.UseFading
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ToolTipUseFading
        {
            get { return base.InnerTooltip.UseFading; }
            set
            {
                if (this.ToolTipUseFading != value)
                {
                    base.InnerTooltip.UseFading = value;
                    this.SyncStyleProperty(NestedStyleProperty.ToolTipUseFading);
                }
            }
        }

        #endregion ** ToolTip

        #region ** XView

        // use public properties instead of inner
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Control.ControlCollection Controls
        {
            // Hidden from the designer and from IntelliSense, but it still returns the base
            // collection unchanged.
            get { return base.Controls; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }
            // Assignments are discarded, so AllowDrop stays at its base value.
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            // Assignments are discarded, so no background image can be set through this type.
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            // Assignments are discarded. The only border style applied is the None set through
            // base in the constructor.
            set
            {
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            // Assignments through this type are discarded, so Padding cannot be changed through a
            // ZalvoZa reference.
            set
            {
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public new bool TabStop
        {
            // Always reports false and ignores writes.
            get { return false; }
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ScrollBars ScrollBars
        {
            get
            {
                return base.ScrollBars;
            }
            // Assignments are discarded, so ScrollBars stays at the None set in the constructor.
            // ScrollPosition and ScrollTrack below follow the same read-only pattern.
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Point ScrollPosition
        {
            get
            {
                return base.ScrollPosition;
            }
            set
            {
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Size ScrollSize
        {
            get
            {
                return base.ScrollSize;
            }
            set
            {
                // Forwarded only once the window handle exists. Earlier assignments are dropped,
                // not deferred.
                if (this.IsHandleCreated)
                {
                    base.ScrollSize = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ScrollTrack
        {
            get
            {
                return base.ScrollTrack;
            }
            set
            {
            }
        }

        #endregion ** XView

        /// <summary>
        /// These events are redeclared with new to hide them from the designer. Handlers attached
        /// through a ZalvoZa-typed reference go to these declarations, not to the base Control
        /// events.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TabStopChanged;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler PaddingChanged;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageChanged;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageLayoutChanged;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlAdded;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ControlEventHandler ControlRemoved;

        // NOTE: we need this behavior only for owner panel, but can't find a way to check

        protected override void OnBackColorChanged(EventArgs e)
        {
            // A translucent BackColor needs the parent's background to show through, so the Opaque
            // style from the constructor is cleared. Nothing in this method sets it again.
            if (this.BackColor.A < 255)
            {
                this.SetStyle(ControlStyles.Opaque, false);
            }
            base.OnBackColorChanged(e);

            // Base handling runs first, then BackColor is copied to the panels and the surface is
            // re-themed.
            this.SyncStyleProperty(NestedStyleProperty.BackColor);
            this.ReapplyTheme();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            // ForeColor is the fallback for CloseButtonNormal when HeaderForeColor is Empty, so
            // the close images are discarded.
            DiscardCloseButtonImage();
            this.SyncStyleProperty(NestedStyleProperty.ForeColor);
            this.ReapplyTheme();
        }
        
        protected override void OnEnabledChanged(EventArgs e)
        {
            // The surface is updated before the base raises EnabledChanged, so handlers already
            // see it in the new state.
            _surface.Enabled = this.Enabled;
            base.OnEnabledChanged(e);
        }
        
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Becoming visible marks the surface dirty; hiding does nothing here.
            if (this.Visible) _surface.SetDirty();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is painted while initializing, which includes construction,
            // ISupportInitialize batches and everything after Dispose starts.
            if (!_initializing)
            {
                base.OnPaint(e);

                // if splitter panels are "transparent", we will see a wrong background
                foreach (C1SplitterPanel panel in _panels)
                {
                    // Any visible panel with a translucent BackColor, or with a tiled background
                    // image that has alpha, makes the method return early without validating the
                    // window.
                    if (panel.Visible)
                    {
                        if (panel.BackColor.A < 255)
                        {
                            return;
                        }

                        Image img = panel.BackgroundImage;
                        // Only tiled images whose Flags include HasAlpha count. An alpha image
                        // with any other layout does not cause an early return.
                        if (img != null && (img.Flags & (int)ImageFlags.HasAlpha) != 0 && panel.BackgroundImageLayout == ImageLayout.Tile)
                        {
                            return;
                        }
                    }
                }

                // Reached only when every visible panel is opaque. IntPtr.Zero as the rectangle
                // means the whole client area to the Win32 ValidateRect, so the pending update
                // region is cleared after this paint.
                NativeMethods.ValidateRect(this.Handle, IntPtr.Zero);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // The tooltip follows Font only while no explicit ToolTipFont has been assigned.
            if (!_tooltipFontSet)
            {
                base.InnerTooltip.Font = this.Font;
            }

            this.SyncStyleProperty(NestedStyleProperty.Font);
            this.ReapplyTheme();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            int w = this.Width;
            int h = this.Height;

            // A zero or negative width or height is ignored, so the surface's parent element never
            // receives an empty size.
            if (w > 0 && h > 0)
            {
                // The parent element is sized even during initialization; only the layout pass
                // waits for the flag to clear.
                _surface.Parent.SetSize(w, h);
                if (!_initializing)
                {
                    this.UpdateLayout();
                }
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // scale ZalvoZa-specific properties
            float f = (factor.Width + factor.Height) * 0.5F;
            // f is the mean of the two factors; for example (1.25, 1.5) gives 1.375. Factors
            // within 0.0001 of 1 count as no scaling, so repeated near-1 rescaling does not alter
            // any value.
            if (f < 0.9999F || f > 1.0001F)
            {
                // scale size of panels
                foreach (C1SplitterPanel panel in _panels)
                {
                    // Width and Height are scaled from WidthInt and HeightInt with the same
                    // averaged factor, as are MinWidth and MinHeight, so the minimums stay in
                    // proportion to the sizes.
                    panel.Width = ScUtil.Scale(panel.WidthInt, f);
                    panel.Height = ScUtil.Scale(panel.HeightInt, f);
                    panel.MinWidth = ScUtil.Scale(panel.MinWidth, f);
                    panel.MinHeight = ScUtil.Scale(panel.MinHeight, f);
                }

                // scale other properties
                _borderWidth = ScUtil.Scale(_borderWidth, f);
                // The fields are written directly, skipping the setters' panel sync and
                // per-property layout. A single UpdateLayout at the end covers all of them.
                _splitterWidth = ScUtil.Scale(_splitterWidth, f);

                // The width of the line below the header: HeaderLineWidth, or FixedLineWidth when
                // HeaderLineWidth is 0.
                int lw = this.HeaderLineWidth;
                if (lw == 0)
                {
                    lw = this.FixedLineWidth;
                }
                int hh = _headerHeight;
                // Only the header part is scaled, and the line is added back unscaled. Example:
                // HeaderHeight 21, HeaderLineWidth 0, FixedLineWidth 1, LineBelowHeader true gives
                // lw = 1 and hh = 20. At f = 1.5, 20 scales to 30, then 31 is stored.
                if (this.LineBelowHeader)
                {
                    hh -= lw;
                }
                hh = ScUtil.Scale(hh, f);
                if (this.LineBelowHeader)
                {
                    hh += lw;
                }
                _headerHeight = hh;

                if (!_initializing)
                {
                    this.UpdateLayout();
                }
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            if (!_initializing)
            {
                // Rtl changes with this property, so the layout is recomputed unless the control
                // is initializing.
                this.UpdateLayout();
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Same rule as OnAmbientChangedVisualStyle. When the control moves to a new parent and
            // still follows it, the ambient style is adopted through InnerVisualStyle so the
            // follow flag survives.
            if (!_initializing && this.UseParentVisualStyle)
            {
                VisualStyle vs = _ambVisualStyle.GetValue();
                if (vs != VisualStyle.Custom && DesignerInitialized)
                {
                    this.InnerVisualStyle = vs;
                }
            }
        }

        #region ** images
        
        // Close Button
        internal Image CloseButtonNormal
        {
            get
            {
                // Built on first use from ScTheme.CloseButton by ScUtil.Replace2Colors, with
                // Silver and the header text color (ForeColor when HeaderForeColor is Empty). This
                // control owns the cached image and disposes it in DiscardCloseButtonImage, so
                // callers must not dispose it.
                if (_closeButtonNormal == null)
                {
                    // random image color conversions ;-)
                    Color fore = this.HeaderForeColor;
                    if (fore.IsEmpty) fore = this.ForeColor;
                    _closeButtonNormal = ScUtil.Replace2Colors(ScTheme.CloseButton, Color.Silver, fore);
                }
                return _closeButtonNormal;
            }
        }
        internal Image CloseButtonHot
        {
            get
            {
                if (_closeButtonHot == null)
                {
                    // random image color conversions ;-)
                    _closeButtonHot = ScUtil.Replace2Colors(ScTheme.CloseButton, Color.Pink, Color.Crimson);
                }
                return _closeButtonHot;
            }
        }
        internal Image CloseButtonPressed
        {
            get
            {
                if (_closeButtonPressed == null)
                {
                    // random image color conversions ;-)
                    _closeButtonPressed = ScUtil.Replace2Colors(ScTheme.CloseButton, Color.Salmon, Color.White);
                }
                return _closeButtonPressed;
            }
        }

        private void DiscardCloseButtonImage()
        {
            // Each cached image is disposed and set to null so its getter rebuilds it. Calling
            // this twice in a row does nothing the second time.
            if (_closeButtonNormal != null)
            {
                _closeButtonNormal.Dispose();
                _closeButtonNormal = null;
            }
            if (_closeButtonHot != null)
            {
                _closeButtonHot.Dispose();
                _closeButtonHot = null;
            }
            if (_closeButtonPressed != null)
            {
                _closeButtonPressed.Dispose();
                _closeButtonPressed = null;
            }
        }

        // Collapsing Handle

        private Image VCollapseSet
        {
            get
            {
                // Picks the large or small vertical set by _enlargeCollapsingHandle and hands
                // ScUtil.Replace2Colors FixedLineColor plus the cue color, which is FixedLineColor
                // again when CollapsingCueColor is Empty.
                if (_vCollapseSet == null)
                {
                    // random image color conversions ;-)
                    Color color = this.CollapsingCueColor;
                    if (color.IsEmpty) color = this.FixedLineColor;
                    _vCollapseSet = ScUtil.Replace2Colors(
                        _enlargeCollapsingHandle ? ScTheme.VCollapseLarge : ScTheme.VCollapseSmall,
                        this.FixedLineColor,
                        color);
                }
                return _vCollapseSet;
            }
        }
        private Image HCollapseSet
        {
            get
            {
                // Same construction as VCollapseSet, from the horizontal large or small image.
                if (_hCollapseSet == null)
                {
                    // random image color conversions ;-)
                    Color color = this.CollapsingCueColor;
                    if (color.IsEmpty) color = this.FixedLineColor;
                    _hCollapseSet = ScUtil.Replace2Colors(
                        _enlargeCollapsingHandle ? ScTheme.HCollapseLarge : ScTheme.HCollapseSmall,
                        this.FixedLineColor,
                        color);
                }
                return _hCollapseSet;
            }
        }

        internal Image LeftCollapsed
        {
            get
            {
                if (_leftCollapsed == null)
                {
                    // Left and right handles come from the vertical set, top and bottom from the
                    // horizontal one, each by an index out of 4. The order is 0 collapsed-left, 1
                    // expanded-left, 2 expanded-right, 3 collapsed-right, and the top and bottom
                    // images use the same 0-3 pattern.
                    _leftCollapsed = ScUtil.ExtractImageH(this.VCollapseSet, 0, 4);
                }
                return _leftCollapsed;
            }
        }
        internal Image LeftExpanded
        {
            get
            {
                if (_leftExpanded == null)
                {
                    _leftExpanded = ScUtil.ExtractImageH(this.VCollapseSet, 1, 4);
                }
                return _leftExpanded;
            }
        }
        internal Image RightCollapsed
        {
            get
            {
                if (_rightCollapsed == null)
                {
                    _rightCollapsed = ScUtil.ExtractImageH(this.VCollapseSet, 3, 4);
                }
                return _rightCollapsed;
            }
        }
        internal Image RightExpanded
        {
            get
            {
                if (_rightExpanded == null)
                {
                    _rightExpanded = ScUtil.ExtractImageH(this.VCollapseSet, 2, 4);
                }
                return _rightExpanded;
            }
        }
        internal Image TopCollapsed
        {
            get
            {
                if (_topCollapsed == null)
                {
                    _topCollapsed = ScUtil.ExtractImageV(this.HCollapseSet, 0, 4);
                }
                return _topCollapsed;
            }
        }
        internal Image TopExpanded
        {
            get
            {
                if (_topExpanded == null)
                {
                    _topExpanded = ScUtil.ExtractImageV(this.HCollapseSet, 1, 4);
                }
                return _topExpanded;
            }
        }
        internal Image BottomCollapsed
        {
            get
            {
                if (_bottomCollapsed == null)
                {
                    _bottomCollapsed = ScUtil.ExtractImageV(this.HCollapseSet, 3, 4);
                }
                return _bottomCollapsed;
            }
        }
        internal Image BottomExpanded
        {
            get
            {
                if (_bottomExpanded == null)
                {
                    _bottomExpanded = ScUtil.ExtractImageV(this.HCollapseSet, 2, 4);
                }
                return _bottomExpanded;
            }
        }

        /// <summary>
        /// Disposes both source sets and all eight cut images in one pass, since each cut image
        /// came from a set built with the old colors. Leaving any of them cached would mix old and
        /// new colors.
        /// </summary>
        private void DiscardCollapsingImages()
        {
            if (_vCollapseSet != null)
            {
                _vCollapseSet.Dispose();
                _vCollapseSet = null;
            }
            if (_hCollapseSet != null)
            {
                _hCollapseSet.Dispose();
                _hCollapseSet = null;
            }
            if (_leftCollapsed != null)
            {
                _leftCollapsed.Dispose();
                _leftCollapsed = null;
            }
            if (_leftExpanded != null)
            {
                _leftExpanded.Dispose();
                _leftExpanded = null;
            }
            if (_rightCollapsed != null)
            {
                _rightCollapsed.Dispose();
                _rightCollapsed = null;
            }
            if (_rightExpanded != null)
            {
                _rightExpanded.Dispose();
                _rightExpanded = null;
            }
            if (_topCollapsed != null)
            {
                _topCollapsed.Dispose();
                _topCollapsed = null;
            }
            if (_topExpanded != null)
            {
                _topExpanded.Dispose();
                _topExpanded = null;
            }
            if (_bottomCollapsed != null)
            {
                _bottomCollapsed.Dispose();
                _bottomCollapsed = null;
            }
            if (_bottomExpanded != null)
            {
                _bottomExpanded.Dispose();
                _bottomExpanded = null;
            }
        }

        #endregion ** images

        /// <summary>
        /// Exposes the suppression flag to other types in this assembly.
        /// </summary>
        internal bool Initializing
        {
            get
            {
                return _initializing;
            }
        }

        /// <summary>
        /// Exposes the protected DesignMode to other types in this assembly.
        /// </summary>
        internal bool InDesignMode
        {
            get
            {
                return base.DesignMode;
            }
        }

        internal XViewSurface Surface
        {
            get
            {
                return _surface;
            }
        }

        /// <summary>
        /// Compares the control's RightToLeft with Yes; No and Inherit give false.
        /// </summary>
        internal bool Rtl 
        {
            get
            {
                return this.RightToLeft == RightToLeft.Yes;
            }
        }

        /// <summary>
        /// Has no _initializing guard, so every caller checks the flag first. It marks the surface
        /// dirty and sizes it to ClientSize. It then lays the surface out with a temporary Graphics
        /// that carries the control's SmoothingMode and TextRenderingHint, disposed by the using
        /// block.
        /// </summary>
        internal void UpdateLayout()
        {
            _surface.SetDirty();
            _surface.Size = this.ClientSize;
            using (Graphics paintGraphics = base.CreateGraphics())
            {
                paintGraphics.SmoothingMode = base.SmoothingMode;
                paintGraphics.TextRenderingHint = this.TextRenderingHint;
                _surface.Layout(paintGraphics);
            }
        }

        /// <summary>
        /// Unlike UpdateLayout, this method guards itself, so any setter may call it
        /// unconditionally.
        /// </summary>
        internal void ReapplyTheme()
        {
            if (!_initializing)
            {
                _surface.ApplyTheme();
            }
        }

        /// <summary>
        /// False only in design mode, when the designer host returns an ISplitContainerDesigner
        /// whose Initialized is false. At run time, or without a host or such a designer, it is
        /// true. The style hooks use it to wait until that designer is ready.
        /// </summary>
        private bool DesignerInitialized
        {
            get
            {
                ISite site = this.Site;
 
                if (site != null && site.DesignMode)
                {
                    IDesignerHost dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                    if (dh != null)
                    {
                        ISplitContainerDesigner d = dh.GetDesigner(this) as ISplitContainerDesigner;
                        if (d != null && !d.Initialized)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        internal VisualStyle InnerVisualStyle
        {
            get
            {
                // Not stored: ScPreset.IdentifyCurrentStyle(this) is evaluated on every read,
                // including in the setter's change check.
                return ScPreset.IdentifyCurrentStyle(this);
            }
            set
            {
                // Custom, the style already reported, and a disposed control all make this setter
                // a no-op.
                if (value != VisualStyle.Custom && value != this.InnerVisualStyle && !this.IsDisposed)
                {
                    bool wasInitializing = _initializing;
                    // While the preset writes many properties, the flag silences their
                    // per-property sync, layout and re-theme. Afterwards, one InnerVisualStyle
                    // sync and one ReapplyTheme replace them. When the caller was already
                    // initializing, the flag stays set and nothing is pushed.
                    _initializing = true;
                    ScPreset.ApplyVisualStyle(this, value);
                    if (!wasInitializing)
                    {
                        _initializing = false;
                        this.SyncStyleProperty(NestedStyleProperty.InnerVisualStyle);
                        this.ReapplyTheme();
                    }
                }
            }
        }

        internal void SyncStyleProperty(NestedStyleProperty nsp)
        {
            // Nothing is copied while initializing or when UpdateNestedContainers is false.
            // Otherwise each panel receives the property identifier and performs the copy itself.
            if (!_initializing && _updateNestedContainers)
            {
                foreach (C1SplitterPanel panel in _panels)
                {
                    panel.SyncStyleProperty(nsp);
                }
            }
        }

        #endregion ** internals

        #region ** events

        [C1Description("ZalvoZa.SplitterMoving", "Occurs when the splitter control is in the process of moving.")]
        public event SplitterCancelEventHandler SplitterMoving;
        [C1Description("ZalvoZa.SplitterMoved", "Occurs when the splitter control is moved.")]
        public event SplitterEventHandler SplitterMoved;

        /// <summary>
        /// Protected internal, so other code in this assembly can raise the event. Handlers receive
        /// this control as the sender and may set Cancel on the SplitterCancelEventArgs.
        /// </summary>
        protected internal virtual void OnSplitterMoving(SplitterCancelEventArgs e)
        {
            if (this.SplitterMoving != null)
            {
                this.SplitterMoving(this, e);
            }
        }
        protected internal virtual void OnSplitterMoved(SplitterEventArgs e)
        {
            if (this.SplitterMoved != null)
            {
                this.SplitterMoved(this, e);
            }
        }

        #endregion ** events

        #region ** themes

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // A null theme restores the built-in defaults with the Office2010Blue preset, without
            // the BeginUpdate and EndUpdate pair.
            if (newTheme == null)
            {
                ResetTheme(VisualStyle.Office2010Blue);
                return;
            }

            // BeginUpdate and EndUpdate bracket the whole theme change, covering both the
            // UpdateTheme and ResetTheme routes.
            base.BeginUpdate();

            // use a proxy, we don't know when Themes Designer will be available
            C1ThemeProxy themeProxy = new C1ThemeProxy(newTheme);
            
            // The theme's VisualStyle key decides the route. Custom, or a missing key, sends every
            // detailed key through UpdateTheme; any other value resets plain values and applies
            // that preset.
            VisualStyle vs = themeProxy.GetEnum<VisualStyle>(sRoot + "VisualStyle", VisualStyle.Custom);

            if (vs == VisualStyle.Custom)
            {
                this.UpdateTheme(themeProxy);
            }
            else
            {
                this.ResetTheme(vs);
            }

            base.EndUpdate();
        }

        private void ResetTheme(VisualStyle vs)
        {
            // Each property gets back the value the constructor gave it. VisualStyle is assigned
            // last, after all plain values are restored, and that assignment also sets
            // _useParentVisualStyle to false.
            this.ResetFont();
            this.ResetSplitterMovingColor();
            this.SplitterMovingOpacity = 0.5;
            this.SplitterWidth = 4;
            this.UseSizingCursor = true;
            this.EnlargeCollapsingHandle = false;
            this.HeaderHeight = 21;
            this.BoldHeaderFont = true;
            this.HeaderTextOffset = 6;
            this.LineBelowHeader = true;
            this.HeaderLineWidth = 0;
            this.FixedLineWidth = 1;
            this.ResetBorderColor();
            // Setting ToolTipFont to null puts the tooltip back on this control's Font and clears
            // _tooltipFontSet.
            this.ToolTipBackColor = System.Drawing.SystemColors.Info;
            this.ToolTipForeColor = System.Drawing.SystemColors.InfoText;
            this.ToolTipFont = null;
            this.ToolTipBorder = true;
            this.ToolTipBorderColor = Color.Gray;
            this.ToolTipShadow = true;
            this.ToolTipRoundedCorners = false;
            this.ToolTipUseFading = true;
            this.VisualStyle = vs;
        }

        private void UpdateTheme(C1ThemeProxy themeProxy)
        {
            // Keys are built as the root, a group and a name, for example
            // ZalvoZa\PanelHeader\HeaderHeight. The System preset is applied first as the baseline
            // that the keys below override.
            const string sCommon = sRoot + "Common\\";
            const string sSplitter = sRoot + "Splitter\\";
            const string sCollapsingArea = sRoot + "CollapsingArea\\";
            const string sPanelHeader = sRoot + "PanelHeader\\";
            const string sToolTip = sRoot + "Tooltip\\";
            const string sMiscellaneous = sRoot + "Miscellaneous\\";
            
            // use the System style
            this.InnerVisualStyle = VisualStyle.System;

            // Common
            Color clr = themeProxy.GetColor(sCommon + "BackColor", Color.Empty);
            // Common colors are applied only when present. Unlike the later groups, a missing
            // BackColor or ForeColor leaves the current color untouched instead of resetting it.
            if (!clr.IsEmpty)
            {
                this.BackColor = clr;
            }
            clr = themeProxy.GetColor(sCommon + "ForeColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.ForeColor = clr;
            }
            string fontPath = sCommon + "Font";
            // The font is reset to its default when the theme has no Common\Font entry.
            if (themeProxy.HasValue(fontPath))
            {
                this.Font = themeProxy.GetFont(fontPath);
            }
            else
            {
                this.ResetFont();
            }

            // Splitter
            clr = themeProxy.GetColor(sSplitter + "SplitterColor", Color.Empty);
            // Pattern for the color keys below: GetColor returns the Color.Empty default when a
            // key is absent, and that triggers the matching Reset method. For example, a theme
            // without Splitter\SplitterColor ends up with ScTheme.Splitter_DefaultColor.
            if (!clr.IsEmpty)
            {
                this.SplitterColor = clr;
            }
            else
            {
                this.ResetSplitterColor();
            }

            clr = themeProxy.GetColor(sSplitter + "SplitterMovingColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.SplitterMovingColor = clr;
            }
            else
            {
                this.ResetSplitterMovingColor();
            }
            // Numeric and bool keys fall back to the constructor defaults when absent. Values
            // outside range are clamped by the setters; for example, a SplitterWidth above
            // ScConst.MaxSplitterWidth is stored as that maximum.
            this.SplitterMovingOpacity = themeProxy.GetDouble(sSplitter + "SplitterMovingOpacity", 0.5);
            this.SplitterWidth = themeProxy.GetInt(sSplitter + "SplitterWidth", 4);
            this.UseSizingCursor = themeProxy.GetBool(sSplitter + "UseSizingCursor", true);

            // CollapsingArea
            clr = themeProxy.GetColor(sCollapsingArea + "CollapsingAreaColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.CollapsingAreaColor = clr;
            }
            else
            {
                this.ResetCollapsingAreaColor();
            }

            clr = themeProxy.GetColor(sCollapsingArea + "CollapsingCueColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.CollapsingCueColor = clr;
            }
            else
            {
                this.ResetCollapsingCueColor();
            }
            // Each setter in this group discards the collapsing images when its value changes, so
            // the cache is rebuilt from the final values on the next access.
            this.EnlargeCollapsingHandle = themeProxy.GetBool(sCollapsingArea + "EnlargeCollapsingHandle", false);

            // PanelHeader
            this.HeaderHeight = themeProxy.GetInt(sPanelHeader + "HeaderHeight", 21);
            this.BoldHeaderFont = themeProxy.GetBool(sPanelHeader + "BoldHeaderFont", true);
            this.HeaderTextOffset = themeProxy.GetInt(sPanelHeader + "HeaderTextOffset", 6);

            clr = themeProxy.GetColor(sPanelHeader + "HeaderBackColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.HeaderBackColor = clr;
            }
            else
            {
                this.ResetHeaderBackColor();
            }

            clr = themeProxy.GetColor(sPanelHeader + "HeaderForeColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.HeaderForeColor = clr;
            }
            else
            {
                this.ResetHeaderForeColor();
            }

            this.LineBelowHeader = themeProxy.GetBool(sPanelHeader + "LineBelowHeader", true);
            this.HeaderLineWidth = themeProxy.GetInt(sPanelHeader + "HeaderLineWidth", 0);

            // Tooltips
            this.ToolTipGradient = themeProxy.GetEnum<ToolTipGradient>(sToolTip + "Gradient", ToolTipGradient.None);

            // Only a solid background brush is used. Any other brush kind, or none, makes the
            // as-cast null, and the tooltip falls back to SystemColors.Info.
            ThemeSolidBrush brush = ThemeBrushHelper.CreateThemeBrush(themeProxy, sToolTip + "Background") as ThemeSolidBrush;
            this.ToolTipBackColor = (brush != null) ? brush.Color : SystemColors.Info; // there is no gradient

            clr = themeProxy.GetColor(sToolTip + "TextColor", Color.Empty);
            this.ToolTipForeColor = (!clr.IsEmpty) ? clr : SystemColors.InfoText;
            
            fontPath = sToolTip + "Font";
            if (themeProxy.HasValue(fontPath))
            {
                this.ToolTipFont = themeProxy.GetFont(fontPath);
            }
            else
            {
                this.ToolTipFont = null;
            }
            this.ToolTipBorder = themeProxy.GetBool(sToolTip + "HasBorder", true);

            clr = themeProxy.GetColor(sToolTip + "BorderColor", Color.Empty);
            // A missing border color returns to gray, the same value InitToolTip and ResetTheme
            // use.
            this.ToolTipBorderColor = (!clr.IsEmpty) ? clr : Color.Gray;
            
            this.ToolTipShadow = themeProxy.GetBool(sToolTip + "HasShadow", true);
            this.ToolTipRoundedCorners = themeProxy.GetBool(sToolTip + "RoundedCorners", true);
            this.ToolTipUseFading = themeProxy.GetBool(sToolTip + "UseFading", true);

            // Miscellaneous
            clr = themeProxy.GetColor(sMiscellaneous + "FixedLineColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                // FixedLineColor is applied near the end, and its setter also discards the
                // collapsing images, since those images use it as the replaced color and the
                // fallback cue color.
                this.FixedLineColor = clr;
            }
            else
            {
                this.ResetFixedLineColor();
            }
            this.FixedLineWidth = themeProxy.GetInt(sMiscellaneous + "FixedLineWidth", 1);
            
            // BorderColor, like the other resettable colors, goes back to Empty when the key is
            // missing.
            clr = themeProxy.GetColor(sMiscellaneous + "BorderColor", Color.Empty);
            if (!clr.IsEmpty)
            {
                this.BorderColor = clr;
            }
            else
            {
                this.ResetBorderColor();
            }
        }
        #endregion ** themes
    }
}
