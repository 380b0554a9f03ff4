namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// The point of an element's box a rotation turns around (y down: bottom is top + height).
	/// </summary>
	public enum RotationBase
	{
		LeftTop,
		LeftBottom,
		Center,
		RightTop,
		RightBottom
	}

	/// <summary>
	/// Superscript or subscript text.
	/// </summary>
	public enum FontVariant
	{
		None,
		Subscript,
		Superscript
	}

	/// <summary>
	/// The kind of bullet drawn before the items of a list.
	/// </summary>
	public enum BulletType
	{
		BlackCircle,
		WhiteCircle,
		BlackSquare,
		WhiteSquare,
		Asterisk,
		Custom,
		Decimal,
		SmallLetters,
		BigLetters,
		SmallRoman,
		BigRoman
	}
}
