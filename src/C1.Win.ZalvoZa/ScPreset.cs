using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// Applies and recognises the colours of the visual styles.
    /// </summary>
    internal static class ScPreset
    {
        // colours of each style: collapsing area, splitter, moving splitter, fixed line
        private static readonly Dictionary<VisualStyle, Color[]> _colors = new Dictionary<VisualStyle, Color[]>
        {
            {
                VisualStyle.System, new Color[]
                {
                    SystemColors.Control, SystemColors.Control, SystemColors.ControlDark, SystemColors.ControlDark
                }
            },
            {
                VisualStyle.Office2010Blue, new Color[]
                {
                    ScTheme.CollapsingArea_DefaultColor, ScTheme.Splitter_DefaultColor,
                    ScTheme.Splitter_DefaultMovingColor, ScTheme.FixedLine_DefaultColor
                }
            }
        };

        /// <summary>
        /// Sets the colours of a visual style on the container (nothing for Custom).
        /// </summary>
        internal static void ApplyVisualStyle(ZalvoZa sc, VisualStyle style)
        {
            Color[] c;
            // Custom has no entry in the table, so applying it leaves all four colours as they
            // are.
            if (_colors.TryGetValue(style, out c))
            {
                sc.CollapsingAreaColor = c[0];
                sc.SplitterColor = c[1];
                sc.SplitterMovingColor = c[2];
                sc.FixedLineColor = c[3];
            }
        }

        /// <summary>
        /// Gets the visual style whose colours all equal the container's, else Custom.
        /// </summary>
        internal static VisualStyle IdentifyCurrentStyle(ZalvoZa sc)
        {
            // Each array is indexed as in the table: 0 collapsing area, 1 splitter, 2 moving
            // splitter, 3 fixed line. A single differing colour, such as a user-set SplitterColor,
            // makes the result Custom.
            foreach (KeyValuePair<VisualStyle, Color[]> entry in _colors)
            {
                Color[] c = entry.Value;
                if (sc.CollapsingAreaColor == c[0] && sc.SplitterColor == c[1]
                    && sc.SplitterMovingColor == c[2] && sc.FixedLineColor == c[3])
                {
                    return entry.Key;
                }
            }
            return VisualStyle.Custom;
        }
    }
}
