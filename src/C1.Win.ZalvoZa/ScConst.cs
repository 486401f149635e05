namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// Limits and default texts of the split container.
    /// </summary>
    internal static class ScConst
    {
        /// <summary>The largest border width.</summary>
        internal const int MaxBorderWidth = 20;
        /// <summary>The largest splitter width.</summary>
        internal const int MaxSplitterWidth = 50;
        /// <summary>The largest header height (and header text offset).</summary>
        internal const int MaxHeaderHeight = 100;

        /// <summary>The default tooltip of the close button.</summary>
        internal const string CloseButton_DefaultToolTip = "Close";
        /// <summary>The default tooltip of a collapsed panel's handle; {0} is the panel's text.</summary>
        internal const string Collapsed_DefaultToolTip = "Expand {0}";
        /// <summary>The default tooltip of an expanded panel's handle; {0} is the panel's text.</summary>
        internal const string Expanded_DefaultToolTip = "Collapse {0}";
    }
}
