using System;
using System.IO;
using System.Drawing;
using Obmevel.PDF.Layout.Text;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Layout.Shape
{
	/// <summary>
	/// Represents a container to organize elements.
	/// </summary>
	public class Shape : Block, ISite
	{
		#region Private Fields
		/// <summary>
		/// Every Add method sets Site to this shape. The child's coordinates are then relative to
		/// the content origin returned by SiteToView.
		/// </summary>
		private ElementCollection _content;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Shape()
		{
			_content = new ElementCollection();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the subelements of the site.
		/// </summary>
		public ElementCollection Content
		{
			get
			{
				return _content;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds a label in the element.
		/// </summary>
		public Label AddLabel()
		{
			Label l = new Label();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a line in the element.
		/// </summary>
		public Line AddLine()
		{
			Line l = new Line();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a polyline in the element.
		/// </summary>
		public Polyline AddPolyline()
		{
			Polyline l = new Polyline();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a rectangle in the element.
		/// </summary>
		public Rectangle AddRectangle()
		{
			Rectangle l = new Rectangle();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds an arc in the element.
		/// </summary>
		public Arc AddArc()
		{
			Arc l = new Arc();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a pie in the element.
		/// </summary>
		public Pie AddPie()
		{
			Pie l = new Pie();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a chord in the element.
		/// </summary>
		public Chord AddChord()
		{
			Chord l = new Chord();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds an ellipse in the element.
		/// </summary>
		public Ellipse AddEllipse()
		{
			Ellipse l = new Ellipse();
			l.Site = this;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a path in the element.
		/// </summary>
		public Path AddPath()
		{
			Path p = new Path();
			p.Site = this;
			_content.Add(p);
			return p;
		}

		/// <summary>
		/// Adds a text block in the element.
		/// </summary>
		public Text.Text AddText()
		{
			Text.Text t = new Text.Text();
			t.Site = this;
			// Block-derived children start at 100 percent width. Measure turns WidthPercentage
			// into Width unless the width is fixed.
			t.WidthPercentage = 100;
			_content.Add(t);
			return t;
		}

		/// <summary>
		/// Adds an image in the element.
		/// </summary>
		public Image AddImage()
		{
			Image i = new Image();
			i.Site = this;
			i.WidthPercentage = 100;
			_content.Add(i);
			return i;
		}

		/// <summary>
		/// Adds a group in the element.
		/// </summary>
		public Group AddGroup()
		{
			Group g = new Group();
			g.Site = this;
			g.WidthPercentage = 100;
			_content.Add(g);
			return g;
		}

		/// <summary>
		/// Adds a table in the element.
		/// </summary>
		public Table.Table AddTable()
		{
			Table.Table t = new Obmevel.PDF.Layout.Table.Table();
			t.Site = this;
			t.WidthPercentage = 100;
			_content.Add(t);
			return t;
		}

		/// <summary>
		/// Adds a grid in the element.
		/// </summary>
		public Grid.Grid AddGrid()
		{
			Obmevel.PDF.Layout.Grid.Grid g = new Obmevel.PDF.Layout.Grid.Grid();
			g.Site = this;
			g.WidthPercentage = 100;
			_content.Add(g);
			return g;
		}

		/// <summary>
		/// Adds a list in the element.
		/// </summary>
		public List.List AddList()
		{
			List.List l = new Obmevel.PDF.Layout.List.List();
			l.Site = this;
			l.WidthPercentage = 100;
			_content.Add(l);
			return l;
		}

		/// <summary>
		/// Adds a horizontal rule in the element.
		/// </summary>
		public HR AddHR()
		{
			HR h = new HR();
			h.Site = this;
			h.WidthPercentage = 100;
			_content.Add(h);
			return h;
		}

		/// <summary>
		/// Adds an shape in the element.
		/// </summary>
		public Shape AddShape()
		{
			Shape b = new Shape();
			b.Site = this;
			b.WidthPercentage = 100;
			_content.Add(b);
			return b;
		}

		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			// The graphics state is captured here and put back at the end, so pen or brush changes
			// made by children do not carry over to whatever is drawn next.
			Obmevel.PDF.Utils.GraphicsState state = graphics.State;

			// ClientToView(0, 0) is the shape's outer corner. Children are offset further by
			// SiteToView, which also adds the padding and half the border width.
			PointF siteOffset = ClientToView(0, 0);
			float siteX = siteOffset.X;
			float siteY = siteOffset.Y;

			// Clipping to the shape's own box keeps children from painting outside it. This must
			// stay paired with RestoreClip below.
			graphics.SaveClip(siteX, siteY, _width, _height);

			// The background is drawn first, then the children, and the borders last, so the
			// borders paint over the content.
			Block.DrawBackground(graphics, siteX, siteY, _width, _height, _backColor);
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				Element element = _content[i];
				// A rotated child is drawn inside its own SaveState/RestoreState pair, so the
				// rotation affects only that child. An unlisted RotationBase still saves and
				// restores the state but rotates nothing.
				if (element.RotationAngle != 0)
				{
					Location location = element.Location;

					PointF siteLocation = SiteToView(location.Left, location.Top);
					float x = siteLocation.X;
					float y = siteLocation.Y;

					graphics.SaveState();
					switch (element.RotationBase)
					{
						case RotationBase.LeftBottom:
							// The pivot is the corner at (left, top + height) of the child's
							// location.
							graphics.RotateAxes(x, y + location.Height, location.RotationAngle);
							break;
						case RotationBase.LeftTop:
							graphics.RotateAxes(x, y, location.RotationAngle);
							break;
						case RotationBase.Center:
							// The pivot is the center of the child's box. For example, a width of
							// 40 and a height of 30 put the pivot at (x + 20, y + 15).
							graphics.RotateAxes(x + location.Width / 2, y + location.Height / 2, location.RotationAngle);
							break;
						case RotationBase.RightTop:
							graphics.RotateAxes(x + location.Width, y, location.RotationAngle);
							break;
						case RotationBase.RightBottom:
							graphics.RotateAxes(x + location.Width, y + location.Height, location.RotationAngle);
							break;
					}
					element.Draw(graphics);
					graphics.RestoreState();
				}
				else
				{
					element.Draw(graphics);
				}
			}
			Block.DrawBorders(graphics, siteX, siteY, _width, _height, _borders);

			graphics.RestoreClip();

			graphics.State = state;
		}

		/// <summary>
		/// Measures the height of the element.
		/// </summary>
		public override void Measure(Graphics graphics)
		{
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				Element element = _content[i];
				if (element is Block)
				{
					Block block = (Block)element;
					if (!block.WidthIsFixed)
					{
						// For example, a width of 200, paddings of 10 and 10 and spacings of 5 and
						// 5 leave 170. At 50 percent the block gets a width of 85.
						float widthTotal = _width - _paddings.Left - _paddings.Right - block.Spacings.Left - block.Spacings.Right;
						block.Width = widthTotal * block.WidthPercentage / 100;
					}
				}
				// Every child is measured after its width is set. Children that are not blocks are
				// measured with their own size unchanged.
				element.Measure(graphics);
			}
		}

		/// <summary>
		/// Drops calculated layout date.
		/// </summary>
		public override void DropLayout()
		{
			// Children drop their layout before the base class resets this shape's own values.
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				Element element = _content[i];
				element.DropLayout();
			}
			base.DropLayout();
		}
		#endregion

		#region ISite Members
		/// <summary>
		/// Convert (x,y) in the client coordinate system to the point in the site coordinate system.
		/// </summary>
		public PointF SiteToView(float x, float y)
		{
			PointF p = ClientToView(x, y);

			// The content origin is the outer origin plus the padding and half the border width.
			// For example, a padding of 4 and a border width of 2 shift it by 5.
			p.X = p.X + (_paddings.Left + (_borders.Left.Width / 2));
			p.Y = p.Y + (_paddings.Top + (_borders.Top.Width / 2));

			return p;
		}

		/// <summary>
		/// Convert position in the client coordinate system to the point in the site coordinate system.
		/// </summary>
		public PointF SiteToView(PointF position)
		{
			position = ClientToView(position);

			position.X = position.X + (_paddings.Left + (_borders.Left.Width / 2));
			position.Y = position.Y + (_paddings.Top + (_borders.Top.Width / 2));

			return position;
		}

		/// <summary>
		/// Convert (x,y) in the view coordinate system to the point in the client coordinate system.
		/// </summary>
		public PointF ViewToSite(float x, float y)
		{
			PointF p = ViewToClient(x, y);

			// This is the inverse of SiteToView: it subtracts the same padding and half-border
			// offset.
			p.X = p.X - (_paddings.Left + (_borders.Left.Width / 2));
			p.Y = p.Y - (_paddings.Top + (_borders.Top.Width / 2));

			return p;
		}

		/// <summary>
		/// Convert position in the view coordinate system to the point in the client coordinate system.
		/// </summary>
		public PointF ViewToSite(PointF position)
		{
			position = ViewToClient(position);

			position.X = position.X - (_paddings.Left + (_borders.Left.Width / 2));
			position.Y = position.Y - (_paddings.Top + (_borders.Top.Width / 2));

			return position;
		}
		#endregion
	}
}
