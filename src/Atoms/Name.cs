/*
 * Writes "/" and then the value's UTF-8 bytes, printing each byte outside 0x21–0x7E, or any
 * delimiter, as # and two hex digits.
 */
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Atoms
{
	/// <summary>A name "/Value"; bytes outside the regular characters are written as #xx.</summary>
	public class Name : Atom
	{
		private string _value;

		public Name(string value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write('/');
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_value);
			for (int i = 0; i < bytes.Length; i++)
			{
				byte b = bytes[i];
				if (b < 0x21 || b > 0x7E || "#()<>[]{}/%".IndexOf((char)b) >= 0)
				{
					stream.Write('#');
					// A space (0x20) becomes "#20", and "é" becomes "#C3#A9".
					stream.Write(Hex[b >> 4]);
					stream.Write(Hex[b & 15]);
				}
				else
				{
					stream.Write(b);
				}
			}
		}

		private const string Hex = "0123456789ABCDEF";
	}
}
