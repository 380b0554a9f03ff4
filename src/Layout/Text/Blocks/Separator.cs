/*
 * Base unit for separators between words, carrying the style and hyperlink that Area.Draw passes
 * to its helper; subclasses only set Subtype.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class Separator : Unit
    {
        protected SeparatorType _subtype;
        protected Style _style;
        protected Hyperlink _hyperlink;

        public Separator()
        {
            _type = UnitType.Separator;
            // A Separator built directly keeps the Default subtype.
            _subtype = SeparatorType.Default;
            _style = null;
            _hyperlink = null;
        }

        #region Properties

        public SeparatorType Subtype
        {
            get { return _subtype; }
        }

        public Style Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        #endregion
    }
}
