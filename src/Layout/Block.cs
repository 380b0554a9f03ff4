using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents a rectangular block with spacings, borders, paddings and a background.
	/// </summary>
	public abstract class Block : Element
	{
		#region Protected Fields
		protected float _left;
		protected float _top;
		protected float _width;
		protected float _height;
		protected bool _widthIsFixed;
		protected bool _heightIsFixed;
		protected float _widthPercentage;
		protected Spacings _spacings;
		protected Borders _borders;
		protected Paddings _paddings;
		protected Color _backColor;
		protected Block _parent;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Block()
		{
			_left = 0;
			_top = 0;
			_width = 0;
			_height = 0;
			_widthIsFixed = false;
			_heightIsFixed = false;
			_widthPercentage = 100;
			_spacings = new Spacings();
			_borders = new Borders();
			_paddings = new Paddings();
			_backColor = Color.Transparent;
			_parent = null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the left of the block in its parent, its site or the page.
		/// </summary>
		public float Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}

		/// <summary>
		/// Gets or sets the top of the block in its parent, its site or the page.
		/// </summary>
		public float Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}

		public float Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		/// <summary>
		/// Gets or sets a value if the width is kept when the parent measures.
		/// </summary>
		public bool WidthIsFixed
		{
			get
			{
				return _widthIsFixed;
			}
			set
			{
				_widthIsFixed = value;
			}
		}

		/// <summary>
		/// Gets or sets a value if the height is kept when the block measures.
		/// </summary>
		public bool HeightIsFixed
		{
			get
			{
				return _heightIsFixed;
			}
			set
			{
				_heightIsFixed = value;
			}
		}

		/// <summary>
		/// Gets or sets the share of the parent's content width the block takes, in percent.
		/// </summary>
		public float WidthPercentage
		{
			get
			{
				return _widthPercentage;
			}
			set
			{
				_widthPercentage = value;
			}
		}

		public Spacings Spacings
		{
			get
			{
				return _spacings;
			}
		}

		public Borders Borders
		{
			get
			{
				return _borders;
			}
		}

		public Paddings Paddings
		{
			get
			{
				return _paddings;
			}
		}

		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the block the block is placed in.
		/// </summary>
		public Block Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}

		/// <summary>
		/// Gets the location of the block in the site.
		/// </summary>
		public override Location Location
		{
			get
			{
				return new Location(_left, _top, _width, _height, _rotationAngle, _rotationBase);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Convert (x,y) in the block to the point on the page.
		/// </summary>
		public PointF ClientToView(float x, float y)
		{
			if (_parent != null)
			{
				return _parent.ClientToView(_left + x, _top + y);
			}
			if (_site != null)
			{
				return _site.SiteToView(_left + x, _top + y);
			}
			return new PointF(_left + x, _top + y);
		}

		/// <summary>
		/// Convert position in the block to the point on the page.
		/// </summary>
		public PointF ClientToView(PointF position)
		{
			return ClientToView(position.X, position.Y);
		}

		/// <summary>
		/// Convert (x,y) on the page to the point in the block.
		/// </summary>
		public PointF ViewToClient(float x, float y)
		{
			PointF p;
			if (_parent != null)
			{
				p = _parent.ViewToClient(x, y);
			}
			else if (_site != null)
			{
				p = _site.ViewToSite(x, y);
			}
			else
			{
				p = new PointF(x, y);
			}
			return new PointF(p.X - _left, p.Y - _top);
		}

		/// <summary>
		/// Convert position on the page to the point in the block.
		/// </summary>
		public PointF ViewToClient(PointF position)
		{
			return ViewToClient(position.X, position.Y);
		}

		/// <summary>
		/// Drops calculated layout data.
		/// </summary>
		public override void DropLayout()
		{
			if (!_heightIsFixed)
			{
				_height = 0;
			}
		}

		/// <summary>
		/// Fills a box with a colour; a transparent colour draws nothing.
		/// </summary>
		public static void DrawBackground(Graphics graphics, float x, float y, float width, float height, Color color)
		{
			if (color.A == 0)
			{
				return;
			}
			graphics.Pen = new Pen(Color.Transparent);
			graphics.Brush = new SolidBrush(color);
			graphics.FillRectangle(x, y, width, height);
		}

		/// <summary>
		/// Draws the sides of a box that have a width, each along its edge.
		/// </summary>
		public static void DrawBorders(Graphics graphics, float x, float y, float width, float height, Borders borders)
		{
			if (borders.Top.Width > 0)
			{
				graphics.Pen = new Pen(borders.Top.Color, borders.Top.Width);
				graphics.DrawLine(x, y, x + width, y);
			}
			if (borders.Right.Width > 0)
			{
				graphics.Pen = new Pen(borders.Right.Color, borders.Right.Width);
				graphics.DrawLine(x + width, y, x + width, y + height);
			}
			if (borders.Bottom.Width > 0)
			{
				graphics.Pen = new Pen(borders.Bottom.Color, borders.Bottom.Width);
				graphics.DrawLine(x, y + height, x + width, y + height);
			}
			if (borders.Left.Width > 0)
			{
				graphics.Pen = new Pen(borders.Left.Color, borders.Left.Width);
				graphics.DrawLine(x, y, x, y + height);
			}
		}
		#endregion
	}
}
