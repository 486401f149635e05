using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
	#region IC1ThemeControl

	/// <summary>
	/// Implemented by controls that a theme controller can apply a theme to.
	/// </summary>
	public interface IC1ThemeControl
	{
		/// <summary>
		/// Applies the given theme object (null: back to the control's default look).
		/// </summary>
		void ThemeChanged(object newTheme);
	}

	#endregion

	#region C1ThemeProxy

	/// <summary>
	/// Reads the values of a theme object by path, through its public string indexer, without referencing its assembly.
	/// </summary>
	public class C1ThemeProxy
	{
		private readonly object _theme;
		private readonly PropertyInfo _indexer;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeProxy"/> class for a theme object.
		/// </summary>
		public C1ThemeProxy(object theme)
		{
			_theme = theme;
			if (theme != null)
			{
				foreach (PropertyInfo property in theme.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
				{
					ParameterInfo[] parameters = property.GetIndexParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType == typeof(string)
						&& property.PropertyType == typeof(string) && property.CanRead)
					{
						_indexer = property;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Gets whether the theme has a value at the path.
		/// </summary>
		public bool HasValue(string path)
		{
			return GetString(path) != null;
		}

		/// <summary>
		/// Gets the colour at the path, or the default when absent or not a colour.
		/// </summary>
		public Color GetColor(string path, Color defaultValue)
		{
			object value = Parse(path, s => new ColorConverter().ConvertFromInvariantString(s));
			return value is Color ? (Color)value : defaultValue;
		}

		/// <summary>
		/// Gets the font at the path, or null when absent or not a font.
		/// </summary>
		public Font GetFont(string path)
		{
			return Parse(path, s => new FontConverter().ConvertFromInvariantString(s)) as Font;
		}

		/// <summary>
		/// Gets the integer at the path, or the default when absent or not an integer.
		/// </summary>
		public int GetInt(string path, int defaultValue)
		{
			int value;
			string s = GetString(path);
			return s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Gets the number at the path, or the default when absent or not a number.
		/// </summary>
		public double GetDouble(string path, double defaultValue)
		{
			double value;
			string s = GetString(path);
			return s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Gets the boolean at the path, or the default when absent or not a boolean.
		/// </summary>
		public bool GetBool(string path, bool defaultValue)
		{
			bool value;
			string s = GetString(path);
			return s != null && bool.TryParse(s.Trim(), out value) ? value : defaultValue;
		}

		/// <summary>
		/// Gets the enum value named at the path (case ignored), or the default when absent or not a name of T.
		/// </summary>
		public T GetEnum<T>(string path, T defaultValue) where T : struct
		{
			T value;
			string s = GetString(path);
			if (s == null)
			{
				return defaultValue;
			}
			s = s.Trim();
			// names only: numbers and names T does not define give the default
			return s.Length > 0 && !char.IsDigit(s[0]) && s[0] != '-' && s[0] != '+'
				&& Enum.TryParse(s, true, out value) && Enum.IsDefined(typeof(T), value) ? value : defaultValue;
		}

		#region implementation

		// Gets the raw string at the path, or null.
		private string GetString(string path)
		{
			if (_indexer == null || path == null)
			{
				return null;
			}
			try
			{
				return _indexer.GetValue(_theme, new object[] { path }) as string;
			}
			catch (TargetInvocationException)
			{
				return null;
			}
		}

		// Converts the string at the path; null when absent or it does not convert.
		private object Parse(string path, Func<string, object> convert)
		{
			string s = GetString(path);
			if (string.IsNullOrWhiteSpace(s))
			{
				return null;
			}
			try
			{
				return convert(s.Trim());
			}
			catch (Exception)
			{
				// the converters throw plain Exception, FormatException or ArgumentException for bad text
				return null;
			}
		}

		#endregion
	}

	#endregion

	#region brushes

	/// <summary>
	/// Creates brush descriptions from theme values.
	/// </summary>
	public static class ThemeBrushHelper
	{
		/// <summary>
		/// Gets a <see cref="ThemeSolidBrush"/> when the value at the path is a colour, else null.
		/// </summary>
		public static object CreateThemeBrush(C1ThemeProxy proxy, string path)
		{
			if (proxy == null || !proxy.HasValue(path))
			{
				return null;
			}
			Color color = proxy.GetColor(path, Color.Empty);
			return color.IsEmpty ? null : new ThemeSolidBrush(color);
		}
	}

	/// <summary>
	/// A solid brush read from a theme.
	/// </summary>
	public class ThemeSolidBrush
	{
		private readonly Color _color;

		/// <summary>
		/// Initializes a new instance of the <see cref="ThemeSolidBrush"/> class.
		/// </summary>
		internal ThemeSolidBrush(Color color)
		{
			_color = color;
		}

		/// <summary>
		/// Gets the colour of the brush.
		/// </summary>
		public Color Color
		{
			get { return _color; }
		}
	}

	#endregion
}
