/*
 * Lays out a split container by cutting each panel, in collection order, from the edge it is
 * docked to in the remaining content rectangle. Every panel except the last is followed by its
 * splitter or, when it cannot be resized, by its fixed line. The last panel takes whatever is
 * left, and that room is stored as FillBounds, which the splitter drag uses as its cap. The
 * elements of each panel are reused between layouts and rebuilt when the panel's orientation
 * changes. Each layout writes every panel's HostBounds and, for visible panels, its Bounds.
 */
namespace C1.Win.ZalvoZa
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using C1.Framework;
    #endregion

    /// <summary>
    /// The root element of a <see cref="ZalvoZa"/>: lays out the panels, their splitters and fixed lines.
    /// </summary>
    internal class XViewSurface : Element
    {
        private ZalvoZa _sc;
        /// <summary>
        /// Replaced by a fresh dictionary on each layout, so parts of panels that were removed drop
        /// out.
        /// </summary>
        private Dictionary<C1SplitterPanel, PanelParts> _parts = new Dictionary<C1SplitterPanel, PanelParts>();
        private Rectangle _fillBounds;

        internal XViewSurface(ZalvoZa sc)
        {
            _sc = sc;
        }

        // the room of the last panel
        internal Rectangle FillBounds
        {
            get
            {
                return _fillBounds;
            }
        }

        // the dock of a panel as laid out: left and right swap when right-to-left
        internal static PanelDockStyle GetDock(C1SplitterPanel panel)
        {
            PanelDockStyle dock = panel.Dock;
            // Only Left/Right panels swap sides; Top and Bottom stay as they are under
            // right-to-left.
            if (panel.SplitContainer.Rtl && panel.LeftRightDocked)
            {
                dock = (dock == PanelDockStyle.Left) ? PanelDockStyle.Right : PanelDockStyle.Left;
            }
            return dock;
        }

        internal void ApplyTheme()
        {
            // when dirty, the next paint applies the theme with the layout
            if (!IsDirty)
            {
                _sc.UpdateLayout();
            }
            Invalidate();
        }

        internal override void ArrangeChildren(Graphics g, Rectangle content)
        {
            // A new theme and the container's current properties are read on each arrange, so
            // property changes show at the next layout.
            ScTheme theme = new ScTheme();
            Style style = new Style();
            style.Border = new Thickness(_sc.BorderWidth);
            // An empty BorderColor falls back to the fixed-line colour.
            style.BorderColor = _sc.BorderColor.IsEmpty ? _sc.FixedLineColor : _sc.BorderColor;
            Style = style;

            Rectangle rest = ContentBounds;
            Dictionary<C1SplitterPanel, PanelParts> parts = new Dictionary<C1SplitterPanel, PanelParts>();
            PanelCollection panels = _sc.Panels;
            // Children are re-added in panel order on each layout.
            Children.Clear();
            for (int i = 0; i < panels.Count; i++)
            {
                C1SplitterPanel panel = panels[i];
                bool vertical = panel.LeftRightDocked;
                PanelParts pp;
                // The splitter's type and the line's orientation are fixed when PanelParts is
                // built, so a change of orientation needs new parts.
                if (!_parts.TryGetValue(panel, out pp) || pp.Vertical != vertical)
                {
                    pp = new PanelParts(panel, vertical);
                }
                parts[panel] = pp;

                XPanelHost host = pp.Host;
                host.Enabled = panel.Enabled;
                host.ApplyTheme(theme);
                Children.Add(host);
                Rectangle hostBounds = rest;
                if (i < panels.Count - 1)
                {
                    // the panel takes its edge, then its splitter or fixed line
                    Element divider;
                    if (panel.Resizable && panel.Visible)
                    {
                        pp.Splitter.ApplyTheme(theme);
                        divider = pp.Splitter;
                    }
                    else
                    {
                        pp.Line.ApplyTheme(theme);
                        divider = pp.Line;
                    }
                    int room = vertical ? rest.Width : rest.Height;
                    // A visible panel uses its size. A hidden collapsible panel keeps a collapsing
                    // area, and any other hidden panel gets 0.
                    int size = panel.Visible ? (vertical ? panel.WidthInt : panel.HeightInt) : (panel.IsCollapsible() ? _sc.CollapsingAreaWidth : 0);
                    size = Math.Min(size, room);
                    // The panel is clamped to the room first and the divider gets at most what
                    // remains. For example, room 100, panel 150 and divider 5 give 100 and 0.
                    int dividerSize = Math.Min(vertical ? divider.Width : divider.Height, room - size);

                    PanelDockStyle dock = GetDock(panel);
                    // The panel is cut before the divider, so the divider lies on the panel's
                    // inner side.
                    hostBounds = Cut(ref rest, dock, size);
                    Children.Add(divider);
                    divider.Arrange(g, Cut(ref rest, dock, dividerSize));
                }
                else
                {
                    // Only the last panel reaches here.
                    _fillBounds = rest;
                }
                host.Arrange(g, hostBounds);
                // HostBounds is set even for hidden panels; Bounds is set only for visible ones.
                panel.HostBounds = hostBounds;
                if (panel.Visible)
                {
                    panel.Bounds = host.PanelBounds;
                }
            }
            _parts = parts;
            Invalidate();
        }

        /// <summary>
        /// Takes size from the given edge of rest and shrinks rest by it. For example, rest
        /// (0,0,400,300) cut Right by 150 gives (250,0,150,300) and leaves rest at (0,0,250,300);
        /// Bottom falls to the default case.
        /// </summary>
        private static Rectangle Cut(ref Rectangle rest, PanelDockStyle dock, int size)
        {
            Rectangle r = rest;
            switch (dock)
            {
                case PanelDockStyle.Left:
                    r.Width = size;
                    rest.X += size;
                    rest.Width -= size;
                    break;
                case PanelDockStyle.Right:
                    r.X = rest.Right - size;
                    r.Width = size;
                    rest.Width -= size;
                    break;
                case PanelDockStyle.Top:
                    r.Height = size;
                    rest.Y += size;
                    rest.Height -= size;
                    break;
                default:
                    r.Y = rest.Bottom - size;
                    r.Height = size;
                    rest.Height -= size;
                    break;
            }
            return r;
        }

        // the elements that show one panel
        private class PanelParts
        {
            /// <summary>
            /// Compared on each layout to tell whether the parts must be rebuilt.
            /// </summary>
            internal readonly bool Vertical;
            internal readonly XPanelHost Host;
            internal readonly XSplitter Splitter;
            internal readonly XFixedLine Line;

            internal PanelParts(C1SplitterPanel panel, bool vertical)
            {
                Vertical = vertical;
                Host = new XPanelHost(panel);
                Splitter = vertical ? new XVSplitter(panel) : new XHSplitter(panel);
                Line = new XFixedLine(panel, vertical);
            }
        }
    }
}
