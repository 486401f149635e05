/*
 * Checks how a ZalvoZa container takes values from a C1Theme built from "Section\Property=value"
 * strings and handed straight to ThemeChanged. Each test shows a two-panel harness carrying a
 * custom theme, applies another theme or null, then checks properties and a snapshot pixel of the
 * splitter. AssertDefaults compares every themed property by reflection against a new container.
 * The tests cover a custom theme, a theme that names a visual style, and a null theme.
 */
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using Xunit;

namespace C1.Win.ZalvoZa.Tests
{
    // The tests play the theme controller: they hand a C1Theme to IC1ThemeControl.ThemeChanged.
    public class ThemeTests
    {
        /// <summary>
        /// The custom theme's SplitterColor #C00000, used for the splitter pixel check.
        /// </summary>
        private static readonly Color Red = Color.FromArgb(192, 0, 0);

        // every property a theme sets (BackColor and ForeColor only when the theme has them)
        private static readonly string[] Themed =
        {
            "Font", "SplitterColor", "SplitterMovingColor", "SplitterMovingOpacity",
            "SplitterWidth", "UseSizingCursor", "CollapsingAreaColor", "CollapsingCueColor", "EnlargeCollapsingHandle",
            "HeaderHeight", "BoldHeaderFont", "HeaderTextOffset", "HeaderBackColor", "HeaderForeColor",
            "LineBelowHeader", "HeaderLineWidth", "ToolTipGradient", "ToolTipBackColor", "ToolTipForeColor",
            "ToolTipFont", "ToolTipBorder", "ToolTipBorderColor", "ToolTipShadow", "ToolTipRoundedCorners",
            "ToolTipUseFading", "FixedLineColor", "FixedLineWidth", "BorderColor", "VisualStyle",
        };

        [Fact]
        public void CustomThemeSetsItsValuesAndGivesTheMissingOnesTheirDefaults()
        {
            using (Harness h = ShowWithCustomTheme())
            {
                ZalvoZa sc = h.Container;
                // #FFE0E0 read as ARGB components 255, 224, 224.
                Assert.Equal(Color.FromArgb(255, 224, 224), sc.BackColor);
                Assert.Equal(11f, sc.Font.Size);
                Assert.Equal(Red, sc.SplitterColor);
                Assert.Equal(8, sc.SplitterWidth);
                Assert.Equal(0.25, sc.SplitterMovingOpacity);
                Assert.Equal(Color.Navy, sc.CollapsingCueColor);
                Assert.False(sc.BoldHeaderFont);
                Assert.Equal(Color.FromArgb(255, 255, 192), sc.ToolTipBackColor);
                Assert.Equal(3, sc.FixedLineWidth);
                // the splitter after the left panel is painted 8 wide in the theme's colour
                Assert.Equal(108, sc.Panels[1].Left);
                // Panels[1] starting at 108 puts the 8-wide splitter at 100 to 108, so pixel 106
                // falls inside it.
                Assert.Equal(Red.ToArgb(), h.Snapshot().GetPixel(106, 10).ToArgb());

                // a theme that holds only the header height: everything else back to its default
                Apply(h, Theme(@"PanelHeader\HeaderHeight=30"));
                // Only HeaderHeight is set here, yet ToolTipRoundedCorners is asserted true on its
                // own and left out of the default comparison.
                Assert.Equal(30, sc.HeaderHeight);
                Assert.True(sc.ToolTipRoundedCorners);
                AssertDefaults(sc, "HeaderHeight", "ToolTipRoundedCorners");
            }
        }

        [Fact]
        public void ThemeNamingAStyleResetsTheCustomValuesAndAppliesTheStyle()
        {
            using (Harness h = ShowWithCustomTheme())
            {
                // the theme's other values give way to the style
                Apply(h, Theme(@"VisualStyle=System", @"Splitter\SplitterWidth=8", @"Common\Font=Arial, 11pt"));

                // Because the theme names a style, its SplitterWidth of 8 and its Arial font are
                // checked as fresh defaults, while the style-driven colours are excluded.
                Assert.Equal(VisualStyle.System, h.Container.VisualStyle);
                Assert.Equal(SystemColors.Control, h.Container.SplitterColor);
                AssertDefaults(h.Container, "VisualStyle", "SplitterColor", "SplitterMovingColor", "CollapsingAreaColor", "FixedLineColor",
                    "CollapsingCueColor", "HeaderBackColor");
                // Pixel 102 is read from the splitter right after the left panel, painted in the
                // System style's control colour.
                Assert.Equal(SystemColors.Control.ToArgb(), h.Snapshot().GetPixel(102, 10).ToArgb());
            }
        }

        [Fact]
        public void NullThemeBringsBackTheOffice2010BlueDefaults()
        {
            using (Harness h = ShowWithCustomTheme())
            {
                // Null replaces the custom theme entirely.
                Apply(h, null);

                Assert.Equal(VisualStyle.Office2010Blue, h.Container.VisualStyle);
                AssertDefaults(h.Container, "CollapsingCueColor", "HeaderBackColor");
                // The splitter pixel matches whatever SplitterColor the Office2010Blue defaults
                // give.
                Assert.Equal(h.Container.SplitterColor.ToArgb(), h.Snapshot().GetPixel(102, 10).ToArgb());
            }
        }

        /// <summary>
        /// Adds a named left panel and a fill panel, shows them, then applies the custom theme; the
        /// caller disposes the returned harness.
        /// </summary>
        private static Harness ShowWithCustomTheme()
        {
            Harness h = new Harness();
            h.Add("Left");
            h.Add();
            h.Show();
            Apply(h, CustomTheme());
            return h;
        }

        private static C1Theme CustomTheme()
        {
            return Theme(@"Common\BackColor=#FFE0E0", @"Common\Font=Arial, 11pt", @"Splitter\SplitterColor=#C00000",
                @"Splitter\SplitterWidth=8", @"Splitter\SplitterMovingOpacity=0.25",
                @"CollapsingArea\CollapsingCueColor=Navy", @"PanelHeader\BoldHeaderFont=False",
                @"Common\ForeColor=White", @"PanelHeader\HeaderBackColor=#204060",
                @"Tooltip\Background=#FFFFC0", @"Miscellaneous\FixedLineWidth=3");
        }

        private static C1Theme Theme(params string[] values)
        {
            C1Theme theme = new C1Theme();
            foreach (string v in values)
            {
                // The split is at the first '=', so a value may itself hold '='; an entry with
                // none gives -1, and Substring throws.
                int i = v.IndexOf('=');
                // Every key is placed under the "ZalvoZa\" prefix, in front of the given section
                // and property.
                theme[@"ZalvoZa\" + v.Substring(0, i)] = v.Substring(i + 1);
            }
            return theme;
        }

        private static void Apply(Harness h, C1Theme theme)
        {
            ((IC1ThemeControl)h.Container).ThemeChanged(theme);
            // Each theme change is followed by a pump before the caller's asserts and snapshots
            // run.
            Harness.Pump();
        }

        // each themed property (but the given ones) as on a new container
        private static void AssertDefaults(ZalvoZa sc, params string[] except)
        {
            // Mismatches are collected so a single failure reports every wrong property at once.
            string wrong = "";
            using (ZalvoZa fresh = new ZalvoZa())
            {
                foreach (string name in Themed)
                {
                    object expected = typeof(ZalvoZa).GetProperty(name).GetValue(fresh);
                    object actual = typeof(ZalvoZa).GetProperty(name).GetValue(sc);
                    // The static object.Equals compares boxed values and copes with null on either
                    // side.
                    if (System.Array.IndexOf(except, name) < 0 && !Equals(expected, actual))
                    {
                        wrong += name + " " + actual + " (default " + expected + "); ";
                    }
                }
            }
            Assert.True(wrong.Length == 0, wrong);
        }
    }
}
