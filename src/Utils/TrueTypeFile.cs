/*
 * Loads a whole TrueType file and reads from its tables the values a PDF font needs, scaled to
 * 1/1000 em through unitsPerEm. GlyphId and Width then answer per character from the kept cmap and
 * hmtx offsets. The static Find scans the system font folders once, reading only each file's name
 * and head tables, and picks a file by family and style. All values are read big-endian, and table
 * offsets come from the directory through Table.
 */
using System;
using System.Drawing;
using System.IO;

namespace Obmevel.PDF.Utils
{
	/// <summary>A TrueType font file: its bytes and what a PDF font takes from its tables
	/// (cmap, hmtx, head, hhea, OS/2, post, name). Metrics are in 1/1000 em.</summary>
	public class TrueTypeFile
	{
		private byte[] _data;
		private string _postScriptName;
		private int _unitsPerEm;
		private float _ascent;
		private float _descent;
		private float _lineGap;
		private float _capHeight;
		private RectangleF _box;
		private float _italicAngle;
		private bool _fixedPitch;
		private bool _symbolic;
		private int _cmap;
		private int _hmtx;
		private int _hmetrics;

		public TrueTypeFile(string path)
		{
			_data = File.ReadAllBytes(path);
			int head = Table(_data, "head");
			int hhea = Table(_data, "hhea");
			int os2 = Table(_data, "OS/2");
			int post = Table(_data, "post");
			_unitsPerEm = U16(_data, head + 18);
			_postScriptName = Name(_data, Table(_data, "name"), 6);
			_ascent = Scale(S16(_data, hhea + 4));
			// hhea stores the descender as a negative number, so negating it gives the positive
			// value that Descent promises.
			_descent = -Scale(S16(_data, hhea + 6));
			_lineGap = Scale(S16(_data, hhea + 8));
			_hmetrics = U16(_data, hhea + 34);
			_hmtx = Table(_data, "hmtx");
			// sCapHeight exists from OS/2 version 2 on
			_capHeight = os2 >= 0 && U16(_data, os2) >= 2 ? Scale(S16(_data, os2 + 88)) : _ascent;
			float xMin = Scale(S16(_data, head + 36));
			float yMin = Scale(S16(_data, head + 38));
			_box = new RectangleF(xMin, yMin, Scale(S16(_data, head + 40)) - xMin, Scale(S16(_data, head + 42)) - yMin);
			// italicAngle is a signed 16.16 fixed-point value: 0xFFF40000 is -786432, which
			// divided by 65536 gives -12 degrees.
			_italicAngle = (int)U32(_data, post + 4) / 65536f;
			_fixedPitch = U32(_data, post + 12) != 0;

			// the Unicode subtable (3,1), else the symbol one (3,0); format 4 only
			int cmap = Table(_data, "cmap");
			int unicode = -1;
			int symbol = -1;
			// Each encoding record is 8 bytes: platform, encoding, then the subtable offset from
			// the cmap start. Only format 4 subtables of platform 3 are kept, and the last match
			// of each kind wins.
			for (int i = 0, n = U16(_data, cmap + 2); i < n; i++)
			{
				int record = cmap + 4 + 8 * i;
				int offset = cmap + (int)U32(_data, record + 4);
				if (U16(_data, record) == 3 && U16(_data, offset) == 4)
				{
					if (U16(_data, record + 2) == 1)
						unicode = offset;
					else if (U16(_data, record + 2) == 0)
						symbol = offset;
				}
			}
			// The font counts as symbolic only when it has no Unicode subtable. With neither
			// subtable, _cmap is -1 and every lookup gives glyph 0.
			_symbolic = unicode < 0 && symbol >= 0;
			_cmap = unicode >= 0 ? unicode : symbol;
		}

		public byte[] Data { get { return _data; } }
		public string PostScriptName { get { return _postScriptName; } }
		public float Ascent { get { return _ascent; } }
		/// <summary>Below the baseline, positive.</summary>
		public float Descent { get { return _descent; } }
		public float LineGap { get { return _lineGap; } }
		public float CapHeight { get { return _capHeight; } }
		public RectangleF Box { get { return _box; } }
		public float ItalicAngle { get { return _italicAngle; } }
		public bool FixedPitch { get { return _fixedPitch; } }
		/// <summary>Only a symbol cmap (3,0): codes pick glyphs at 0xF000 + code.</summary>
		public bool Symbolic { get { return _symbolic; } }

		/// <summary>The glyph of a char (0, .notdef, when the font has none).</summary>
		public int GlyphId(char ch)
		{
			int glyph = Lookup(ch);
			if (glyph == 0 && _symbolic)
			{
				// A symbol cmap maps codes from 0xF000 upward, so 'A' (0x41) is retried as 0xF041.
				glyph = Lookup(0xF000 | (ch & 0xFF));
			}
			return glyph;
		}

		/// <summary>The advance width of a glyph, in 1/1000 em.</summary>
		public int Width(int glyph)
		{
			// hmtx holds _hmetrics pairs of 4 bytes, advance first, and glyphs past them share the
			// last advance. With 3 metrics, glyph 10 uses entry 2.
			int metric = glyph < _hmetrics ? glyph : _hmetrics - 1;
			return (int)Math.Round(Scale(U16(_data, _hmtx + 4 * metric)));
		}

		private int Lookup(int c)
		{
			if (_cmap < 0)
			{
				return 0;
			}
			// segments holds segCountX2, the byte length of each array, so the arrays follow one
			// another by that many bytes. The start codes come after a 2-byte pad.
			int segments = U16(_data, _cmap + 6);
			int ends = _cmap + 14;
			int starts = ends + segments + 2;
			int deltas = starts + segments;
			int ranges = deltas + segments;
			// Segments are sorted by end code, so the first one whose end is at or above c
			// decides. If c is below that segment's start, c has no glyph.
			for (int i = 0; i < segments; i += 2)
			{
				if (c > U16(_data, ends + i))
				{
					continue;
				}
				int start = U16(_data, starts + i);
				if (c < start)
				{
					return 0;
				}
				int delta = U16(_data, deltas + i);
				int range = U16(_data, ranges + i);
				if (range == 0)
				{
					// The delta is read unsigned but added modulo 65536, so it acts as signed. For
					// example, start 0x20, delta 0xFFE3 and c 0x41 give 0x10024 & 0xFFFF = 36.
					return (c + delta) & 0xFFFF;
				}
				// A nonzero range is a byte offset from its own slot to the glyph array, which is
				// indexed by c - start in 2-byte steps. A found 0 stays .notdef.
				int glyph = U16(_data, ranges + i + range + 2 * (c - start));
				return glyph == 0 ? 0 : (glyph + delta) & 0xFFFF;
			}
			return 0;
		}

		private float Scale(int units)
		{
			// Example: with 2048 units per em, 1024 units give 500.
			return units * 1000f / _unitsPerEm;
		}

		/// <summary>The path of the file of a family (name ID 1) and style (Bold/Italic) in the system's font folders;
		/// another face of the family (the regular first) when that style has no file of its own; null when none.</summary>
		public static string Find(string family, FontStyle style)
		{
			// The folder scan runs once per process, and its list is kept for all later calls.
			if (_faces == null)
			{
				_faces = Scan();
			}
			style &= FontStyle.Bold | FontStyle.Italic;
			string found = null;
			for (int i = 0; i < _faces.Count; i++)
			{
				Face face = _faces[i];
				if (string.Equals(face.Family, family, StringComparison.OrdinalIgnoreCase))
				{
					if (face.Style == style)
					{
						return face.Path;
					}
					// Without an exact match, the first face of the family is kept until a Regular
					// face replaces it. Asking for Bold Italic of a family with only Bold and
					// Regular files gives the Regular file.
					if (found == null || face.Style == FontStyle.Regular)
					{
						found = face.Path;
					}
				}
			}
			return found;
		}

		private class Face
		{
			public string Path;
			public string Family;
			public FontStyle Style;
		}

		private static System.Collections.Generic.List<Face> _faces;

		private static System.Collections.Generic.List<Face> Scan()
		{
			System.Collections.Generic.List<Face> faces = new System.Collections.Generic.List<Face>();
			string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			string[] folders = new string[]
			{
				Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft/Windows/Fonts"),
				"/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts"),
				"/Library/Fonts", "/System/Library/Fonts", Path.Combine(home, "Library/Fonts")
			};
			foreach (string folder in folders)
			{
				// An empty folder path or a folder that does not exist is skipped.
				if (folder.Length == 0 || !Directory.Exists(folder))
				{
					continue;
				}
				foreach (string path in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					if (!path.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					try
					{
						Face face = ReadFace(path);
						if (face != null)
						{
							faces.Add(face);
						}
					}
					catch (Exception)
					{
						// a file that cannot be read is no candidate
					}
				}
			}
			return faces;
		}

		/// <summary>Family and style of a TrueType file, read from its name and head tables only.</summary>
		private static Face ReadFace(string path)
		{
			using (FileStream file = File.OpenRead(path))
			{
				byte[] header = Read(file, 0, 12);
				uint version = U32(header, 0);
				if (version != 0x00010000 && version != 0x74727565)
				{
					return null;
				}
				// numTables at offset 4 gives the directory size: a 12-byte header plus 16 bytes
				// per table.
				byte[] directory = Read(file, 0, 12 + 16 * U16(header, 4));
				int name = Table(directory, "name");
				int head = Table(directory, "head");
				if (name < 0 || head < 0)
				{
					return null;
				}
				Face face = new Face();
				face.Path = path;
				// The whole name table is read, with its length taken from the directory entry at
				// +12, and it is parsed at offset 0 of that buffer for name ID 1.
				face.Family = Name(Read(file, name, (int)U32(directory, Entry(directory, "name") + 12)), 0, 1);
				// macStyle: bit 0 bold, bit 1 italic
				face.Style = (FontStyle)(U16(Read(file, head, 54), 44) & 3);
				return face;
			}
		}

		private static byte[] Read(FileStream file, int offset, int size)
		{
			byte[] buffer = new byte[size];
			file.Seek(offset, SeekOrigin.Begin);
			int read = 0;
			while (read < size)
			{
				int count = file.Read(buffer, read, size - read);
				if (count <= 0)
				{
					throw new EndOfStreamException(file.Name);
				}
				read += count;
			}
			return buffer;
		}

		/// <summary>The directory entry of a table, or -1.</summary>
		private static int Entry(byte[] data, string tag)
		{
			for (int i = 0, n = U16(data, 4); i < n; i++)
			{
				int entry = 12 + 16 * i;
				if (data[entry] == tag[0] && data[entry + 1] == tag[1] && data[entry + 2] == tag[2] && data[entry + 3] == tag[3])
				{
					return entry;
				}
			}
			return -1;
		}

		/// <summary>The offset of a table, or -1.</summary>
		private static int Table(byte[] data, string tag)
		{
			int entry = Entry(data, tag);
			return entry < 0 ? -1 : (int)U32(data, entry + 8);
		}

		/// <summary>A name of the name table: Windows (US English first), else Macintosh.</summary>
		private static string Name(byte[] data, int table, int id)
		{
			string found = null;
			// Records are 12 bytes long from table + 6: platform, encoding, language, name ID,
			// length and offset. Offsets count from the string area, whose position relative to
			// the table is stored at table + 4.
			int strings = table + U16(data, table + 4);
			for (int i = 0, n = U16(data, table + 2); i < n; i++)
			{
				int record = table + 6 + 12 * i;
				if (U16(data, record + 6) != id)
				{
					continue;
				}
				int platform = U16(data, record);
				int offset = strings + U16(data, record + 10);
				int length = U16(data, record + 8);
				// Windows names are UTF-16 big-endian: a US English name returns at once and any
				// other is kept. A Macintosh name, read as ASCII, is used only when no Windows
				// name is found.
				if (platform == 3)
				{
					string name = System.Text.Encoding.BigEndianUnicode.GetString(data, offset, length);
					if (U16(data, record + 4) == 0x409)
					{
						return name;
					}
					found = name;
				}
				else if (platform == 1 && found == null)
				{
					found = System.Text.Encoding.ASCII.GetString(data, offset, length);
				}
			}
			return found;
		}

		private static int U16(byte[] data, int offset)
		{
			// Big-endian: the bytes 01 02 give 258, and S16 reads 0xFF38 as -200.
			return data[offset] << 8 | data[offset + 1];
		}

		private static int S16(byte[] data, int offset)
		{
			return (short)U16(data, offset);
		}

		private static uint U32(byte[] data, int offset)
		{
			return (uint)(U16(data, offset) << 16 | U16(data, offset + 2));
		}
	}
}
