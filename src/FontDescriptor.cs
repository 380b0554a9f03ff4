using System;
using System.Drawing;
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;
namespace Obmevel.PDF
{
	/// <summary>A font descriptor for external font.</summary>
	public class FontDescriptor : Object
	{
		/// <summary>Gets or sets the name of the font.</summary>
		public string FontName
		{
			get
			{
				return _fontName;
			}
			set
			{
				_fontName=value;
			}
		}
		/// <summary>Gets or sets the font ascent.</summary>
		public int FontAscent
		{
			get
			{
				return _fontAscent;
			}
			set
			{
				_fontAscent=value;
			}
		}
		/// <summary>Gets or sets the font descent.</summary>
		public int FontDescent
		{
			get
			{
				return _fontDescent;
			}
			set
			{
				_fontDescent=value;
			}
		}
		/// <summary>Gets or sets the size of cap height.</summary>
		public int FontCapHeight
		{
			get
			{
				return _fontCapHeight;
			}
			set
			{
				_fontCapHeight=value;
			}
		}
		/// <summary>Gets or sets the font flags.</summary>
		public ulong FontFlags
		{
			get
			{
				return _fontFlags;
			}
			set
			{
				_fontFlags=value;
			}
		}
		/// <summary>Gets or sets the font bounding box.</summary>
		public RectangleF FontBBox
		{
			get
			{
				return _fontBBox;
			}
			set
			{
				_fontBBox=value;
			}
		}
		/// <summary>Gets or sets the angle of itelic slant of type text characters.</summary>
		public float FontItalicAngle
		{
			get
			{
				return _fontItalicAngle;
			}
			set
			{
				_fontItalicAngle=value;
			}
		}
		/// <summary>Gets or sets the vertical stem weight.</summary>
		public int FontStemVertical
		{
			get
			{
				return _fontStemVertical;
			}
			set
			{
				_fontStemVertical=value;
			}
		}
		/// <summary>Gets or sets the horizontal stem weight.</summary>
		public int FontStemHorizontal
		{
			get
			{
				return _fontStemHorizontal;
			}
			set
			{
				_fontStemHorizontal=value;
			}
		}
		/// <summary>Gets or sets the first font file.</summary>
		public Stream FontFile1
		{
			get
			{
				return _fontFile1;
			}
			set
			{
				_fontFile1=value;
			}
		}
		/// <summary>Gets or sets the second font file.</summary>
		public Stream FontFile2
		{
			get
			{
				return _fontFile2;
			}
			set
			{
				_fontFile2=value;
			}
		}
		/// <summary>Gets or sets the third font file.</summary>
		public Stream FontFile3
		{
			get
			{
				return _fontFile3;
			}
			set
			{
				_fontFile3=value;
			}
		}
		/// <summary>Write entry object to an output stream.</summary>
		/// <param name="stream">The output stream object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Dictionary dictionary=new Dictionary();
			dictionary.WrapBound=1;
			Dictionary.EntryCollection entries=dictionary.Content;
			entries.Add(new Name("Type"),new Name("FontDescriptor"));
			// FontName is omitted when null or empty.
			if(_fontName!=null && _fontName.Length>0)
			{
				entries.Add(new Name("FontName"),new Name(_fontName));
			}
			// The metric entries are always written, including their default value 0 when never
			// set.
			entries.Add(new Name("Ascent"),new Integer(_fontAscent));
			entries.Add(new Name("Descent"),new Integer(_fontDescent));
			entries.Add(new Name("CapHeight"),new Integer(_fontCapHeight));
			// The flags are written from the full unsigned value.
			entries.Add(new Name("Flags"),new Flags(_fontFlags));
			entries.Add(new Name("ItalicAngle"),new Real(_fontItalicAngle));
			entries.Add(new Name("StemV"),new Integer(_fontStemVertical));
			entries.Add(new Name("StemH"),new Integer(_fontStemHorizontal));
			// The RectangleF is converted by the Atoms.Rectangle atom.
			entries.Add(new Name("FontBBox"),new Atoms.Rectangle(_fontBBox));
			// Each font file is written only when set, as an indirect reference. If several are
			// set, each one is written.
			if(_fontFile1!=null)
			{
				entries.Add(new Name("FontFile"),new Reference(_fontFile1));
			}
			if(_fontFile2!=null)
			{
				entries.Add(new Name("FontFile2"),new Reference(_fontFile2));
			}
			if(_fontFile3!=null)
			{
				entries.Add(new Name("FontFile3"),new Reference(_fontFile3));
			}
			dictionary.Write(stream);
		}

		private string _fontName;
		private int _fontAscent;
		private int _fontDescent;
		private int _fontCapHeight;
		private ulong _fontFlags;
		private RectangleF _fontBBox;
		private float _fontItalicAngle;
		private int _fontStemVertical;
		private int _fontStemHorizontal;
		private Stream _fontFile1;
		private Stream _fontFile2;
		private Stream _fontFile3;
	}
}
