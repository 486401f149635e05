using System;
using System.Drawing;

namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// Specifies the visual style of a <see cref="ZalvoZa"/>.
    /// </summary>
    public enum VisualStyle
    {
        /// <summary>Colours set by the user.</summary>
        Custom,
        /// <summary>System colours.</summary>
        System,
        /// <summary>Office 2010 blue colours.</summary>
        Office2010Blue
    }

    /// <summary>
    /// Specifies the edge of the container a panel is docked to.
    /// </summary>
    public enum PanelDockStyle
    {
        /// <summary>The left edge.</summary>
        Left,
        /// <summary>The right edge.</summary>
        Right,
        /// <summary>The top edge.</summary>
        Top,
        /// <summary>The bottom edge.</summary>
        Bottom
    }

    /// <summary>
    /// Specifies the alignment of a panel's header text.
    /// </summary>
    public enum PanelTextAlign
    {
        /// <summary>Aligned to the left.</summary>
        Left,
        /// <summary>Centred.</summary>
        Center,
        /// <summary>Aligned to the right.</summary>
        Right
    }

    /// <summary>
    /// The container properties passed to nested containers; each member is the name of the property it copies.
    /// </summary>
    internal enum NestedStyleProperty
    {
        /// <summary>
        /// Keep each member spelled exactly as the property it names, and vice versa when renaming
        /// a property.
        /// </summary>
        InnerVisualStyle,
        UseSizingCursor,
        BorderColor,
        CollapsingAreaColor,
        CollapsingCueColor,
        EnlargeCollapsingHandle,
        CollapsedToolTip,
        CollapsingToolTip,
        HeaderBackColor,
        HeaderForeColor,
        SplitterColor,
        SplitterMovingColor,
        SplitterMovingOpacity,
        BoldHeaderFont,
        LineBelowHeader,
        HeaderLineWidth,
        SplitterWidth,
        FixedLineWidth,
        FixedLineColor,
        HeaderHeight,
        CloseButtonToolTip,
        HeaderTextOffset,
        ToolTipGradient,
        ToolTipBackColor,
        ToolTipForeColor,
        ToolTipFont,
        ToolTipBorder,
        ToolTipBorderColor,
        ToolTipShadow,
        ToolTipRoundedCorners,
        ToolTipUseFading,
        BackColor,
        ForeColor,
        Font
    }

    /// <summary>
    /// Provides data for the DrawHeader event of a panel.
    /// </summary>
    public class DrawHeaderEventArgs : EventArgs
    {
        private readonly Graphics _graphics;
        /// <summary>
        /// Rectangle is a struct, so the stored bounds are a copy. Changing it in a handler cannot
        /// move the header area.
        /// </summary>
        private readonly Rectangle _bounds;

        /// <summary>
        /// Initializes a new instance of <see cref="DrawHeaderEventArgs"/>.
        /// </summary>
        public DrawHeaderEventArgs(Graphics graphics, Rectangle bounds)
        {
            _graphics = graphics;
            _bounds = bounds;
        }

        /// <summary>Gets the graphics to draw with.</summary>
        public Graphics Graphics
        {
            get
            {
                return _graphics;
            }
        }

        /// <summary>Gets the bounds of the header's text area.</summary>
        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
        }

        /// <summary>Gets or sets whether drawing is finished (true: the header text is not drawn).</summary>
        public bool Finished { get; set; }
    }

    /// <summary>
    /// Provides data for the DrawSplitter event of a panel.
    /// </summary>
    public class DrawSplitterEventArgs : EventArgs
    {
        private readonly Graphics _graphics;
        private readonly Rectangle _bounds;
        private readonly bool _vertical;

        /// <summary>
        /// Initializes a new instance of <see cref="DrawSplitterEventArgs"/>.
        /// </summary>
        public DrawSplitterEventArgs(Graphics graphics, Rectangle bounds, bool vertical)
        {
            _graphics = graphics;
            _bounds = bounds;
            _vertical = vertical;
        }

        /// <summary>Gets the graphics to draw with.</summary>
        public Graphics Graphics
        {
            get
            {
                return _graphics;
            }
        }

        /// <summary>Gets the bounds of the splitter.</summary>
        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
        }

        /// <summary>Gets whether the splitter is vertical (the panel is docked Left or Right).</summary>
        public bool Vertical
        {
            get
            {
                return _vertical;
            }
        }
    }

    /// <summary>
    /// Implemented by the design-time designer of the <see cref="ZalvoZa"/>.
    /// </summary>
    public interface ISplitContainerDesigner
    {
        /// <summary>Gets whether the designer has finished its initialization.</summary>
        bool Initialized { get; }
    }
}
