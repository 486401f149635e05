// STAND-IN for the theme object (C1.Win.C1Themes.C1Theme) that a theme controller hands to
// IC1ThemeControl.ThemeChanged; the real theme assembly is not to be had here. It is only a
// table of values by path, e.g. theme[@"ZalvoZa\Splitter\SplitterWidth"] = "6".
using System;
using System.Collections.Generic;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Stand-in theme: string values by path.
	/// </summary>
	public class C1Theme
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.Ordinal);

		/// <summary>
		/// Gets or sets the value at the path (null when absent; setting null removes it).
		/// </summary>
		public string this[string path]
		{
			get
			{
				string value;
				return path != null && _values.TryGetValue(path, out value) ? value : null;
			}
			set
			{
				if (value == null)
				{
					_values.Remove(path);
				}
				else
				{
					_values[path] = value;
				}
			}
		}
	}
}
