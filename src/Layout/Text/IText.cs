namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents a block that takes styled content, as HTMLReader writes it.
	/// </summary>
	public interface IText
	{
		void AddContent(string text, Style style, Hyperlink hyperlink);
		void AddEOP();
	}
}
