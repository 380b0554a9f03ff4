namespace Obmevel.PDF.Layout.Text
{
	public enum TextAlignment
	{
		Left,
		Center,
		Right,
		Justify
	}

	/// <summary>
	/// Where an image sits in the height of its line.
	/// </summary>
	public enum ImageAlignment
	{
		Top,
		Middle,
		Bottom
	}
}

namespace Obmevel.PDF.Layout.Text.Atoms
{
	public enum AtomType
	{
		Default,
		Char,
		Image
	}
}

namespace Obmevel.PDF.Layout.Text.Blocks
{
	public enum UnitType
	{
		Default,
		Word,
		Separator,
		Image
	}

	public enum SeparatorType
	{
		Default,
		Space,
		Tab,
		EOL,
		EOP
	}
}
