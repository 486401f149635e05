namespace C1.Win.ZalvoZa.Localization
{
    #region Using directives

    using System;
    using System.ComponentModel;
    #endregion

    /// <summary>
    /// A description for the property grid; no translations ship, so it is the text as written.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1DescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Initializes a new instance with a resource key (unused: no translations ship) and the text.
        /// </summary>
        public C1DescriptionAttribute(string key, string text)
            : base(text)
        {
        }
    }

    /// <summary>
    /// A category for the property grid, as written.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1CategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance with the category name.
        /// </summary>
        public C1CategoryAttribute(string category)
            : base(category)
        {
        }
    }
}
