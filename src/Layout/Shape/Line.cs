/*
 * Draws a straight segment between two points given relative to its site, stroked with the style
 * pen. The fill and stroke flags are not consulted.
 */
using System.Drawing;

namespace Obmevel.PDF.Layout.Shape
{
    public class Line : Element
    {
        #region Private fields

        private float _x1;
        private float _y1;
        private float _x2;
        private float _y2;

        #endregion

        public Line() : this(0, 0, 0, 0)
        {
        }

        public Line(float x1, float y1, float x2, float y2)
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
        }

        #region Public properties

        public float X1
        {
            get
            {
                return _x1;
            }
            set
            {
                _x1 = value;
            }
        }

        public float Y1
        {
            get
            {
                return _y1;
            }
            set
            {
                _y1 = value;
            }
        }

        public float X2
        {
            get
            {
                return _x2;
            }
            set
            {
                _x2 = value;
            }
        }

        public float Y2
        {
            get
            {
                return _y2;
            }
            set
            {
                _y2 = value;
            }
        }

        #endregion

        #region Methods

        public override Location Location
        {
            get
            {
                // Width and height are signed differences between the points. For example, (10,10)
                // to (4,20) gives w = -6 and h = 10, so the rectangle is not normalized.
                float w = _x2 - _x1;
                float h = _y2 - _y1;
                return new Location(_x1, _y1, w, h, _rotationAngle, _rotationBase);
            }
        }

        public override void Draw(Graphics graphics)
        {
            // The site origin in view coordinates, added to both endpoints.
            PointF p = _site.SiteToView(0f, 0f);
            float x = p.X;
            float y = p.Y;

            graphics.Pen = _style.Pen;
            graphics.DrawLine(_x1 + x, _y1 + y, _x2 + x, _y2 + y);
        }

        #endregion
    }
}
