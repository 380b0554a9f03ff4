using System;
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;
namespace Obmevel.PDF
{
	/// <summary>Font reference.</summary>
	public class FontReference : Object
	{
		/// <summary>Constructor.</summary>
		public FontReference():this(0)
		{
		}
		/// <summary>Constructor, initializes index.</summary>
		/// <param name="index">The index of font reference in the collection.</param>
		public FontReference(int index):base()
		{
			// Every linked object starts null, and WriteBody skips entries whose object is null.
			_index=index;
			_font=null;
			_fontDescriptor=null;
			_encoding=null;
			_widths=null;
			_unicodeMap=null;
		}
		/// <summary>Gets or sets the index number of this font reference in the collection.</summary>
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index=value;
			}
		}
		/// <summary>Gets or sets the base font.</summary>
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font=value;
			}
		}
		/// <summary>Gets or sets the font descriptor.</summary>
		public FontDescriptor FontDescriptor
		{
			get
			{
				return _fontDescriptor;
			}
			set
			{
				_fontDescriptor=value;
			}
		}
		/// <summary>Gets or sets the encoding.</summary>
		public Encoding Encoding
		{
			get
			{
				return _encoding;
			}
			set
			{
				_encoding=value;
			}
		}
		/// <summary>Gets or sets the widths.</summary>
		public Widths Widths
		{
			get
			{
				return _widths;
			}
			set
			{
				_widths=value;
			}
		}
		/// <summary>Gets or sets the unicode map.</summary>
		public UnicodeMap UnicodeMap
		{
			get
			{
				return _unicodeMap;
			}
			set
			{
				_unicodeMap=value;
			}
		}
		/// <summary>Returns the resource name string.</summary>
		/// <remarks> The resource name is derived from the index number of this font reference.</remarks>
		/// <returns>The resourece name string.</returns>
		public string ResourceName()
		{
			// For example, index 1 gives "R1". Font.ResourceName appends this to the font's own
			// name.
			return "R"+_index.ToString();
		}
		/// <summary>Write entry object to an output stream.</summary>
		/// <param name="stream">The output stream object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Dictionary dictionary=new Dictionary();
			dictionary.WrapBound=1;
			Dictionary.EntryCollection entries=dictionary.Content;
			entries.Add(new Name("Type"),new Name("Font"));
			// Without a font, no Subtype, BaseFont or character range is written.
			if(_font!=null)
			{
				// Font types other than these four add no Subtype entry.
				switch(_font.Type)
				{
				case FontType.Type0:
					entries.Add(new Name("Subtype"),new Name("Type0"));
					break;
				case FontType.Type1:
					entries.Add(new Name("Subtype"),new Name("Type1"));
					break;
				case FontType.TrueType:
					entries.Add(new Name("Subtype"),new Name("TrueType"));
					break;
				case FontType.Type3:
					entries.Add(new Name("Subtype"),new Name("Type3"));
					break;
				}
				// BaseFont takes InternalName, not Name.
				entries.Add(new Name("BaseFont"),new Name(_font.InternalName));
				// Symbolic fonts, or fonts with no encoding, get the full range 0 to 255 and no
				// Encoding entry.
				if(!_font.Symbolic && _encoding!=null)
				{
					entries.Add(new Name("FirstChar"),new Integer(_encoding.FirstIndex));
					entries.Add(new Name("LastChar"),new Integer(_encoding.LastIndex));
					entries.Add(new Name("Encoding"),new Reference(_encoding));
				}
				else
				{
					entries.Add(new Name("FirstChar"),new Integer(0));
					entries.Add(new Name("LastChar"),new Integer(255));
				}
			}
			if(_widths!=null)
			{
				entries.Add(new Name("Widths"),new Reference(_widths));
			}
			if(_unicodeMap!=null)
			{
				entries.Add(new Name("ToUnicode"),new Reference(_unicodeMap));
			}
			if(_fontDescriptor!=null)
			{
				entries.Add(new Name("FontDescriptor"),new Reference(_fontDescriptor));
			}
			dictionary.Write(stream);
		}

		private int _index;
		private Font _font;
		private FontDescriptor _fontDescriptor;
		private Encoding _encoding;
		private Widths _widths;
		private UnicodeMap _unicodeMap;
	}
}
