/*
 * Separator that fixes its subtype to Tab and adds nothing else.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class TabSeparator : Separator
    {
        public TabSeparator()
        {
            _subtype = SeparatorType.Tab;
        }
    }
}
