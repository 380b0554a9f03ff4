/*
 * Separator that fixes its subtype to EOL and adds nothing else.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class EOLSeparator : Separator
    {
        public EOLSeparator()
        {
            _subtype = SeparatorType.EOL;
        }
    }
}
