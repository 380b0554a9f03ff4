using System;

namespace Obmevel.PDF.Layout.Table
{
	/// <summary>
	/// This is a growable array of rows. Only the first Size slots are valid. Buffer returns the
	/// backing array, which can be longer than Size and is replaced whenever the collection grows.
	/// </summary>
	public class RowCollection
	{
		#region Private Fields
		private Row[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Construts an instance.
		/// </summary>
		public RowCollection()
			: this(10)
		{
		}

		/// <summary>
		/// Constructs an instance with a specified capacity.
		/// </summary>
		public RowCollection(int capacity)
		{
			_capacity = capacity;
			_growCapacity = 0;
			_buffer = new Row[capacity];
			_size = 0;
		}
		#endregion

		#region Public Proeprties
		/// <summary>
		/// Gets the reference of the internal buffer.
		/// </summary>
		public Row[] Buffer
		{
			get
			{
				return _buffer;
			}
		}

		/// <summary>
		/// Gets the number of the valid elements in the collection.
		/// </summary>
		public int Size
		{
			get
			{
				return _size;
			}
		}

		/// <summary>
		/// Gets or sets the count which is added to capacity when the internal buffer is extended. If the value is zero, 
		/// the capacity is twiced after each extending operation.
		/// </summary>
		public int GrowCapacity
		{
			get
			{
				return _growCapacity;
			}
			set
			{
				_growCapacity = value;
			}
		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public Row this[int index]
		{
			get
			{
				// The index is checked only against the buffer length, not against Size.
				return _buffer[index];
			}
			set
			{
				_buffer[index] = value;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Grows the internal buffer.
		/// </summary>
		private void Grow()
		{
			if (_growCapacity == 0)
			{
				// A GrowCapacity of 0 doubles the capacity, so 10 becomes 20. A capacity of 0
				// becomes 1 instead of staying 0.
				_capacity = _capacity + (_capacity > 0 ? _capacity : 1);
			}
			else
			{
				_capacity = _capacity + _growCapacity;
			}
			Row[] newBuffer = new Row[_capacity];
			for (int i = 0; i < _size; i++)
			{
				newBuffer[i] = _buffer[i];
			}
			_buffer = newBuffer;
		}

		/// <summary>
		/// Shifts the tail part of the content to right.
		/// </summary>
		/// <param name="index">Specifies the begin index which is to be shifted.</param>
		/// <param name="shift">Specifies the number of the items to be shifted.</param>
		private void ShiftRight(int index, int shift)
		{
			int i = 0;
			// Items are copied from the end backwards so that none is overwritten before it moves.
			// The caller must already have room for Size + shift. The vacated slots are set to
			// null.
			while ((this._size - i) > index)
			{
				i++;
				_buffer[this._size + shift - i] = _buffer[this._size - i];
				_buffer[this._size - i] = null;
			}
			this._size = this._size + shift;
		}
		
		/// <summary>
		/// Shifts the tail part of the content to left.
		/// </summary>
		/// <param name="index">Specifies the begin index which is to be shifted.</param>
		/// <param name="shift">Specifies the number of the items to be shifted.</param>
		private void ShiftLeft(int index, int shift)
		{
			// Items from index onwards move down by shift. For example, Remove(2) with a Size of 5
			// copies slot 3 to 2 and slot 4 to 3, and Size becomes 2 + 2 = 4. Slots past the new
			// Size are not cleared.
			int j = (index - shift);
			int k = index;
			int m = j;
			int count = 0;
			while (m < _size)
			{
				if ((j >= 0) && (j < _size) && (k >= 0) && (k < _size))
				{
					_buffer[j] = _buffer[k];
					count++;
				}
				j++;
				k++;
				m++;
			}

			_size = index - shift;
			_size = _size + count;
			// A negative result, as with an index below the shift, is clamped to an empty size.
			if (_size < 0)
			{
				_size = 0;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Appends an element at end of the collection.
		/// </summary>
		public int Add(Row value)
		{
			if (_size >= _capacity)
			{
				Grow();
			}
			_buffer[_size] = value;
			_size++;

			return _size - 1;
		}

		/// <summary>
		/// Appends an array of the elements at end of the collection.
		/// </summary>
		public void Add(Row[] buffer)
		{
			Add(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Appends an array of the elements at end of the collection.
		/// </summary>
		public void Add(Row[] buffer, int size)
		{
			Add(buffer, 0, size);
		}

		/// <summary>
		/// Appends an array of the elements at end of the collection.
		/// </summary>
		public void Add(Row[] buffer, int offset, int size)
		{
			int i = offset;
			int j = buffer.Length;
			// The requested range is clipped to the end of the source array.
			if (j > (offset + size))
			{
				j = offset + size;
			}

			// The buffer grows repeatedly until the whole range fits, since a single grow step may
			// not be enough.
			while ((_size + (j - i)) > _capacity)
			{
				Grow();
			}

			for (; i < j; i++)
			{
				_buffer[_size] = buffer[i];
				_size++;
			}
		}

		/// <summary>
		/// Inserts an element at a specified position.
		/// </summary>
		public void Insert(Row value, int index)
		{
			// An index at or past Size appends instead of shifting.
			if (index >= _size)
			{
				this.Add(value);
				return;
			}

			if (_size >= _capacity)
			{
				Grow();
			}
			ShiftRight(index, 1);
			_buffer[index] = value;
		}

		/// <summary>
		/// Inserts an array of the elements at a specified position.
		/// </summary>
		public void Insert(Row[] buffer, int index)
		{
			Insert(buffer, 0, buffer.Length, index);
		}

		/// <summary>
		/// Inserts an array of the elements at a specified position.
		/// </summary>
		public void Insert(Row[] buffer, int size, int index)
		{
			Insert(buffer, 0, size, index);
		}

		/// <summary>
		/// Inserts an array of the elements at a specified position.
		/// </summary>
		public void Insert(Row[] buffer, int offset, int size, int index)
		{
			if (index >= _size)
			{
				this.Add(buffer, offset, size);
				return;
			}

			int i = offset;
			int j = buffer.Length;
			if (j > (offset + size))
			{
				j = offset + size;
			}

			while ((_size + (j - i)) > _capacity)
			{
				Grow();
			}

			// The tail is shifted by the clipped count, not by the requested size.
			ShiftRight(index, j - i);
			for (; i < j; i++)
			{
				_buffer[index] = buffer[i];
				index++;
			}
		}

		/// <summary>
		/// Removes an element at a specified position.
		/// </summary>
		public void Remove(int index)
		{
			ShiftLeft(index + 1, 1);
		}

		/// <summary>
		/// Removes a range of elements at a specified position.
		/// </summary>
		public void Remove(int index, int count)
		{
			// This removes count items starting at index by moving the tail down over them.
			ShiftLeft(index + count, count);
		}

		/// <summary>
		/// Removes all elements in the collection.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < _size; i++)
			{
				_buffer[i] = null;
			}
			_size = 0;
		}
		#endregion
	}
}
