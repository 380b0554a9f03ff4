#region Import directives

using System;

using Obmevel.PDF.Utils;

#endregion

// Obmevel.PDF.Pattern - Obmevel PDF library

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> object.
	/// </summary>
	public class Pattern : Object
	{
		#region Protected members

		/// <summary>
		/// Fields which are used internally by this instance.
		/// </summary>
		#region Protected fields

		/// <summary>
		/// A value which specifies index of this pattern.
		/// </summary>
		protected int				_index;
		/// <summary>
		/// A &lt;CODE>Obmevel.PDF.Utils.Matrix&lt;/CODE> object specifying transformation of this pattern.
		/// </summary>
		protected Matrix			_matrix;

		#endregion

		#endregion
		#region Public constructors

		/// <summary>
		/// Initializes a new instance of the &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE>
		/// class with no parameters.
		/// </summary>
		public Pattern()
			: base()
		{
			// initialize fields
			this._index			= 0;
			// Identity matrix: the pattern space is not scaled, rotated or moved until a caller
			// edits Matrix.
			this._matrix		= new Matrix(1, 0, 0, 1, 0, 0);
		}

		#endregion

		#region Public initialization methods

		/// <summary>
		/// Inits this pattern.
		/// </summary>
		public virtual void Init()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the index of this pattern.
		/// </summary>
		public int Index
		{
			get
			{
				return this._index;
			}

			set
			{
				this._index = value;
			}
		}
		
		/// <summary>
		/// Gets a &lt;CODE>Obmevel.PDF.Utils.Matrix&lt;/CODE> object specifying the transformation
		/// of this pattern.
		/// </summary>
		public Matrix Matrix
		{
			get
			{
				return this._matrix;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets the resource name of the pattern.
		/// </summary>
		/// <returns>The resource name of the pattern.</returns>
		public string ResourceName()
		{
			// Index alone sets the name, e.g. 3 gives "P3". Patterns that share an index in one
			// resource dictionary get the same key.
			return "P" + this._index.ToString();
		}

		#endregion
	}

	/// <summary>
	/// Represents a collection of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.
	/// </summary>
	public class PatternCollection
	{
		#region Private fields

		/// <summary>
		/// An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.
		/// </summary>
		private Pattern[]			_buffer;
		/// <summary>
		/// A value which specifies number of objects in collection.
		/// </summary>
		private int					_size;
		/// <summary>
		/// A value which specifies the maximum number of objects that the collection can contain.
		/// </summary>
		private int					_capacity;
		/// <summary>
		/// A value which specifies how many objects to add when the collection grows.
		/// </summary>
		private int					_growCapacity;

		#endregion

		#region Public constructors

		/// <summary>
		/// Default capacity is 10 slots.
		/// </summary>
		public PatternCollection() : this(10) {}
		public PatternCollection(int capacity)
		{
			this._capacity = capacity;
			this._growCapacity = 0;

			this._buffer = new Pattern[capacity];
			this._size = 0;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.
		/// </summary>
		public Pattern[] Buffer
		{
			get
			{
				// The backing array is returned as is. Its length is the capacity, so only the
				// first Size entries are items.
				return this._buffer;
			}
		}
		/// <summary>
		/// Gets the number of objects contained in the collection.
		/// </summary>
		public int Size
		{
			get
			{
				return this._size;
			}
		}
		/// <summary>
		/// Gets or sets a value which specifies how many objects to add when the collection grows.
		/// If set to zero double grow is used.
		/// </summary>
		public int GrowCapacity
		{
			get
			{
				return this._growCapacity;
			}

			set
			{
				this._growCapacity = value;
			}
		}
		/// <summary>
		/// Indexer method.
		/// </summary>
		public Pattern this[int index]
		{
			get
			{
				// Bounds are checked against the backing array, not against Size.
				return this._buffer[index];
			}

			set
			{
				this._buffer[index] = value;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Grows the capacity of collection.
		/// </summary>
		private void Grow()
		{
			// With GrowCapacity 0 the capacity doubles, and a capacity of 0 goes to 1: 10 becomes
			// 20, 0 becomes 1. Otherwise it grows by GrowCapacity, e.g. 10 plus 5 gives 15.
			if (this._growCapacity == 0) this._capacity = this._capacity + (this._capacity > 0 ? this._capacity : 1); 
			else this._capacity = this._capacity + this._growCapacity; 

			Pattern [] buffer = new Pattern[this._capacity];

			// Only the first Size slots are copied; the rest of the new array starts null.
			for (int i = 0; i < this._size; i++)
				buffer[i] = this._buffer[i];

			this._buffer = buffer;
		}
		/// <summary>
		/// Moves objects from specified index at the end of the collection by specified shift.
		/// </summary>
		/// <param name="index">The index where shift will be made.</param>
		/// <param name="shift">The shift size.</param>
		private void ShiftRight(int index, int shift)
		{
			int shifter = 0;
			
			// Items are copied from the last one backwards, so none is overwritten before it has
			// moved. The buffer must already hold Size plus shift slots, so callers grow first.
			// Example: Size 3, index 1, shift 2 moves slot 2 to 4 and slot 1 to 3, nulls slots 1
			// and 2, and Size becomes 5.
			while (this._size - shifter > index)
			{
				shifter++;

				this._buffer[this._size + shift - shifter] = this._buffer[this._size - shifter];
				this._buffer[this._size - shifter] = null;
			}

			this._size = this._size + shift;
		}
		/// <summary>
		/// Moves objects from specified index at the beginning of the collection by specified shift.
		/// </summary>
		/// <param name="index">The index where shift will be made.</param>
		/// <param name="shift">The shift size.</param>
		private void ShiftLeft(int index, int shift)
		{
			int dst = index - shift;
			int src = index;
			int count = 0;

			// Each item moves from src down to dst while both lie inside Size. count tallies the
			// items kept past the removed range.
			for (int i = dst; i < this._size; i++)
			{
				if (dst >= 0 && dst < this._size && src >= 0 && src < this._size)
				{
					this._buffer[dst] = this._buffer[src];
					count++;
				}

				dst++;
				src++;
			}

			// The new size is the items before the gap plus those moved. Example: Size 5,
			// Remove(1) calls ShiftLeft(2, 1); slots 2 to 4 move to 1 to 3, count is 3, and Size
			// becomes 2 - 1 + 3 = 4. Remove(3, 5) on Size 5 moves nothing and leaves Size 3.
			this._size = index - shift + count;

			// A negative start index would give a negative size, so it is held at 0.
			if (this._size < 0) this._size = 0;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Adds an object to the collection.
		/// </summary>
		/// <param name="value">A &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> object.</param>
		/// <returns>An &lt;CODE>int&lt;/CODE> value.</returns>
		public int Add(Pattern value)
		{
			if (this._size >= this._capacity) this.Grow();

			this._buffer[this._size] = value;
			this._size++;

			// Returns the position where the object was stored.
			return this._size - 1;
		}
		/// <summary>
		/// Adds an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> to the collection.
		/// </summary>
		/// <param name="buffer">An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.</param>
		public void Add(Pattern[] buffer)
		{
			this.Add(buffer, 0, buffer.Length);
		}
		/// <summary>
		/// Adds an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> to the collection.
		/// </summary>
		/// <param name="buffer">An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.</param>
		/// <param name="size">Number of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects to add.</param>
		public void Add(Pattern[] buffer, int size)
		{
			this.Add(buffer, 0, size);
		}
		/// <summary>
		/// Adds an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> to the collection.
		/// </summary>
		/// <param name="buffer">An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.</param>
		/// <param name="offset">Offset of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects to start adding.</param>
		/// <param name="size">Number of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects to add.</param>
		public void Add(Pattern[] buffer, int offset, int size)
		{
			int src = offset;

			int end = buffer.Length;
			// The end is clamped to the array length, so a size that runs past the array adds only
			// what exists: length 4, offset 1, size 10 adds 3 objects. Grow may then run several
			// times until all of them fit.
			if (end > (offset + size)) end = offset + size;

			while (this._size + end - src > this._capacity) this.Grow();

			for (; src < end; src++)
			{
				this._buffer[this._size] = buffer[src];
				this._size++;
			}
		}
		/// <summary>
		/// Inserts an object to the collection at the specified position.
		/// </summary>
		/// <param name="value">A &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> object.</param>
		/// <param name="index">An &lt;CODE>int&lt;/CODE> value which specifies position.</param>
		public void Insert(Pattern value, int index)
		{
			// An index at or past Size appends, so an insert never leaves a gap of nulls.
			if (index >= this._size)
			{
				this.Add(value);
				return;
			}

			// ShiftRight writes one slot past Size, so room is made first.
			if (this._size >= this._capacity) this.Grow();
			this.ShiftRight(index, 1);

			this._buffer[index] = value;
		}
		/// <summary>
		/// Inserts an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> to the collection
		/// at the specified position.
		/// </summary>
		/// <param name="buffer">An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.</param>
		/// <param name="index">An &lt;CODE>int&lt;/CODE> value which specifies position.</param>
		public void Insert(Pattern[] buffer, int index)
		{
			this.Insert(buffer, 0, buffer.Length, index);
		}
		/// <summary>
		/// Inserts an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> to the collection
		/// at the specified position.
		/// </summary>
		/// <param name="buffer">An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.</param>
		/// <param name="size">Number of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects to add.</param>
		/// <param name="index">An &lt;CODE>int&lt;/CODE> value which specifies position.</param>
		public void Insert(Pattern[] buffer, int size, int index)
		{
			this.Insert(buffer, 0, size, index);
		}
		/// <summary>
		/// Inserts an array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> to the collection
		/// at the specified position.
		/// </summary>
		/// <param name="buffer">An array of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects.</param>
		/// <param name="offset">Offset of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects to start adding.</param>
		/// <param name="size">Number of &lt;CODE>Obmevel.PDF.Pattern&lt;/CODE> objects to add.</param>
		/// <param name="index">An &lt;CODE>int&lt;/CODE> value which specifies position.</param>
		public void Insert(Pattern[] buffer, int offset, int size, int index)
		{
			if (index >= this._size)
			{
				this.Add(buffer, offset, size);
				return;
			}

			int src = offset;

			int end = buffer.Length;
			if (end > (offset + size)) end = offset + size;

			while (this._size + end - src > this._capacity) this.Grow();
			// This opens a gap with one slot per object to add, and the loop below fills it.
			this.ShiftRight(index, end - src);

			for (; src < end; src++)
			{
				this._buffer[index] = buffer[src];
				index++;
			}
		}
		/// <summary>
		/// Removes single object from collection.
		/// </summary>
		/// <param name="index">Position of object.</param>
		public void Remove(int index)
		{
			// Moving everything after index down by one overwrites the removed object.
			ShiftLeft(index + 1, 1);
		}
		/// <summary>
		/// Removes specified number of objects.
		/// </summary>
		/// <param name="index">Position of first object.</param>
		/// <param name="count">Number of objects to be removed.</param>
		public void Remove(int index, int count)
		{
			ShiftLeft(index + count, count);
		}
		/// <summary>
		/// Clears the collection, i.e. removes all objects from collection.
		/// </summary>
		public void Clear()
		{
			// Slots are nulled so the collection drops its references. Capacity is kept.
			for (int i = 0; i < this._size; i++)
			{
				this._buffer[i] = null;
			}

			this._size = 0;
		}

		#endregion
	}
}
