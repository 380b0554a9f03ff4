using System;
namespace Obmevel.PDF
{
	/// <summary>A collection of FontReference entries.</summary>
	/// <remarks>This class is a resizable array of FontReference entries. The index numbers of font references
	/// are aligned with PDF specifications with Zero index number reserved for representing internal System.Drawing.Font
	/// and LocalFont fonts.</remarks>
	public class FontReferenceCollection
	{
		/// <summary>Constructs a collection with default capacity of 10 entries.</summary>
		/// <remarks>Every time the collection is out of capacity, it duplicates its capacity if GrowCapacity
		/// is 0, otherwise it expands by the value of GrowCapacity. See GrowCapacity property.</remarks>
		public FontReferenceCollection():this(10)
		{
		}
		/// <summary>Constructs a collection holding the specified amount of entries.</summary>
		/// <param name="capacity">The initial capacity of entries the collection can hold.</param>
		/// <remarks>Every time the collection is out of capacity, it duplicates its capacity if GrowCapacity
		/// is 0, otherwise it expands by the value of GrowCapacity. See GrowCapacity property.</remarks>
		public FontReferenceCollection(int capacity)
		{
			// A capacity of 0 is accepted, since Grow handles it by going to 1.
			_capacity=capacity;
			_growCapacity=0;
			_buffer=new FontReference[capacity];
			_size=0;
		}
		/// <summary>The buffer to the internal array of entries.</summary>
		/// <remarks>This property is used internally and must be used very carefully.</remarks>
		public FontReference[] Buffer
		{
			// This is the live internal array. Its length is the capacity, not Size, and it is
			// replaced after growth.
			get
			{
				return _buffer;
			}
		}
		/// <summary>The current size of the entries in the collection.</summary>
		public int Size
		{
			get
			{
				return _size;
			}
		}
		/// <summary>The number of entries the collection capacity is growint at.</summary>
		/// <remarks>If the property is zero the capacity will be duplicated when it becomes out of space.
		/// If it's not zero then it will majorly expand by the number of this value simoultaneously.</remarks>
		public int GrowCapacity
		{
			get
			{
				return _growCapacity;
			}
			set
			{
				_growCapacity=value;
			}
		}
		/// <summary>Gets or sets the entry specified at given index.</summary>
		public FontReference this[int index]
		{
			// Only the array bounds are checked, so slots between Size and the capacity are
			// reachable.
			get
			{
				return _buffer[index];
			}
			set
			{
				_buffer[index]=value;
			}
		}
		private void Grow()
		{
			if(_growCapacity==0)
			{
				// Doubles the capacity when GrowCapacity is 0, for example from 10 to 20. Zero
				// goes to 1.
				_capacity+=_capacity>0?_capacity:1;
			}
			else
			{
				_capacity+=_growCapacity;
			}
			FontReference[] buffer=new FontReference[_capacity];
			// Only the used part is copied; the new slots are null.
			for(int i=0;i<_size;i+=1)
			{
				buffer[i]=_buffer[i];
			}
			_buffer=buffer;
		}
		/// <summary>
		/// Works from the end backwards so no entry is overwritten before it moves. Vacated slots
		/// are set to null and the size grows by shift. The caller must guarantee room for
		/// _size+shift.
		/// </summary>
		private void ShiftRight(int index, int shift)
		{
			int position=0;
			while(_size-position>index)
			{
				position+=1;
				_buffer[_size+shift-position]=_buffer[_size-position];
				_buffer[_size-position]=null;
			}
			_size+=shift;
		}
		/// <summary>
		/// Moves entries from index down to index-shift. The size is set to index-shift plus the
		/// moved count; slots beyond it are not cleared.
		/// </summary>
		private void ShiftLeft(int index, int shift)
		{
			int left=index-shift;
			int right=index;
			int step;
			int size=0;
			for(step=left;step<_size;step+=1)
			{
				// Positions outside the used range are skipped, so bad arguments only shrink the
				// size.
				if(left>=0 && left<_size && right>=0 && right<_size)
				{
					_buffer[left]=_buffer[right];
					size+=1;
				}
				left+=1;
				right+=1;
			}
			// Example: size 5 and ShiftLeft(2,1) give size 4.
			_size=index-shift+size;
			// Clamps the size at zero when index is smaller than shift.
			if(_size<0)
			{
				_size=0;
			}
		}
		/// <summary>Adds an entry value to the collection.</summary>
		/// <param name="value">The entry value to be added.</param>
		/// <returns>Index number of the inserted value.</returns>
		public int Add(FontReference value)
		{
			// Returns the index the entry landed at.
			if(_size>=_capacity)
			{
				Grow();
			}
			_buffer[_size]=value;
			_size+=1;
			return _size-1;
		}
		/// <summary>Adds an entry array to the collection.</summary>
		/// <param name="buffer">The entry array to be added.</param>
		public void Add(FontReference[] buffer)
		{
			Add(buffer,0,buffer.Length);
		}
		/// <summary>Adds an entry array, specifying the size of entries to be added to the collection.</summary>
		/// <param name="buffer">The entry array to be added.</param>
		/// <param name="size">The size of the entries to be added.</param>
		/// <remarks>This method is a wrapper of Add(FontReference[] buffer, int offset, int size). The offset
		/// is implicitly 0.</remarks>
		public void Add(FontReference[] buffer, int size)
		{
			Add(buffer,0,size);
		}
		/// <summary>Adds an entry array, specifying the size of entries beginning at offset in an array object, to the collection.</summary>
		/// <param name="buffer">The entry array to be added.</param>
		/// <param name="offset">The offset index to the array object from where the entries to be added beginning.</param>
		/// <param name="size">The size of the entries to be added.</param>
		public void Add(FontReference[] buffer, int offset, int size)
		{
			int index=offset;
			int end=buffer.Length;
			// The end is clamped to the source length; a negative count adds nothing.
			if(end>offset+size)
			{
				end=offset+size;
			}
			// Grows as many times as needed for the whole range.
			while(_size+end-index>_capacity)
			{
				Grow();
			}
			while(index<end)
			{
				_buffer[_size]=buffer[index];
				_size+=1;
				index+=1;
			}
		}
		/// <summary>Inserts an entry value to the collection.</summary>
		/// <param name="value">The entry value to be inserted.</param>
		/// <param name="index">The index number at which the entry to be inserted.</param>
		/// <remarks>All entries beginnig at the index number specified will shift right by one space.</remarks>
		public void Insert(FontReference value, int index)
		{
			// Past-the-end indices append, so no gap appears.
			if(index>=_size)
			{
				Add(value);
				return;
			}
			// Growth comes first because ShiftRight writes to slot _size.
			if(_size>=_capacity)
			{
				Grow();
			}
			ShiftRight(index,1);
			_buffer[index]=value;
		}
		/// <summary>Inserts an entry array to the collection.</summary>
		/// <param name="buffer">The entry array to be inserted.</param>
		/// <param name="index">The index number at which the entry array to be inserted.</param>
		/// <remarks>All entries beginnig at the index number specified will shift right by an amount of
		/// spaces equalling to the size of the entry array.</remarks>
		public void Insert(FontReference[] buffer, int index)
		{
			Insert(buffer,0,buffer.Length,index);
		}
		/// <summary>Inserts an entry array, specifying the size of entries to be added to the collection.</summary>
		/// <param name="buffer">The entry array to be inserted.</param>
		/// <param name="size">The size of the entries to be inserted.</param>
		/// <param name="index">The index number at which the entry array to be inserted.</param>
		/// <remarks>All entries beginnig at the index number specified will shift right by an amount of
		/// spaces specified by the inserting size.</remarks>
		public void Insert(FontReference[] buffer, int size, int index)
		{
			Insert(buffer,0,size,index);
		}
		/// <summary>Inserts an entry array, specifying the size of entries beginning at offset
		/// in an array object, to the collection.</summary>
		/// <param name="buffer">The entry array to be inserted.</param>
		/// <param name="offset">The offset index to the array object from where the entries to be added beginning.</param>
		/// <param name="size">The size of the entries to be inserted.</param>
		/// <param name="index">The index number at which the entry array to be inserted.</param>
		/// <remarks>All entries beginnig at the index number specified will shift right by an amount of
		/// spaces specified by the inserting size.</remarks>
		public void Insert(FontReference[] buffer, int offset, int size, int index)
		{
			if(index>=_size)
			{
				Add(buffer,offset,size);
				return;
			}
			int position=offset;
			int end=buffer.Length;
			if(end>offset+size)
			{
				end=offset+size;
			}
			while(_size+end-position>_capacity)
			{
				Grow();
			}
			// Shifts by the clamped count so the gap fits the copied range.
			ShiftRight(index,end-position);
			while(position<end)
			{
				_buffer[index]=buffer[position];
				index+=1;
				position+=1;
			}
		}
		/// <summary>Removes an entry from the collection.</summary>
		/// <param name="index">The index number of the entry to be removed.</param>
		/// <remarks>All entries shift left by one space beginning at the removed one.</remarks>
		public void Remove(int index)
		{
			// Shifting the following entries down by one overwrites the removed one.
			ShiftLeft(index+1,1);
		}
		/// <summary>Removes one or more entries from the collection.</summary>
		/// <param name="index">The index of the first entry to be removed.</param>
		/// <param name="count">The amount of entries to be removed.</param>
		/// <remarks>All entries shift left by an amount of spaces specified by 'count' parameter beginning
		/// at the removed one.</remarks>
		public void Remove(int index, int count)
		{
			ShiftLeft(index+count,count);
		}
		/// <summary>Clears all entries from the collection.</summary>
		public void Clear()
		{
			// References are released and the size reset, while the capacity stays.
			for(int i=0;i<_size;i+=1)
			{
				_buffer[i]=null;
			}
			_size=0;
		}

		private FontReference[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;
	}
}
