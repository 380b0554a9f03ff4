/*
 * Keeps chars in an array whose first Size entries are valid, growing it by doubling, or by
 * GrowCapacity when that is set, as Add and Insert need room. Insert grows first and then opens a
 * gap with ShiftRight; Remove closes one with ShiftLeft.
 */
namespace Obmevel.Utils.Text
{
	/// <summary>
	/// Represents a growing buffer of characters; the first Size characters of Buffer are valid.
	/// </summary>
	public class StringBuffer
	{
		private char[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;

		public StringBuffer() : this(10)
		{
		}

		public StringBuffer(int capacity)
		{
			_capacity = capacity;
			_growCapacity = 0;
			_buffer = new char[capacity];
			_size = 0;
		}

		public char[] Buffer
		{
			get { return _buffer; }
		}

		public int Size
		{
			get { return _size; }
		}

		public int GrowCapacity
		{
			get { return _growCapacity; }
			set { _growCapacity = value; }
		}

		public char this[int index]
		{
			get { return _buffer[index]; }
			set { _buffer[index] = value; }
		}

		private void Grow()
		{
			if (_growCapacity == 0)
				_capacity += _capacity > 0 ? _capacity : 1;
			else
				_capacity += _growCapacity;
			char[] buffer = new char[_capacity];
			for (int i = 0; i < _size; i++)
				buffer[i] = _buffer[i];
			_buffer = buffer;
		}

		/// <summary>
		/// Moves the chars from index to the end right by shift, last first so none is overwritten,
		/// and zeroes the old slots: "abc" with index 1 and shift 1 becomes "a\0bc" with Size 4.
		/// </summary>
		private void ShiftRight(int index, int shift)
		{
			int i = 0;
			while (_size - i > index)
			{
				i += 1;
				_buffer[_size + shift - i] = _buffer[_size - i];
				_buffer[_size - i] = '\0';
			}
			_size += shift;
		}

		/// <summary>
		/// Copies the chars from index onward down to index - shift, counting only in-range copies,
		/// and sets Size to index - shift plus that count: "abcd" with index 2 and shift 1 gives
		/// "acd", while Remove(2, 5) on "abcd" just cuts Size to 2.
		/// </summary>
		private void ShiftLeft(int index, int shift)
		{
			int index2 = index - shift;
			int index1 = index;
			int i = index2;
			int shiftedSize = 0;
			while (i < _size)
			{
				if (index2 >= 0 && index2 < _size && index1 >= 0 && index1 < _size)
				{
					_buffer[index2] = _buffer[index1];
					shiftedSize += 1;
				}
				index2 += 1;
				index1 += 1;
				i += 1;
			}
			_size = index - shift + shiftedSize;
			if (_size < 0)
				_size = 0;
		}

		public int Add(char value)
		{
			if (_size >= _capacity)
				Grow();
			_buffer[_size] = value;
			_size += 1;
			// Returns the index the char landed at.
			return _size - 1;
		}

		public void Add(char[] buffer)
		{
			Add(buffer, 0, buffer.Length);
		}

		public void Add(char[] buffer, int size)
		{
			Add(buffer, 0, size);
		}

		public void Add(char[] buffer, int offset, int size)
		{
			int index = offset;
			int endIndex = buffer.Length;
			if (endIndex > offset + size)
				endIndex = offset + size;
			// The source end is clamped to buffer.Length, and Grow repeats until all the chars
			// fit.
			while (_size + endIndex - index > _capacity)
				Grow();
			while (index < endIndex)
			{
				_buffer[_size] = buffer[index];
				_size += 1;
				index += 1;
			}
		}

		public void Insert(char value, int index)
		{
			if (index >= _size)
			{
				Add(value);
				return;
			}
			if (_size >= _capacity)
				Grow();
			ShiftRight(index, 1);
			_buffer[index] = value;
		}

		public void Insert(char[] buffer, int index)
		{
			Insert(buffer, 0, buffer.Length, index);
		}

		public void Insert(char[] buffer, int size, int index)
		{
			Insert(buffer, 0, size, index);
		}

		public void Insert(char[] buffer, int offset, int size, int index)
		{
			if (index >= _size)
			{
				Add(buffer, offset, size);
				return;
			}
			int index2 = offset;
			int endIndex = buffer.Length;
			if (endIndex > offset + size)
				endIndex = offset + size;
			// Grows first, because ShiftRight writes past the current Size.
			while (_size + endIndex - index2 > _capacity)
				Grow();
			int count = endIndex - index2;
			if (count > 0)
				ShiftRight(index, count);
			while (index2 < endIndex)
			{
				_buffer[index] = buffer[index2];
				index += 1;
				index2 += 1;
			}
		}

		public void Remove(int index)
		{
			ShiftLeft(index + 1, 1);
		}

		public void Remove(int index, int count)
		{
			ShiftLeft(index + count, count);
		}

		public void Clear()
		{
			_size = 0;
		}
	}
}
