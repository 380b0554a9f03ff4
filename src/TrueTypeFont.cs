using System;
using System.Drawing;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
	/// <summary>A TrueType font: a System.Drawing font, whose metrics and widths are measured through System.Drawing,
	/// or a LocalFont, read from its file. Both embed the file that the search finds for their family and style.</summary>
	public class TrueTypeFont : Font
	{
		private TrueTypeFile _file;
		private FontDescriptor _descriptor;
		private System.Collections.Generic.Dictionary<char, int> _widths;
		// char -> reference index * 256 + code
		private System.Collections.Generic.Dictionary<char, int> _codes;
		private System.Drawing.Font _measureFont;
		private System.Drawing.Graphics _measure;
		private StringFormat _measureFormat;

		public TrueTypeFont(int index, System.Drawing.Font font) : this(index)
		{
			_internalFont = font;
			_internalStyle = font.Style;
			_name = font.FontFamily.Name;
			_style = font.Style & (FontStyle.Bold | FontStyle.Italic);
			_size = font.SizeInPoints;
		}

		public TrueTypeFont(int index, LocalFont font) : this(index)
		{
			_localFont = font;
			_localName = font.Name;
			_localStyle = font.Style;
			_name = font.Name;
			_style = font.Style & (FontStyle.Bold | FontStyle.Italic);
			_size = font.Size;
		}

		private TrueTypeFont(int index) : base(index)
		{
			_widths = new System.Collections.Generic.Dictionary<char, int>();
			_codes = new System.Collections.Generic.Dictionary<char, int>();
		}

		/// <summary>Reads the metrics, makes the font descriptor and the first reference.
		/// A LocalFont whose file is not found is left Corrupted.</summary>
		public override void Init()
		{
			string path = TrueTypeFile.Find(_name, _style);
			if (path != null)
			{
				_file = new TrueTypeFile(path);
			}
			if (_internalFont != null)
			{
				// measured at an em of 1000 pixels, so that pixels are 1/1000 em
				FontFamily family = _internalFont.FontFamily;
				float em = family.GetEmHeight(_style);
				_ascent = family.GetCellAscent(_style) * 1000f / em;
				_descent = family.GetCellDescent(_style) * 1000f / em;
				_height = family.GetLineSpacing(_style) * 1000f / em;
				_measureFont = new System.Drawing.Font(family, 1000, _style, GraphicsUnit.Pixel);
				_measure = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
				_measureFormat = new StringFormat(StringFormat.GenericTypographic);
				_measureFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			}
			else if (_file == null)
			{
				_corrupted = true;
				return;
			}
			else
			{
				_ascent = _file.Ascent;
				_descent = _file.Descent;
				_height = _file.Ascent + _file.Descent + _file.LineGap;
			}
			bool bold = (_style & FontStyle.Bold) == FontStyle.Bold;
			bool italic = (_style & FontStyle.Italic) == FontStyle.Italic;
			_symbolic = _file != null && _file.Symbolic;
			if (_file != null)
			{
				_internalName = _file.PostScriptName;
			}
			else
			{
				_internalName = _name.Replace(" ", "") + (bold ? (italic ? ",BoldItalic" : ",Bold") : (italic ? ",Italic" : ""));
			}

			_descriptor = new FontDescriptor();
			_descriptor.FontName = _internalName;
			_descriptor.FontAscent = (int)Math.Round(_ascent);
			_descriptor.FontDescent = -(int)Math.Round(_descent);
			_descriptor.FontCapHeight = (int)Math.Round(_file != null ? _file.CapHeight : _ascent);
			// flags: 1 fixed pitch, 4 symbolic, 32 nonsymbolic, 64 italic
			_descriptor.FontFlags = (ulong)((_symbolic ? 4 : 32) | (italic ? 64 : 0) | (_file != null && _file.FixedPitch ? 1 : 0));
			_descriptor.FontBBox = _file != null ? _file.Box : new RectangleF(0, -_descent, 1000, _ascent + _descent);
			_descriptor.FontItalicAngle = _file != null ? _file.ItalicAngle : 0;
			// TrueType files give no stem width: the usual values
			_descriptor.FontStemVertical = bold ? 120 : 80;
			_document.Add(_descriptor);
			NewReference();
		}

		/// <summary>Puts the font file in the descriptor's FontFile2; a font with no file found stays not embedded.</summary>
		public override void Embed()
		{
			if (_file == null)
			{
				return;
			}
			Stream stream = new Stream();
			stream.Content.WriteUnchecked(_file.Data);
			stream.Dictionary.Content.Add(new Atoms.Name("Length1"), new Atoms.Long(_file.Data.Length));
			_document.Add(stream);
			_descriptor.FontFile2 = stream;
			_embeded = true;
		}

		/// <summary>The advance width of a char, in 1/1000 em.</summary>
		public override int GlyphWidth(char ch)
		{
			int width;
			if (!_widths.TryGetValue(ch, out width))
			{
				if (_measure != null)
				{
					width = (int)Math.Round(_measure.MeasureString(ch.ToString(), _measureFont, PointF.Empty, _measureFormat).Width);
				}
				else
				{
					width = _file.Width(_file.GlyphId(ch));
				}
				_widths[ch] = width;
			}
			return width;
		}

		/// <summary>The glyph of a char in the font file (0, .notdef, when no file was found).</summary>
		public override int GlyphId(char ch)
		{
			return _file != null ? _file.GlyphId(ch) : 0;
		}

		/// <summary>The code of a char in its reference, which becomes the ReferenceIndex. A new char takes
		/// the next code of the last reference, or opens the next reference when that one is full.</summary>
		public override int CharCode(char ch)
		{
			int value;
			if (!_codes.TryGetValue(ch, out value))
			{
				FontReference reference = _references[_references.Size - 1];
				if (_symbolic)
				{
					// one reference: the low byte picks the glyph
					value = ch & 0xFF;
				}
				else
				{
					if (reference.Encoding.Size == 256)
					{
						reference = NewReference();
					}
					value = reference.Index * 256 + reference.Encoding.Size;
				}
				reference.Encoding.Add(value & 0xFF, ch, GlyphWidth(ch));
				reference.UnicodeMap.Update();
				_codes[ch] = value;
			}
			_referenceIndex = value >> 8;
			return value & 0xFF;
		}

		private FontReference NewReference()
		{
			FontReference reference = new FontReference(_references.Size);
			reference.Font = this;
			reference.FontDescriptor = _descriptor;
			reference.Encoding = new Encoding(_symbolic);
			reference.Widths = new Widths(reference.Encoding);
			reference.UnicodeMap = new UnicodeMap(reference.Encoding);
			_document.Add(reference);
			_document.Add(reference.Encoding);
			_document.Add(reference.Widths);
			_document.Add(reference.UnicodeMap);
			_references.Add(reference);
			return reference;
		}
	}
}
