using System;
using System.Drawing;

namespace C1.Framework
{
	/// <summary>
	/// Horizontal alignment of the content of an element.
	/// </summary>
	public enum Alignment
	{
		/// <summary>Left.</summary>
		Near,
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Right.</summary>
		Far
	}

	/// <summary>
	/// Widths of the four sides of a padding or a border.
	/// </summary>
	public struct Thickness
	{
		/// <summary>Left side.</summary>
		public int Left;
		/// <summary>Top side.</summary>
		public int Top;
		/// <summary>Right side.</summary>
		public int Right;
		/// <summary>Bottom side.</summary>
		public int Bottom;

		/// <summary>
		/// Initializes a thickness with the same width on all sides.
		/// </summary>
		public Thickness(int all)
			: this(all, all, all, all)
		{
		}

		/// <summary>
		/// Initializes a thickness with the given side widths.
		/// </summary>
		public Thickness(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		// the rectangle inside this thickness
		internal Rectangle Deflate(Rectangle r)
		{
			return new Rectangle(r.X + Left, r.Y + Top, Math.Max(0, r.Width - Left - Right), Math.Max(0, r.Height - Top - Bottom));
		}
	}

	/// <summary>
	/// Appearance of an element; the Disabled, Hot and Pressed styles override it in those states.
	/// </summary>
	public class Style
	{
		#region fields

		private Color _backColor = Color.Empty;
		private Brush _backBrush;
		private Image _backImage;
		private Color _foreColor = Color.Empty;
		private Font _font;
		private Alignment? _horizontalAlignment;
		private Thickness? _padding;
		private Thickness? _border;
		private Color _borderColor = Color.Empty;
		private Brush _borderBrush;
		private Style _disabled;
		private Style _hot;
		private Style _pressed;

		#endregion

		#region properties

		/// <summary>Background color (Empty: none).</summary>
		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}
		/// <summary>Background brush; wins over BackColor.</summary>
		public Brush BackBrush
		{
			get { return _backBrush; }
			set { _backBrush = value; }
		}
		/// <summary>Image drawn centered over the background.</summary>
		public Image BackImage
		{
			get { return _backImage; }
			set { _backImage = value; }
		}
		/// <summary>Text color.</summary>
		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}
		/// <summary>Text font (null: the font of the view).</summary>
		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}
		/// <summary>Horizontal alignment of the content.</summary>
		public Alignment HorizontalAlignment
		{
			get { return _horizontalAlignment ?? Alignment.Near; }
			set { _horizontalAlignment = value; }
		}
		/// <summary>Space between the border and the content.</summary>
		public Thickness Padding
		{
			get { return _padding ?? new Thickness(0); }
			set { _padding = value; }
		}
		/// <summary>Border widths.</summary>
		public Thickness Border
		{
			get { return _border ?? new Thickness(0); }
			set { _border = value; }
		}
		/// <summary>Border color.</summary>
		public Color BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; }
		}
		/// <summary>Border brush; wins over BorderColor.</summary>
		public Brush BorderBrush
		{
			get { return _borderBrush; }
			set { _borderBrush = value; }
		}
		/// <summary>Overrides used when the element is disabled.</summary>
		public Style Disabled
		{
			get { return _disabled ?? (_disabled = new Style()); }
		}
		/// <summary>Overrides used when the pointer is over the element.</summary>
		public Style Hot
		{
			get { return _hot ?? (_hot = new Style()); }
		}
		/// <summary>Overrides used when the element is pressed.</summary>
		public Style Pressed
		{
			get { return _pressed ?? (_pressed = new Style()); }
		}

		#endregion

		#region methods

		/// <summary>
		/// Creates a deep copy of this style.
		/// </summary>
		public Style Clone()
		{
			Style s = (Style)MemberwiseClone();
			s._disabled = _disabled == null ? null : _disabled.Clone();
			s._hot = _hot == null ? null : _hot.Clone();
			s._pressed = _pressed == null ? null : _pressed.Clone();
			return s;
		}

		// this style with what is set in the given state style put over it
		internal Style Merge(Style over)
		{
			if (over == null)
			{
				return this;
			}
			Style s = (Style)MemberwiseClone();
			if (!over._backColor.IsEmpty) s._backColor = over._backColor;
			if (over._backBrush != null) s._backBrush = over._backBrush;
			if (over._backImage != null) s._backImage = over._backImage;
			if (!over._foreColor.IsEmpty) s._foreColor = over._foreColor;
			if (over._font != null) s._font = over._font;
			if (over._horizontalAlignment != null) s._horizontalAlignment = over._horizontalAlignment;
			if (over._padding != null) s._padding = over._padding;
			if (over._border != null) s._border = over._border;
			if (!over._borderColor.IsEmpty) s._borderColor = over._borderColor;
			if (over._borderBrush != null) s._borderBrush = over._borderBrush;
			return s;
		}

		// the style in effect for an element state
		internal Style ForState(bool enabled, bool hot, bool pressed)
		{
			if (!enabled)
			{
				return Merge(_disabled);
			}
			Style s = hot ? Merge(_hot) : this;
			return pressed ? s.Merge(_pressed) : s;
		}

		#endregion
	}
}
