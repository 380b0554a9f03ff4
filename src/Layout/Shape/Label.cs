/*
 * Draws one line of text at a point relative to its site, using the font, brush and character
 * spacing of the element's style. AddContent adds text after turning line breaks and tabs into
 * spaces, so the content stays on one line.
 */
using System.Drawing;

namespace Obmevel.PDF.Layout.Shape
{
    using Font = System.Drawing.Font;

    public class Label : Element
    {
        #region Private fields

        private float _x;
        private float _y;
        /// <summary>
        /// Null until text is set. Draw skips a label whose content is null.
        /// </summary>
        private string _content;

        #endregion

        public Label()
        {
            _x = 0;
            _y = 0;
            _content = null;
        }

        #region Свойства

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

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        public void AddContent(string text)
        {
            if (text == null)
            {
                return;
            }

            // CRLF is replaced first, so it becomes one space rather than two. For example,
            // "a\r\nb" becomes "a b".
            text = text.Replace("\r\n", " ");
            text = text.Replace("\n", " ");
            text = text.Replace("\t", " ");

            // The first call takes the normalized text as it is. Later calls append it with no
            // separator.
            if (_content == null)
            {
                _content = text;
                return;
            }
            _content += text;
        }

        #endregion

        #region Methods

        public override Location Location
        {
            get
            {
                // Width and height are zero because text extent is not measured here; only the
                // anchor point is reported.
                return new Location(_x, _y, 0, 0, _rotationAngle, _rotationBase);
            }
        }

        public override void Draw(Graphics graphics)
        {
            if (_content == null)
            {
                return;
            }

            Utils.LocalFont localFont = _style.LocalFont;
            Font font = _style.Font;
            // A local font, when present, is used instead of the style's Font.
            if (localFont != null)
            {
                graphics.LocalFont = localFont;
            }
            else
            {
                graphics.Font = font;
            }
            graphics.Brush = _style.Brush;
            graphics.CharSpacing = _style.CharSpacing;

            PointF p = _site.SiteToView(0f, 0f);
            float x = p.X;
            float y = p.Y;

            // The text is drawn at the stored point shifted by the view position of the site
            // origin.
            graphics.DrawString(_x + x, _y + y, _content);
        }

        #endregion
    }
}
