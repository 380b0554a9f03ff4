using System;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
	/// <summary>The codes of one font reference (up to 256): the char and the width of each. Written as
	/// /Differences with the glyph names uniXXXX.</summary>
	public class Encoding : Object
	{
		private char[] _chars;
		private int[] _widths;
		private bool[] _used;
		private int _size;
		private int _first;
		private int _last;
		private bool _symbolic;

		/// <param name="symbolic">A symbolic font's widths cover all codes 0..255.</param>
		public Encoding(bool symbolic)
		{
			_chars = new char[256];
			_widths = new int[256];
			_used = new bool[256];
			_size = 0;
			_first = 256;
			_last = -1;
			_symbolic = symbolic;
		}

		/// <summary>The first code (/FirstChar).</summary>
		public int FirstIndex
		{
			get { return _symbolic || _last < 0 ? 0 : _first; }
		}

		/// <summary>The last code (/LastChar).</summary>
		public int LastIndex
		{
			get { return _symbolic ? 255 : (_last < 0 ? 0 : _last); }
		}

		/// <summary>How many codes are in use.</summary>
		public int Size
		{
			get { return _size; }
		}

		public void Add(int code, char ch, int width)
		{
			if (!_used[code])
			{
				_used[code] = true;
				_size += 1;
			}
			_chars[code] = ch;
			_widths[code] = width;
			_first = Math.Min(_first, code);
			_last = Math.Max(_last, code);
		}

		public bool Used(int code)
		{
			return _used[code];
		}

		public char Char(int code)
		{
			return _chars[code];
		}

		/// <summary>The width of a code in 1/1000 em (0 when unused).</summary>
		public int Width(int code)
		{
			return _widths[code];
		}

		protected override void WriteBody(IOutputStream stream)
		{
			Atoms.Array differences = new Atoms.Array();
			differences.WrapBound = 16;
			int next = -1;
			for (int code = 0; code < 256; code++)
			{
				if (_used[code])
				{
					if (code != next)
					{
						differences.Content.Add(new Atoms.Integer(code));
					}
					differences.Content.Add(new Atoms.Name("uni" + ((int)_chars[code]).ToString("X4")));
					next = code + 1;
				}
			}
			Atoms.Dictionary dictionary = new Atoms.Dictionary();
			dictionary.WrapBound = 1;
			dictionary.Content.Add(new Atoms.Name("Type"), new Atoms.Name("Encoding"));
			dictionary.Content.Add(new Atoms.Name("Differences"), differences);
			dictionary.Write(stream);
		}
	}

	/// <summary>The widths of a font reference's codes FirstIndex..LastIndex, in 1/1000 em.</summary>
	public class Widths : Object
	{
		private Encoding _encoding;

		public Widths(Encoding encoding)
		{
			_encoding = encoding;
		}

		protected override void WriteBody(IOutputStream stream)
		{
			Atoms.Array array = new Atoms.Array();
			array.WrapBound = 16;
			for (int code = _encoding.FirstIndex; code <= _encoding.LastIndex; code++)
			{
				array.Content.Add(new Atoms.Integer(_encoding.Width(code)));
			}
			array.Write(stream);
		}
	}

	/// <summary>The ToUnicode CMap of a font reference: each code's char, for text extraction.</summary>
	public class UnicodeMap : Stream
	{
		private Encoding _encoding;

		public UnicodeMap(Encoding encoding)
		{
			_encoding = encoding;
			Update();
		}

		/// <summary>Writes the map anew; called whenever the encoding gets a code.</summary>
		public void Update()
		{
			_content.Clear();
			_content.Write("/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n" +
				"/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n" +
				"/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n" +
				"1 begincodespacerange\n<00> <FF>\nendcodespacerange\n");
			int[] codes = new int[256];
			int size = 0;
			for (int code = 0; code < 256; code++)
			{
				if (_encoding.Used(code))
				{
					codes[size] = code;
					size += 1;
				}
			}
			// at most 100 entries a block
			for (int i = 0; i < size; i += 100)
			{
				int count = Math.Min(100, size - i);
				_content.Write(count);
				_content.Write(" beginbfchar\n");
				for (int j = i; j < i + count; j++)
				{
					_content.Write("<" + codes[j].ToString("X2") + "> <" + ((int)_encoding.Char(codes[j])).ToString("X4") + ">\n");
				}
				_content.Write("endbfchar\n");
			}
			_content.Write("endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n");
		}
	}
}
