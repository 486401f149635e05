/*
 * Draws one line of text in a cell's content box, ending it with an ellipsis when it is too wide.
 * It then tells the cell whether the text was cut. The font and colour come from the element's
 * current style and fall back to the view's.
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
    /// Draws a single line of text in its cell, with an ellipsis when it does not fit.
    /// </summary>
    internal class XTextElement : Element
    {
        /// <summary>
        /// Used only to report the cut text, and only when the cell implements IEllipsisAware.
        /// </summary>
        private Element _cell;
        private string _text = string.Empty;

        internal XTextElement(Element cell)
        {
            _cell = cell;
        }

        internal string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as empty, so measuring and drawing never get null.
                _text = value ?? string.Empty;
                Invalidate();
            }
        }

        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(g, r);
            XView view = View;
            if (view == null)
            {
                // Without a view there is no fallback font or colour, so nothing is drawn.
                return;
            }
            Style s = CurrentStyle ?? new Style();
            Font font = s.Font ?? view.Font;
            Color color = s.ForeColor.IsEmpty ? view.ForeColor : s.ForeColor;
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix;
            // Near and any other alignment keep TextRenderer's default left alignment.
            switch (s.HorizontalAlignment)
            {
                case Alignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case Alignment.Far:
                    flags |= TextFormatFlags.Right;
                    break;
            }
            Rectangle content = ContentBounds;
            // Measured without EndEllipsis at the content size. A result wider than the box means
            // the drawn text is cut.
            bool cut = TextRenderer.MeasureText(g, _text, font, content.Size, flags).Width > content.Width;
            TextRenderer.DrawText(g, _text, font, content, color, flags | TextFormatFlags.EndEllipsis);

            IEllipsisAware cell = _cell as IEllipsisAware;
            if (cell != null && cell.AutoEllipsis)
            {
                // The full text goes to the cell only when it was cut; otherwise the cell gets an
                // empty string.
                cell.SetEllipsisToolTip(cut ? _text : string.Empty);
            }
        }
    }
}
