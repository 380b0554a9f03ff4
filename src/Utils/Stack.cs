/*
 * An array-backed last-in, first-out store of objects that doubles its array when full, starting
 * from 1 if it was made with capacity 0.
 */
namespace Obmevel.Utils.Collections
{
	/// <summary>A last-in, first-out collection of objects.</summary>
	public class Stack
	{
		private object[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;

		public Stack() : this(10)
		{
		}

		public Stack(int capacity)
		{
			_capacity = capacity;
			_growCapacity = 0;
			_buffer = new object[capacity];
			_size = 0;
		}

		public int Size
		{
			get { return _size; }
		}

		private void Grow()
		{
			if (_growCapacity == 0)
				_capacity += _capacity > 0 ? _capacity : 1;
			else
				_capacity += _growCapacity;
			object[] buffer = new object[_capacity];
			for (int i = 0; i < _size; i++)
				buffer[i] = _buffer[i];
			_buffer = buffer;
		}

		public void Push(object value)
		{
			if (_size >= _capacity)
				Grow();
			_buffer[_size] = value;
			_size += 1;
		}

		public object Pop()
		{
			_size -= 1;
			object value = _buffer[_size];
			// Clearing the slot drops the stack's reference to the popped object; Pop needs a
			// non-empty stack.
			_buffer[_size] = null;
			return value;
		}
	}
}
