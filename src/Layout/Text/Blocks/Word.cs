/*
 * Word unit that holds its text as bricks, which Area.Draw draws left to right on one shared
 * baseline.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class Word : Unit
    {
        private BrickCollection _bricks;

        public Word()
        {
            _type = UnitType.Word;
            _bricks = new BrickCollection();
        }

        #region Properties

        public BrickCollection Bricks
        {
            get { return _bricks; }
        }
        #endregion
    }
}
