namespace Obmevel.PDF
{
	using System;

	public enum PageRotate
	{
		Angle0 = 0,
		Angle90 = 1,
		Angle180 = 2,
		Angle270 = 3
	}

	[Flags]
	public enum StreamProcset
	{
		None = 0,
		PDF = 1,
		Text = 2,
		ImageB = 4,
		ImageC = 8,
		ImageI = 16
	}

	[Flags]
	public enum StreamFilter
	{
		NoFilter = 0,
		FlateDecode = 1,
		ASCII85Decode = 2
	}

	public enum FontType
	{
		Type0,
		Type1,
		TrueType,
		Type3
	}

	[Flags]
	public enum DocumentPermission
	{
		None = 0,
		Print = 1,
		Modify = 2,
		Copy = 4,
		Add = 8
	}

	[Flags]
	public enum DocumentOption
	{
		None = 0,
		/// <summary>Flate-compress content, function and font streams.</summary>
		Compress = 1,
		/// <summary>ASCII85-encode streams (7-bit output).</summary>
		Encode = 2,
		/// <summary>Embed the font programs.</summary>
		EmbedFonts = 4,
		/// <summary>Keep image data in a temporary file until the document is saved.</summary>
		TempFile = 8
	}

	public enum PaintMode
	{
		Fill,
		Stroke
	}
}
