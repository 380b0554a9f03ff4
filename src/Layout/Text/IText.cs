namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents a block that takes styled content, as HTMLReader writes it.
	/// </summary>
	public interface IText
	{
		/// <summary>
		/// Gets the style content starts from.
		/// </summary>
		Style Style { get; }

		void AddContent(string text, Style style, Hyperlink hyperlink);
		void AddEOP();
	}
}
