/*
 * Draws an elliptical arc placed in its site's local coordinates. The _fill and _stroke flags
 * inherited from Element decide whether it is filled or only outlined. Location reports the stored
 * bounding rectangle together with the element's rotation settings. Draw shifts the stored
 * coordinates by the view position of the site origin, then passes them and both angles unchanged
 * to the Graphics arc calls.
 */
using System.Drawing;

namespace Obmevel.PDF.Layout.Shape
{
    public class Arc : Element
    {
        #region Private fields

        /// <summary>
        /// Position and size of the bounding rectangle of the ellipse that holds the arc, relative
        /// to the site origin.
        /// </summary>
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        /// <summary>
        /// Stored as given and handed unchanged to FillArc or DrawArc.
        /// </summary>
        private float _startAngle;
        private float _endAngle;

        #endregion

        public Arc() : this(0, 0, 0, 0, 0, 0)
        {
        }

        public Arc(float x, float y, float width, float height, float startAngle, float endAngle)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;

            _startAngle = startAngle;
            _endAngle = endAngle;
        }

        #region Public properties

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

        #endregion

        #region Methods

        public override Location Location
        {
            get
            {
                return new Location(_x, _y, _width, _height, _rotationAngle, _rotationBase);
            }
        }

        public override void Draw(Graphics graphics)
        {
            // The site origin in view coordinates; it is added to _x and _y so that shapes move
            // with their site.
            PointF p = _site.SiteToView(0f, 0f);
            float x = p.X;
            float y = p.Y;

            // When fill is on, FillArc is used even if stroke is also on. Only the chosen pen
            // differs between the two cases.
            if (_fill)
            {
                if (_stroke)
                {
                    graphics.Pen = _style.Pen;
                }
                else
                {
                    // With stroke off, a transparent pen replaces the style pen before filling.
                    graphics.Pen = new Pen(Color.Transparent);
                }
                graphics.Brush = _style.Brush;
                graphics.FillArc(_x + x, _y + y, _width, _height, _startAngle, _endAngle);
            }
            // This branch outlines only. When both flags are off, nothing is drawn.
            if (!_fill && _stroke)
            {
                graphics.Pen = _style.Pen;
                graphics.DrawArc(_x + x, _y + y, _width, _height, _startAngle, _endAngle);
            }
        }

        #endregion
    }
}
