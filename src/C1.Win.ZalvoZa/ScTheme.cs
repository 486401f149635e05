using System.Collections.Generic;
using System.Drawing;
using C1.Framework;

namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// The parts of the split container that take a style from the theme.
    /// </summary>
    internal enum ScStyles
    {
        /// <summary>
        /// ScTheme's constructor creates one Style for every member here, so a new member gets a
        /// style automatically.
        /// </summary>
        CollapsingArea,
        CollapsingHandle,
        FixedLine,
        PanelHeader,
        PanelHeaderText,
        PanelTextCell,
        CloseButtonCell,
        CloseButton,
        PanelHost,
        OuterPanel,
        Splitter
    }

    /// <summary>
    /// Default colours, images and element styles of the split container.
    /// </summary>
    internal class ScTheme
    {
        /// <summary>The default colour of the collapsing area (Office 2010 blue).</summary>
        internal static readonly Color CollapsingArea_DefaultColor = Color.FromArgb(207, 221, 238);
        /// <summary>The default colour of the splitters (Office 2010 blue).</summary>
        internal static readonly Color Splitter_DefaultColor = Color.FromArgb(187, 206, 230);
        /// <summary>The default colour of a splitter being moved (Office 2010 blue).</summary>
        internal static readonly Color Splitter_DefaultMovingColor = Color.FromArgb(101, 147, 207);
        /// <summary>The default colour of the fixed lines (Office 2010 blue).</summary>
        internal static readonly Color FixedLine_DefaultColor = Color.FromArgb(141, 178, 227);

        /// <summary>The close button image (key colours).</summary>
        internal static readonly Image CloseButton = Load("CloseButton.png");
        /// <summary>The four small handle frames of Left/Right panels, side by side.</summary>
        internal static readonly Image VCollapseSmall = Load("VCollapseSmall.png");
        /// <summary>The four large handle frames of Left/Right panels, side by side.</summary>
        internal static readonly Image VCollapseLarge = Load("VCollapseLarge.png");
        /// <summary>The four small handle frames of Top/Bottom panels, stacked.</summary>
        internal static readonly Image HCollapseSmall = Load("HCollapseSmall.png");
        /// <summary>The four large handle frames of Top/Bottom panels, stacked.</summary>
        internal static readonly Image HCollapseLarge = Load("HCollapseLarge.png");

        /// <summary>
        /// There is one style per theme instance, keyed by part. The static images, by contrast,
        /// are shared by all themes.
        /// </summary>
        private readonly Dictionary<ScStyles, Style> _styles = new Dictionary<ScStyles, Style>();

        /// <summary>
        /// Initializes the theme's styles.
        /// </summary>
        internal ScTheme()
        {
            // A style is created for every part first, so the indexer and the two settings below
            // never meet a missing key.
            foreach (ScStyles s in System.Enum.GetValues(typeof(ScStyles)))
            {
                _styles[s] = new Style();
            }
            _styles[ScStyles.CollapsingArea].HorizontalAlignment = Alignment.Center;
            _styles[ScStyles.PanelHeaderText].Disabled.ForeColor = SystemColors.GrayText;
        }

        /// <summary>
        /// Gets the theme's style of a part (shared: clone it before changing it).
        /// </summary>
        internal Style this[ScStyles style]
        {
            get
            {
                // This returns the stored instance itself. Changing it changes the style for
                // everything that uses this theme.
                return _styles[style];
            }
        }

        private static Image Load(string name)
        {
            // The resource name is resolved in the ZalvoZa assembly. Each image is loaded once,
            // when ScTheme's static fields initialize.
            return ResourceLoader.GetImage(typeof(ZalvoZa).Assembly, name);
        }
    }
}
