/*
 * Separator that fixes its subtype to Space and adds nothing else.
 */
namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class SpaceSeparator : Separator
    {
        public SpaceSeparator()
        {
            _subtype = SeparatorType.Space;
        }
    }
}
