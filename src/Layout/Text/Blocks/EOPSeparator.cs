/*
 * Separator that fixes its subtype to EOP and adds nothing else.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class EOPSeparator : Separator
    {
        public EOPSeparator()
        {
            _subtype = SeparatorType.EOP;
        }
    }
}
