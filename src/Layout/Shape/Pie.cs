using System.Drawing;

namespace Obmevel.PDF.Layout.Shape
{
	/// <summary>
	/// Represents a pie marker.
	/// </summary>
	public class Pie : Element
	{
		#region Private Properties
		private float _x;
		private float _y;
		private float _width;
		private float _height;
		private float _startAngle;
		private float _endAngle;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Pie()
			: this(0, 0, 0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Pie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			_x = x;
			_y = y;
			_width = width;
			_height = height;
			_startAngle = startAngle;
			_endAngle = endAngle;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the X-coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public float X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		/// <summary>
		/// Gets or sets the Y-coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public float Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the view.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the height of the view.
		/// </summary>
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
		/// Gets or sets the start-angle of the pie.
		/// </summary>
		public float StartAngle
		{
			get
			{
				return _startAngle;
			}
			set
			{
				_startAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the end-angle of the pie.
		/// </summary>
		public float EndAngle
		{
			get
			{
				return _endAngle;
			}
			set
			{
				_endAngle = value;
			}
		}

		/// <summary>
		/// Gets the location of the element in the site.
		/// </summary>
		public override Location Location
		{
			get
			{
				// Location is the bounding rectangle of the whole ellipse, not the slice. The
				// rotation values come from the base element.
				return new Location(_x, _y, _width, _height, _rotationAngle, _rotationBase);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			// Pie coordinates are relative to the site's content origin, so that origin in view
			// coordinates is added to X and Y before drawing.
			PointF siteOffset = _site.SiteToView(0, 0);
			float siteX = siteOffset.X;
			float siteY = siteOffset.Y;

			if (_fill)
			{
				if (_stroke)
				{
					graphics.Pen = _style.Pen;
				}
				else
				{
					// When the pie is filled but not stroked, a transparent pen is used so the
					// fill call leaves no visible outline.
					graphics.Pen = new Pen(Color.Transparent);
				}
				graphics.Brush = _style.Brush;
				graphics.FillPie(_x + siteX, _y + siteY, _width, _height, _startAngle, _endAngle);
			}
			// This is the stroke-only case. When both flags are set, the fill branch has already
			// used the style pen. With neither flag set, nothing is drawn.
			if ((!_fill) && (_stroke))
			{
				graphics.Pen = _style.Pen;
				graphics.DrawPie(_x + siteX, _y + siteY, _width, _height, _startAngle, _endAngle);
			}
		}
		#endregion
	}
}
