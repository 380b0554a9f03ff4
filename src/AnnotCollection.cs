/*
 * Growable array of annotations; when a page owns it, Add also numbers each annotation into that
 * page's document before appending it.
 */
namespace Obmevel.PDF
{
	public class AnnotCollection
	{
		private Page _owner;
		private Annot[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;

		public AnnotCollection() : this(10)
		{
		}

		public AnnotCollection(int capacity)
		{
			_owner = null;
			_capacity = capacity;
			_growCapacity = 0;
			_buffer = new Annot[capacity];
			_size = 0;
		}

		public Page Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public int Size
		{
			get { return _size; }
		}

		public Annot this[int index]
		{
			get { return _buffer[index]; }
		}

		private void Grow()
		{
			// Doubles the capacity while the grow step is 0, as the constructor sets it: 10
			// becomes 20, and 0 becomes 1 so a zero-capacity collection can still grow.
			if (_growCapacity == 0)
				_capacity += _capacity > 0 ? _capacity : 1;
			else
				_capacity += _growCapacity;
			Annot[] buffer = new Annot[_capacity];
			for (int i = 0; i < _size; i++)
				buffer[i] = _buffer[i];
			_buffer = buffer;
		}

		public int Add(Annot value)
		{
			if (_owner != null)
			{
				_owner.Document.Add(value);
			}
			if (_size >= _capacity)
				Grow();
			_buffer[_size] = value;
			_size += 1;
			return _size - 1;
		}
	}
}
