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
				// The first point seeds both the minimum and the maximum, so the bounds are not
				// pinned to the origin. An empty point list gives a location of (0, 0, 0, 0).
				bool first = true;
				float minX = 0;
				float minY = 0;
				float maxX = 0;
				float maxY = 0;

				int i, j;
				PointF point;
				float x;
				float y;

				for (i = 0, j = _points.Count; i < j; i++)
				{
					// Points is an untyped ArrayList. Every item must be a boxed PointF, or this
					// cast throws InvalidCastException.
					point = (PointF)_points[i];
					x = point.X;
					y = point.Y;

					if (first)
					{
						minX = x;
						minY = y;
						maxX = minX;
						maxY = minY;

						first = false;
					}
					else
					{
						if (minX > x)
						{
							minX = x;
						}
						if (minY > y)
						{
							minY = y;
						}
						if (maxX < x)
						{
							maxX = x;
						}
						if (maxY < y)
						{
							maxY = y;
						}
					}
				}

				float width = maxX - minX;
				float height = maxY - minY;
				return new Location(minX, minY, width, height, _rotationAngle, _rotationBase);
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
				// With neither fill nor stroke, the method returns before StartShape, so EndShape
				// is never called without a matching start.
				return;
			}

			for (int i = 0, j = _points.Count; i < j; i++)
			{
				PointF point = (PointF)_points[i];
				// The first point opens the path with MoveTo and each later point adds a straight
				// segment.
				if (i == 0)
				{
					graphics.MoveTo(point.X + siteX, point.Y + siteY);
				}
				else
				{
					graphics.LineTo(point.X + siteX, point.Y + siteY);
				}
			}
			// Close adds the segment back to the first point. Without it the path is left open.
			if (_close)
			{
				graphics.ClosePath();
			}
			graphics.EndShape();
		}
		#endregion
	}
}
