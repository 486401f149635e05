namespace C1.Win.ZalvoZa
{
    #region Using directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    #endregion

    /// <summary>
    /// The borderless, semi-transparent window that previews the place of a splitter being dragged.
    /// </summary>
    internal class SplitterWindow : Form
    {
        private Control _owner;

        internal SplitterWindow(Color color, double opacity)
        {
            // A borderless, taskbar-less window placed by code, so only its coloured area shows
            // where the splitter would land.
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = color;
            Opacity = opacity;
        }

        // the control whose form owns the window
        internal new Control Parent
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
                // Owning the window by the control's form keeps the preview above that form. A
                // null value clears the owner.
                Owner = (value != null) ? value.FindForm() : null;
            }
        }

        /// <summary>
        /// Showing the preview does not take focus from the form while the splitter is being
        /// dragged.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }
    }
}
