/*
 * Collects the bytes of a PDF object or stream in one array that grows on demand. Byte and text
 * writes go through Put, each byte encoded by Format as raw, two hex digits or a string escape,
 * and chars by Unicode as one or two bytes. Numbers, booleans and WriteUnchecked go straight into
 * the array, ignoring Format. Buffer is the live array with slack after it, so readers must take
 * only its first Size bytes.
 */
using System;
using System.Globalization;

namespace Obmevel.PDF.Utils
{
	/// <summary>A growable byte buffer. Write honours Format and Unicode; WriteUnchecked copies raw bytes.</summary>
	public class OutputStream : IOutputStream
	{
		private byte[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;
		private Encryptor _encryptor;
		private StreamFormat _format;
		private bool _unicode;

		public OutputStream() : this(1024)
		{
		}

		public OutputStream(int capacity)
		{
			// A capacity of at least 1 keeps Grow's doubling from staying at 0 forever.
			_capacity = capacity > 0 ? capacity : 1;
			_growCapacity = 0;
			_buffer = new byte[_capacity];
			_size = 0;
			_encryptor = null;
			_format = StreamFormat.Default;
			_unicode = false;
		}

		public byte[] Buffer
		{
			get { return _buffer; }
		}

		public int Size
		{
			get { return _size; }
		}

		public Encryptor Encryptor
		{
			get { return _encryptor; }
			set { _encryptor = value; }
		}

		public StreamFormat Format
		{
			get { return _format; }
			set { _format = value; }
		}

		public bool Unicode
		{
			get { return _unicode; }
			set { _unicode = value; }
		}

		/// <summary>
		/// With _growCapacity left at 0 by the constructor, this doubles the capacity until the
		/// needed bytes fit, then copies the Size valid bytes; e.g. capacity 1024 with Size 1000
		/// and needed 100 grows to 2048.
		/// </summary>
		private void Grow(int needed)
		{
			while (_size + needed > _capacity)
			{
				if (_growCapacity == 0)
					_capacity += _capacity;
				else
					_capacity += _growCapacity;
			}
			byte[] buffer = new byte[_capacity];
			System.Array.Copy(_buffer, buffer, _size);
			_buffer = buffer;
		}

		private void Put(byte b)
		{
			if (_size >= _capacity)
				Grow(1);
			_buffer[_size] = b;
			_size += 1;
		}

		private void PutAscii(string text)
		{
			for (int i = 0; i < text.Length; i++)
				Put((byte)text[i]);
		}

		public void Write(byte b)
		{
			switch (_format)
			{
				case StreamFormat.Hex:
					// Uppercase hex pair, high nibble first: 0x3C becomes "3C".
					Put((byte)HexDigits[b >> 4]);
					Put((byte)HexDigits[b & 15]);
					break;
				case StreamFormat.Escape:
					switch (b)
					{
						// Parentheses and backslash get a backslash before them, and CR and LF
						// become \r and \n, so the bytes can sit inside a PDF literal string.
						case (byte)'(': case (byte)')': case (byte)'\\': Put((byte)'\\'); Put(b); break;
						case 13: Put((byte)'\\'); Put((byte)'r'); break;
						case 10: Put((byte)'\\'); Put((byte)'n'); break;
						default: Put(b); break;
					}
					break;
				default:
					Put(b);
					break;
			}
		}

		public void Write(byte[] buffer)
		{
			Write(buffer, 0, buffer.Length);
		}

		public void Write(byte[] buffer, int size)
		{
			Write(buffer, 0, size);
		}

		public void Write(byte[] buffer, int offset, int size)
		{
			if (_format == StreamFormat.Default)
			{
				WriteUnchecked(buffer, offset, size);
				return;
			}
			for (int i = offset; i < offset + size; i++)
				Write(buffer[i]);
		}

		public void Write(IOutputStream stream)
		{
			Write(stream.Buffer, 0, stream.Size);
		}

		public void Write(char ch)
		{
			if (_unicode)
			{
				// Unicode writes the char as two bytes, high first (U+20AC as 0x20 0xAC);
				// otherwise only the low byte is written.
				Write((byte)(ch >> 8));
			}
			Write((byte)ch);
		}

		public void Write(char[] text)
		{
			Write(text, 0, text.Length);
		}

		public void Write(char[] text, int size)
		{
			Write(text, 0, size);
		}

		public void Write(char[] text, int offset, int size)
		{
			for (int i = offset; i < offset + size; i++)
				Write(text[i]);
		}

		public void Write(string text)
		{
			for (int i = 0; i < text.Length; i++)
				Write(text[i]);
		}

		public void Write(int value)
		{
			// Digits go out through PutAscii, so Format neither hex-encodes nor escapes them; the
			// invariant culture keeps the text the same in any culture.
			PutAscii(value.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(long value)
		{
			PutAscii(value.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(ulong value)
		{
			PutAscii(value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Writes a real number in PDF syntax: no exponent, at most 4 decimals.</summary>
		public void Write(float value)
		{
			// Rounding to 4 places and formatting as decimal avoids exponent notation and trailing
			// zeros: 12.5f gives "12.5" and 0.00001f gives "0"; a "-0" result is written as "0".
			string text = ((decimal)Math.Round(value, 4)).ToString("0.####", CultureInfo.InvariantCulture);
			PutAscii(text == "-0" ? "0" : text);
		}

		public void Write(bool value)
		{
			PutAscii(value ? "true" : "false");
		}

		public void WriteUnchecked(byte[] buffer)
		{
			WriteUnchecked(buffer, 0, buffer.Length);
		}

		public void WriteUnchecked(byte[] buffer, int size)
		{
			WriteUnchecked(buffer, 0, size);
		}

		/// <summary>
		/// Copies the bytes as they are, ignoring Format and Unicode; Write(byte[]) also comes here
		/// when Format is Default.
		/// </summary>
		public void WriteUnchecked(byte[] buffer, int offset, int size)
		{
			if (_size + size > _capacity)
				Grow(size);
			System.Array.Copy(buffer, offset, _buffer, _size, size);
			_size += size;
		}

		public void WriteUnchecked(IOutputStream stream)
		{
			WriteUnchecked(stream.Buffer, 0, stream.Size);
		}

		public void Clear()
		{
			// Keeps the array and its capacity, so the buffer is reused.
			_size = 0;
		}

		private const string HexDigits = "0123456789ABCDEF";
	}
}
