/*
 * Describes a PDF free-text annotation and writes it out as a single dictionary. Callers set the
 * colors, text size, rectangle, border width and the optional title, text and date through
 * properties. WriteBody then turns these values into dictionary entries, converting System.Drawing
 * colors to 0–1 RGB components and building the default-appearance string, and writes the
 * dictionary to the given stream. Nothing is checked or cached, so the values in place when
 * WriteBody runs are the ones written.
 */
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;
using RectangleF = System.Drawing.RectangleF;
using Color = System.Drawing.Color;

namespace Obmevel.PDF
{
    /// <summary>
    /// 自由文本型批注
    /// </summary>
    public class FreeTextAnnot : Annot
    {
        private Color _backColor;
        private Color _textColor;

        /// <summary>
        /// Font size used in the default-appearance string; it stays 10 unless TextSize is set.
        /// </summary>
        private float _textSize = 10.0F;
        private RectangleF _rect;
        private float _borderWidth;

        private string _title;
        private string _text;

        private Date _date;

        #region 属性
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        public float TextSize
        {
            get { return _textSize; }
            set { _textSize = value; }
        }

        public RectangleF Rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public float BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Date Date
        {
            get { return _date; }
            set { _date = value; }
        }
        #endregion

        protected override void WriteBody(IOutputStream stream)
        {
            Dictionary dictionary = new Dictionary();
            dictionary.WrapBound = 1;

            Dictionary.EntryCollection entries = dictionary.Content;
            entries.Add(new Name("Type"), new Name("Annot"));
            entries.Add(new Name("Subtype"), new Name("FreeText"));
            entries.Add(new Name("F"), new Integer(28));

            // Each 0–255 channel of the back color becomes a 0–1 real for the C array, so R=255
            // gives 1 and R=128 gives about 0.502; the alpha channel is not written.
            float r = _backColor.R / 255.0F;
            float g = _backColor.G / 255.0F;
            float b = _backColor.B / 255.0F;
            Array color = new Array();
            color.Content.Add(new Real(r));
            color.Content.Add(new Real(g));
            color.Content.Add(new Real(b));
            entries.Add(new Name("C"), color);

            entries.Add(new Name("Rect"), new Rectangle(_rect));

            // The Border array holds the horizontal corner radius, the vertical corner radius and
            // the width, so the corners stay square and only the width varies.
            Array border = new Array();
            border.Content.Add(new Real(0.0F));
            border.Content.Add(new Real(0.0F));
            border.Content.Add(new Real(_borderWidth));
            entries.Add(new Name("Border"), border);

            r = _textColor.R / 255.0F;
            g = _textColor.G / 255.0F;
            b = _textColor.B / 255.0F;

            // The invariant culture keeps '.' as the decimal separator that PDF operators need, so
            // red text at size 10 gives "1 0 0 rg /Helv 10 Tf".
            string da = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} rg /Helv {3} Tf", r, g, b, _textSize);
            entries.Add(new Name("DA"), new String(da));

            // The title and text are written only when they are non-empty, while the date only has
            // to be non-null.
            if (_title != null && _title.Length > 0)
            {
                entries.Add(new Name("T"), new String(_title));
            }
            if (_text != null && _text.Length > 0)
            {
                entries.Add(new Name("Contents"), new String(_text));
            }
            if (_date != null)
            {
                entries.Add(new Name("M"), _date);
            }

            dictionary.Write(stream);
        }
    }
}
