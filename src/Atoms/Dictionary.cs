/*
 * Dictionary and Array atoms that write PDF dictionary and array syntax, each keeping its contents
 * in a nested growable collection. Write walks the collection in insertion order and has each key
 * and value write itself to the same stream, with WrapBound choosing where newlines replace
 * spaces. The collections only append and read by index; nothing is removed or replaced.
 */
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Atoms
{
	/// <summary>A dictionary &lt;&lt; /Key value ... &gt;&gt;, entries in the order added.</summary>
	public class Dictionary : Atom
	{
		private EntryCollection _content;
		private int _wrapBound;

		public Dictionary()
		{
			_content = new EntryCollection();
			_wrapBound = 0;
		}

		/// <summary>Entries per line; 0 writes all on one line.</summary>
		public int WrapBound
		{
			get { return _wrapBound; }
			set { _wrapBound = value; }
		}

		public EntryCollection Content
		{
			get { return _content; }
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write("<<");
			for (int i = 0; i < _content.Size; i++)
			{
				// A separator comes before every entry, the first included: with WrapBound 2 and
				// three entries, newlines come before entries 0 and 2 and before the closing >>,
				// and spaces go elsewhere.
				stream.Write(_wrapBound > 0 && i % _wrapBound == 0 ? '\n' : ' ');
				Entry entry = _content[i];
				entry.Key.Write(stream);
				stream.Write(' ');
				// A null value is written as null, so its key still appears in the output.
				if (entry.Value != null)
					entry.Value.Write(stream);
				else
					stream.Write("null");
			}
			// Ends the last line, so an empty dictionary is written as << >>, or with WrapBound
			// set, as << and >> on separate lines.
			stream.Write(_wrapBound > 0 ? '\n' : ' ');
			stream.Write(">>");
		}

		public class Entry
		{
			private Name _key;
			private Atom _value;

			public Entry(Name key, Atom value)
			{
				_key = key;
				_value = value;
			}

			public Entry(Entry entry)
				: this(entry._key, entry._value)
			{
			}

			public Name Key
			{
				get { return _key; }
			}

			public Atom Value
			{
				get { return _value; }
			}
		}

		public class EntryCollection
		{
			private Entry[] _buffer;
			private int _size;
			private int _capacity;
			private int _growCapacity;

			public EntryCollection() : this(10)
			{
			}

			public EntryCollection(int capacity)
			{
				_capacity = capacity;
				_growCapacity = 0;
				_buffer = new Entry[capacity];
				_size = 0;
			}

			public int Size
			{
				get { return _size; }
			}

			public Entry this[int index]
			{
				get { return _buffer[index]; }
			}

			private void Grow()
			{
				// With the grow step 0, as the constructor sets it, the capacity doubles: 10
				// becomes 20, and a capacity of 0 becomes 1 so the collection can still grow.
				if (_growCapacity == 0)
					_capacity += _capacity > 0 ? _capacity : 1;
				else
					_capacity += _growCapacity;
				Entry[] buffer = new Entry[_capacity];
				for (int i = 0; i < _size; i++)
					buffer[i] = _buffer[i];
				_buffer = buffer;
			}

			public int Add(Entry value)
			{
				if (_size >= _capacity)
					Grow();
				_buffer[_size] = value;
				_size += 1;
				return _size - 1;
			}

			/// <summary>
			/// No check for an existing key is made, so adding a key twice writes it twice.
			/// </summary>
			public int Add(Name key, Atom value)
			{
				return Add(new Entry(key, value));
			}
		}
	}

	/// <summary>An array [a b ...].</summary>
	public class Array : Atom
	{
		private ItemCollection _content;
		private bool _shrink;
		private int _wrapBound;

		public Array()
		{
			_content = new ItemCollection();
			_shrink = false;
			_wrapBound = 0;
		}

		/// <summary>true: a single item is written without brackets.</summary>
		public bool Shrink
		{
			get { return _shrink; }
			set { _shrink = value; }
		}

		/// <summary>Items per line; 0 writes all on one line.</summary>
		public int WrapBound
		{
			get { return _wrapBound; }
			set { _wrapBound = value; }
		}

		public ItemCollection Content
		{
			get { return _content; }
		}

		public override void Write(IOutputStream stream)
		{
			// With Shrink, a one-item array is written as the bare item, while empty and longer
			// arrays keep their brackets.
			if (_shrink && _content.Size == 1)
			{
				_content[0].Write(stream);
				return;
			}
			stream.Write('[');
			for (int i = 0; i < _content.Size; i++)
			{
				// Unlike Dictionary, separators go only between items: WrapBound 3 with five items
				// writes [a b c, then a newline, then d e].
				if (i > 0)
					stream.Write(_wrapBound > 0 && i % _wrapBound == 0 ? '\n' : ' ');
				_content[i].Write(stream);
			}
			stream.Write(']');
		}

		public class ItemCollection
		{
			private Atom[] _buffer;
			private int _size;
			private int _capacity;
			private int _growCapacity;

			public ItemCollection() : this(10)
			{
			}

			public ItemCollection(int capacity)
			{
				_capacity = capacity;
				_growCapacity = 0;
				_buffer = new Atom[capacity];
				_size = 0;
			}

			public int Size
			{
				get { return _size; }
			}

			public Atom this[int index]
			{
				get { return _buffer[index]; }
			}

			private void Grow()
			{
				if (_growCapacity == 0)
					_capacity += _capacity > 0 ? _capacity : 1;
				else
					_capacity += _growCapacity;
				Atom[] buffer = new Atom[_capacity];
				for (int i = 0; i < _size; i++)
					buffer[i] = _buffer[i];
				_buffer = buffer;
			}

			public int Add(Atom value)
			{
				if (_size >= _capacity)
					Grow();
				_buffer[_size] = value;
				_size += 1;
				return _size - 1;
			}
		}
	}
}
