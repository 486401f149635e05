using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// An element that shows a tooltip when the pointer rests on it.
	/// </summary>
	public interface IToolTipElement
	{
		/// <summary>The tooltip text; empty for none.</summary>
		string ToolTipText { get; }
	}

	/// <summary>
	/// An element that is told the full text of a child text element that was cut with an ellipsis.
	/// </summary>
	public interface IEllipsisAware
	{
		/// <summary>Whether the child text is cut with an ellipsis.</summary>
		bool AutoEllipsis { get; }
		/// <summary>Receives the full text when it was cut, else an empty string.</summary>
		void SetEllipsisToolTip(string toolTip);
	}

	/// <summary>
	/// Base of the visual elements shown by an <see cref="XView"/>.
	/// </summary>
	public class Element
	{
		#region fields

		private Element _parent;
		private ElementCollection _children;
		private Style _style;
		private int _width = -1;
		private int _height = -1;
		private Rectangle _bounds;
		private bool _visible = true;
		private bool _hitTestable;
		private bool _enabled = true;
		private bool _dirty = true;
		private Cursor _cursor;
		private DockStyle _dock = DockStyle.Fill;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new element.
		/// </summary>
		public Element()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new element with a style.
		/// </summary>
		public Element(Style style)
		{
			_style = style;
			_children = new ElementCollection(this);
		}

		#endregion

		#region properties

		/// <summary>The element that holds this one.</summary>
		public Element Parent
		{
			get { return _parent; }
		}
		/// <summary>The child elements.</summary>
		public ElementCollection Children
		{
			get { return _children; }
		}
		/// <summary>The appearance of the element.</summary>
		public Style Style
		{
			get { return _style; }
			set
			{
				_style = value;
				SetDirty();
			}
		}
		/// <summary>The width: fixed once set, else the laid out width.</summary>
		public int Width
		{
			get { return _width >= 0 ? _width : _bounds.Width; }
			set { SetSize(value, _height); }
		}
		/// <summary>The height: fixed once set, else the laid out height.</summary>
		public int Height
		{
			get { return _height >= 0 ? _height : _bounds.Height; }
			set { SetSize(_width, value); }
		}
		/// <summary>The size: fixed once set, else the laid out size.</summary>
		public Size Size
		{
			get { return new Size(Width, Height); }
			set { SetSize(value.Width, value.Height); }
		}
		/// <summary>Whether the element takes room, draws and gets the mouse.</summary>
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				SetDirty();
			}
		}
		/// <summary>Whether the element receives mouse events.</summary>
		public bool HitTestable
		{
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}
		/// <summary>Whether this element is enabled.</summary>
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				Invalidate();
			}
		}
		/// <summary>Whether this element and all its ancestors are enabled.</summary>
		public bool IsEnabled
		{
			get { return _enabled && (_parent == null || _parent.IsEnabled); }
		}
		/// <summary>The cursor shown over the element (null: the default one).</summary>
		public Cursor Cursor
		{
			get { return _cursor; }
			set { _cursor = value; }
		}

		// bounds in the client coordinates of the view
		internal Rectangle Bounds
		{
			get { return _bounds; }
		}
		internal bool IsDirty
		{
			get { return _dirty; }
		}
		internal DockStyle Dock
		{
			get { return _dock; }
			set { _dock = value; }
		}
		internal bool IsFixedWidth
		{
			get { return _width >= 0; }
		}
		internal bool IsFixedHeight
		{
			get { return _height >= 0; }
		}
		internal virtual XView View
		{
			get { return _parent != null ? _parent.View : null; }
		}
		// the style for the current state of the element
		internal virtual Style CurrentStyle
		{
			get { return _style == null ? null : _style.ForState(IsEnabled, false, false); }
		}
		// border and padding
		internal Thickness Frame
		{
			get
			{
				if (_style == null)
				{
					return new Thickness(0);
				}
				Thickness b = _style.Border;
				Thickness p = _style.Padding;
				return new Thickness(b.Left + p.Left, b.Top + p.Top, b.Right + p.Right, b.Bottom + p.Bottom);
			}
		}
		internal Rectangle ContentBounds
		{
			get { return Frame.Deflate(_bounds); }
		}

		#endregion

		#region methods

		/// <summary>
		/// Fixes the size of the element (a negative value leaves that side to the layout).
		/// </summary>
		public void SetSize(int width, int height)
		{
			_width = width;
			_height = height;
			SetDirty();
		}

		/// <summary>
		/// Marks the element to be laid out again before the next paint.
		/// </summary>
		public void SetDirty()
		{
			for (Element e = this; e != null; e = e._parent)
			{
				e._dirty = true;
			}
		}

		/// <summary>
		/// Lays out the element and its children at its current place and size.
		/// </summary>
		public void Layout(Graphics g)
		{
			Arrange(g, new Rectangle(_bounds.Location, Size));
		}

		/// <summary>
		/// Paints the element for its state: background brush or color, centered image, border.
		/// </summary>
		public virtual void RenderContent(Graphics g, Rectangle r)
		{
			Style s = CurrentStyle;
			if (s == null)
			{
				return;
			}
			if (s.BackBrush != null)
			{
				g.FillRectangle(s.BackBrush, r);
			}
			else if (!s.BackColor.IsEmpty)
			{
				using (Brush brush = new SolidBrush(s.BackColor))
				{
					g.FillRectangle(brush, r);
				}
			}
			Image img = s.BackImage;
			if (img != null)
			{
				g.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
			}
			Thickness t = s.Border;
			if ((s.BorderBrush != null || !s.BorderColor.IsEmpty) && t.Left + t.Top + t.Right + t.Bottom > 0)
			{
				using (Brush own = new SolidBrush(s.BorderColor))
				{
					Brush brush = s.BorderBrush ?? own;
					g.FillRectangle(brush, r.X, r.Y, r.Width, t.Top);
					g.FillRectangle(brush, r.X, r.Bottom - t.Bottom, r.Width, t.Bottom);
					g.FillRectangle(brush, r.X, r.Y, t.Left, r.Height);
					g.FillRectangle(brush, r.Right - t.Right, r.Y, t.Right, r.Height);
				}
			}
		}

		/// <summary>
		/// Paints the visible children.
		/// </summary>
		public virtual void RenderChildren(Graphics g, Rectangle r)
		{
			foreach (Element child in _children)
			{
				child.Render(g);
			}
		}

		/// <summary>Called when the element is clicked.</summary>
		public virtual void OnClick(EventArgs e)
		{
		}
		/// <summary>Called when the element is double-clicked.</summary>
		public virtual void OnDoubleClick(EventArgs e)
		{
		}
		/// <summary>Called when a mouse button is pressed over the element.</summary>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
		}
		/// <summary>Called when the mouse moves over the element, or while it holds the mouse.</summary>
		public virtual void OnMouseMove(MouseEventArgs e)
		{
		}
		/// <summary>Called when the mouse button pressed over the element is released.</summary>
		public virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		#endregion

		#region implementation

		// the size the element asks for: fixed sides, else its content and frame
		internal Size Measure(Graphics g)
		{
			Size content = (_width >= 0 && _height >= 0) ? Size.Empty : MeasureContent(g);
			Thickness f = Frame;
			return new Size(_width >= 0 ? _width : content.Width + f.Left + f.Right,
				_height >= 0 ? _height : content.Height + f.Top + f.Bottom);
		}
		internal virtual Size MeasureContent(Graphics g)
		{
			Size size = Size.Empty;
			foreach (Element child in _children)
			{
				if (child._visible)
				{
					Size cs = child.Measure(g);
					size = new Size(Math.Max(size.Width, cs.Width), Math.Max(size.Height, cs.Height));
				}
			}
			return size;
		}

		internal void Arrange(Graphics g, Rectangle bounds)
		{
			_bounds = bounds;
			ArrangeChildren(g, ContentBounds);
			_dirty = false;
		}
		// each child over the content, at its fixed size where it has one
		internal virtual void ArrangeChildren(Graphics g, Rectangle content)
		{
			foreach (Element child in _children)
			{
				child.Arrange(g, new Rectangle(content.X, content.Y,
					child._width >= 0 ? child._width : content.Width,
					child._height >= 0 ? child._height : content.Height));
			}
		}

		internal void Render(Graphics g)
		{
			if (_visible)
			{
				RenderContent(g, _bounds);
				RenderChildren(g, ContentBounds);
			}
		}

		// the deepest visible hit-testable element at the point
		internal Element HitTest(Point pt)
		{
			if (!_visible || !_bounds.Contains(pt))
			{
				return null;
			}
			for (int i = _children.Count - 1; i >= 0; i--)
			{
				Element hit = _children[i].HitTest(pt);
				if (hit != null)
				{
					return hit;
				}
			}
			return _hitTestable ? this : null;
		}

		// repaints the element
		internal void Invalidate()
		{
			XView view = View;
			if (view != null)
			{
				view.InvalidateElement(this);
			}
		}

		internal void SetParent(Element parent)
		{
			_parent = parent;
		}

		#endregion
	}

	/// <summary>
	/// The children of an element.
	/// </summary>
	public class ElementCollection : IEnumerable<Element>
	{
		private Element _owner;
		private List<Element> _list = new List<Element>();

		internal ElementCollection(Element owner)
		{
			_owner = owner;
		}

		/// <summary>The number of children.</summary>
		public int Count
		{
			get { return _list.Count; }
		}
		/// <summary>The child at an index.</summary>
		public Element this[int index]
		{
			get { return _list[index]; }
		}

		/// <summary>
		/// Adds a child, taking it from its former parent.
		/// </summary>
		public void Add(Element element)
		{
			if (element.Parent != null)
			{
				element.Parent.Children.Remove(element);
			}
			_list.Add(element);
			element.SetParent(_owner);
			_owner.SetDirty();
		}
		/// <summary>
		/// Removes a child.
		/// </summary>
		public void Remove(Element element)
		{
			if (_list.Remove(element))
			{
				element.SetParent(null);
				_owner.SetDirty();
			}
		}
		/// <summary>
		/// Removes all children.
		/// </summary>
		public void Clear()
		{
			foreach (Element element in _list)
			{
				element.SetParent(null);
			}
			_list.Clear();
			_owner.SetDirty();
		}

		/// <summary>Enumerates the children.</summary>
		public IEnumerator<Element> GetEnumerator()
		{
			return _list.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
