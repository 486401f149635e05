using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Lays out its children side by side, from left to right.
	/// </summary>
	public class RowPanel : Element
	{
		/// <summary>
		/// Initializes a new row panel.
		/// </summary>
		public RowPanel()
		{
		}

		/// <summary>
		/// Initializes a new row panel with a style.
		/// </summary>
		public RowPanel(Style style)
			: base(style)
		{
		}

		internal override Size MeasureContent(Graphics g)
		{
			Size size = Size.Empty;
			foreach (Element child in Children)
			{
				if (child.Visible)
				{
					Size cs = child.Measure(g);
					size = new Size(size.Width + cs.Width, Math.Max(size.Height, cs.Height));
				}
			}
			return size;
		}

		// fixed widths are kept, the others share what remains; fixed heights are centered
		internal override void ArrangeChildren(Graphics g, Rectangle content)
		{
			List<Element> visible = new List<Element>();
			int fixedWidth = 0;
			int flexible = 0;
			foreach (Element child in Children)
			{
				if (child.Visible)
				{
					visible.Add(child);
					if (child.IsFixedWidth)
					{
						fixedWidth += child.Width;
					}
					else
					{
						flexible++;
					}
				}
			}
			int rest = Math.Max(0, content.Width - fixedWidth);
			int x = content.X;
			if (flexible == 0 && Style != null && rest > 0)
			{
				switch (Style.HorizontalAlignment)
				{
					case Alignment.Center:
						x += rest / 2;
						break;
					case Alignment.Far:
						x += rest;
						break;
				}
			}
			foreach (Element child in visible)
			{
				int w = child.IsFixedWidth ? child.Width : rest / flexible;
				if (!child.IsFixedWidth)
				{
					rest -= w;
					flexible--;
				}
				int h = child.IsFixedHeight ? child.Height : content.Height;
				child.Arrange(g, new Rectangle(x, content.Y + (content.Height - h) / 2, w, h));
				x += w;
			}
		}
	}

	/// <summary>
	/// Docks its children to its edges, in order; Fill children take what remains.
	/// </summary>
	public class DockPanel : Element
	{
		private Rectangle _fillBounds;

		/// <summary>
		/// Adds a child docked to an edge, or filling the rest.
		/// </summary>
		public void AddChild(Element element, DockStyle dock)
		{
			element.Dock = dock;
			Children.Add(element);
		}

		// the room left after the docked children
		internal Rectangle FillBounds
		{
			get { return _fillBounds; }
		}

		internal override Size MeasureContent(Graphics g)
		{
			Size size = Size.Empty;
			List<Element> docked = new List<Element>();
			foreach (Element child in Children)
			{
				if (child.Visible)
				{
					if (IsEdge(child.Dock))
					{
						docked.Add(child);
					}
					else
					{
						Size cs = child.Measure(g);
						size = new Size(Math.Max(size.Width, cs.Width), Math.Max(size.Height, cs.Height));
					}
				}
			}
			for (int i = docked.Count - 1; i >= 0; i--)
			{
				Size cs = docked[i].Measure(g);
				if (docked[i].Dock == DockStyle.Left || docked[i].Dock == DockStyle.Right)
				{
					size = new Size(size.Width + cs.Width, Math.Max(size.Height, cs.Height));
				}
				else
				{
					size = new Size(Math.Max(size.Width, cs.Width), size.Height + cs.Height);
				}
			}
			return size;
		}

		internal override void ArrangeChildren(Graphics g, Rectangle content)
		{
			Rectangle rest = content;
			foreach (Element child in Children)
			{
				if (child.Visible && IsEdge(child.Dock))
				{
					Size cs = child.Measure(g);
					int w = Math.Min(cs.Width, rest.Width);
					int h = Math.Min(cs.Height, rest.Height);
					switch (child.Dock)
					{
						case DockStyle.Left:
							child.Arrange(g, new Rectangle(rest.X, rest.Y, w, rest.Height));
							rest = new Rectangle(rest.X + w, rest.Y, rest.Width - w, rest.Height);
							break;
						case DockStyle.Right:
							child.Arrange(g, new Rectangle(rest.Right - w, rest.Y, w, rest.Height));
							rest.Width -= w;
							break;
						case DockStyle.Top:
							child.Arrange(g, new Rectangle(rest.X, rest.Y, rest.Width, h));
							rest = new Rectangle(rest.X, rest.Y + h, rest.Width, rest.Height - h);
							break;
						default:
							child.Arrange(g, new Rectangle(rest.X, rest.Bottom - h, rest.Width, h));
							rest.Height -= h;
							break;
					}
				}
			}
			_fillBounds = rest;
			foreach (Element child in Children)
			{
				if (child.Visible && !IsEdge(child.Dock))
				{
					child.Arrange(g, rest);
				}
			}
		}

		private static bool IsEdge(DockStyle dock)
		{
			return dock != DockStyle.Fill && dock != DockStyle.None;
		}
	}

	/// <summary>
	/// A clickable element with hot and pressed states.
	/// </summary>
	public class ButtonElement : Element
	{
		private bool _isHot;
		private bool _isPressed;

		/// <summary>
		/// Initializes a new button element.
		/// </summary>
		public ButtonElement()
		{
			HitTestable = true;
		}

		/// <summary>Whether the pointer is over the button.</summary>
		public bool IsHot
		{
			get { return _isHot; }
			set
			{
				if (_isHot != value)
				{
					_isHot = value;
					Invalidate();
				}
			}
		}
		/// <summary>Whether the button is pressed.</summary>
		public bool IsPressed
		{
			get { return _isPressed; }
			set
			{
				if (_isPressed != value)
				{
					_isPressed = value;
					Invalidate();
				}
			}
		}

		internal override Style CurrentStyle
		{
			get { return Style == null ? null : Style.ForState(IsEnabled, _isHot, _isPressed); }
		}

		/// <summary>Called when the button is clicked.</summary>
		protected virtual void OnClick()
		{
		}

		/// <summary>The left button pressed over an enabled button presses it.</summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && IsEnabled)
			{
				IsPressed = true;
			}
		}
		/// <summary>Releasing the left button over the pressed button clicks it.</summary>
		public override void OnMouseUp(MouseEventArgs e)
		{
			if (_isPressed && e.Button == MouseButtons.Left)
			{
				IsPressed = false;
				XView view = View;
				if (view != null && view.IsMouseOver(this))
				{
					OnClick();
				}
			}
		}
	}
}
