using System.Collections;
using System.Drawing;

namespace Obmevel.PDF.Layout.Shape
{
	/// <summary>
	/// Represents a polyline or a polygon.
	/// </summary>
	public class Polyline : Element
	{
		#region Private Fields
		private bool _close;
		private ArrayList _points;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Polyline()
		{
			_close = false;
			_points = new ArrayList();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets a value if the polyline is closed for building a polygon.
		/// </summary>
		public bool Close
		{
			get
			{
				return _close;
			}
			set
			{
				_close = value;
			}
		}

		/// <summary>
		/// Gets the polyline points.
		/// </summary>
		public ArrayList Points
		{
			get
			{
				return _points;
			}
		}

		/// <summary>
		/// Gets the location of the element in the site.
		/// </summary>
		public override Location Location
		{
			get
			{
				bool __first = true;
				float __x1 = 0;
				float __y1 = 0;
				float __x2 = 0;
				float __y2 = 0;

				int i, j;
				PointF __point;
				float __x;
				float __y;

				for (i = 0, j = _points.Count; i < j; i++)
				{
					__point = (PointF)_points[i];
					__x = __point.X;
					__y = __point.Y;

					if (__first)
					{
						__x1 = __x;
						__y1 = __y;
						__x2 = __x1;
						__y2 = __y1;

						__first = false;
					}
					else
					{
						if (__x1 > __x)
						{
							__x1 = __x;
						}
						if (__y1 > __y)
						{
							__y1 = __y;
						}
						if (__x2 < __x)
						{
							__x2 = __x;
						}
						if (__y2 < __y)
						{
							__y2 = __y;
						}
					}
				}

				float __width = __x2 - __x1;
				float __height = __y2 - __y1;
				return new Location(__x1, __y1, __width, __height, _rotationAngle, _rotationBase);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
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
					graphics.Pen = new Pen(Color.Transparent);
				}
				graphics.Brush = _style.Brush;
				graphics.StartShape(PaintMode.Fill);
			}
			else if (_stroke)
			{
				graphics.Pen = _style.Pen;
				graphics.StartShape(PaintMode.Stroke);
			}
			else
			{
				return;
			}

			for (int i = 0, j = _points.Count; i < j; i++)
			{
				PointF point = (PointF)_points[i];
				if (i == 0)
				{
					graphics.MoveTo(point.X + siteX, point.Y + siteY);
				}
				else
				{
					graphics.LineTo(point.X + siteX, point.Y + siteY);
				}
			}
			if (_close)
			{
				graphics.ClosePath();
			}
			graphics.EndShape();
		}
		#endregion
	}
}
