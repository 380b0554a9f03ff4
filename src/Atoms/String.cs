using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Atoms
{
	/// <summary>A text string; Latin-1 text as is, other text as UTF-16BE with a byte order mark.
	/// It is encrypted with the output's per-object key when the output has an Encryptor.</summary>
	public class String : Atom
	{
		private string _value;

		public String(string value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			string text = _value != null ? _value : "";
			bool unicode = false;
			for (int i = 0; i < text.Length && !unicode; i++)
			{
				unicode = text[i] > 255;
			}
			byte[] bytes;
			if (unicode)
			{
				bytes = new byte[2 + text.Length * 2];
				bytes[0] = 0xFE;
				bytes[1] = 0xFF;
				for (int i = 0; i < text.Length; i++)
				{
					bytes[2 + i * 2] = (byte)(text[i] >> 8);
					bytes[3 + i * 2] = (byte)text[i];
				}
			}
			else
			{
				bytes = new byte[text.Length];
				for (int i = 0; i < text.Length; i++)
				{
					bytes[i] = (byte)text[i];
				}
			}
			Encryptor encryptor = stream.Encryptor;
			if (encryptor != null)
			{
				bytes = encryptor.RC4Encryptor.Encrypt(bytes, bytes.Length, encryptor.Key, Encryptor.KeyLength);
			}
			Literal.WriteBytes(stream, bytes);
		}
	}

	/// <summary>A date string (D:YYYYMMDDHHmmSS+HH'mm').</summary>
	public class Date : String
	{
		public Date(System.DateTime value)
			: base(Format(value))
		{
		}

		private static string Format(System.DateTime value)
		{
			System.TimeSpan offset = System.TimeZoneInfo.Local.GetUtcOffset(value);
			string sign = offset < System.TimeSpan.Zero ? "-" : "+";
			offset = offset.Duration();
			return "D:" + value.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)
				+ sign + offset.Hours.ToString("00") + "'" + offset.Minutes.ToString("00") + "'";
		}
	}

	/// <summary>A byte string written as it is, never encrypted.</summary>
	public class Literal : Atom
	{
		private byte[] _value;

		public Literal(byte[] value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			WriteBytes(stream, _value);
		}

		/// <summary>Writes bytes as a literal string with ( ) and \ escaped.</summary>
		internal static void WriteBytes(IOutputStream stream, byte[] bytes)
		{
			StreamFormat format = stream.Format;
			stream.Write('(');
			stream.Format = StreamFormat.Escape;
			stream.Write(bytes);
			stream.Format = format;
			stream.Write(')');
		}
	}
}
