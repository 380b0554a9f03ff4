/*
 * Holds one laid-out line: its units in order, the indent and active count that Area.Draw reads,
 * and ActiveWidth and Wrapped values.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class Line : Block
    {
        private UnitCollection _units;
        private float _indent;
        private float _activeWidth;
        private int _activeCount;
        private bool _wrapped;

        public Line()
        {
            _units = new UnitCollection();
            _indent = 0.0f;
            _activeWidth = 0.0f;
            _activeCount = 0;
            _wrapped = false;
        }

        #region Properties

        public UnitCollection Units
        {
            get { return _units; }
        }

        public float Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }       

        public float ActiveWidth
        {
            get { return _activeWidth; }
            set { _activeWidth = value; }
        }

        /// <summary>
        /// In Area.Draw, units at index ActiveCount or beyond get no hyperlink area for extra
        /// width, and separators among them end underline and strikeout.
        /// </summary>
        public int ActiveCount
        {
            get { return _activeCount; }
            set { _activeCount = value; }
        }

        public bool Wrapped
        {
            get { return _wrapped; }
            set { _wrapped = value; }
        }
        #endregion
    }
}
