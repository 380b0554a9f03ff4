/*
 * Growable array list of Unit references, which Line uses to hold its units in left-to-right
 * order. Elements fill the first Size slots of a buffer whose length is the capacity. Add and
 * Insert call Grow for a larger copy when it is full. Insert opens gaps with ShiftRight, and
 * Remove closes them with ShiftLeft.
 */
using System;

namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class UnitCollection
    {
        private Unit[] _buffer;
        private int _size;
        private int _capacity;
        /// <summary>
        /// Zero makes Grow double the capacity; any other value is added on each growth step.
        /// </summary>
        private int _growCapacity;

        public UnitCollection()
            : this(10)
        {

        }

        public UnitCollection(int capacity)
        {
            _capacity = capacity;
            _growCapacity = 0;
            _buffer = new Unit[capacity];
            _size = 0;
        }

        #region Properties

        //当前内部的数据源
        public Unit[] Buffer
        {
            // Grow replaces this array, so a reference taken earlier stops tracking the
            // collection; only indices below Size hold units.
            get { return _buffer; }
        }

        //当前数据集合中的有效元素个数
        public int Size
        {
            get { return _size; }
        }

        //当前数据集合的生长量
        public int GrowCapacity
        {
            get { return _growCapacity; }
            set { _growCapacity = value; }
        }

        //索引器
        public Unit this[int index]
        {
            get { return _buffer[index]; }
            set { _buffer[index] = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: the default capacity 10 becomes 20, capacity 0 becomes 1, and with GrowCapacity
        /// 5, 10 becomes 15; only the first Size elements are copied.
        /// </summary>
        private void Grow()
        {
            if (_growCapacity == 0)
            {
                _capacity += _capacity > 0 ? _capacity : 1;
            }
            else
            {
                _capacity += _growCapacity;
            }

            Unit[] values = new Unit[_capacity];
            for (int i = 0; i < _size; i++)
            {
                values[i] = _buffer[i];
            }
            _buffer = values;
        }

        /// <summary>
        /// Moves the elements from index to the end right by shift, last one first so nothing is
        /// overwritten before it is copied, and nulls vacated slots. Example: Size 3, index 1,
        /// shift 2 moves slot 2 to 4 and 1 to 3, giving Size 5. Callers must grow the buffer first.
        /// </summary>
        private void ShiftRight(int index, int shift)
        {
            int iShiftIndex = 0;
            while (_size - iShiftIndex > index)
            {
                iShiftIndex++;
                _buffer[_size + shift - iShiftIndex] = _buffer[_size - iShiftIndex];
                _buffer[_size - iShiftIndex] = null;
            }
            _size += shift;
        }

        /// <summary>
        /// Copies the elements from index onward down by shift and sets Size to index minus shift
        /// plus the number copied. Example: Size 6 and Remove(2, 3) call ShiftLeft(5, 3), which
        /// copies slot 5 to 2, giving Size 3.
        /// </summary>
        private void ShiftLeft(int index, int shift)
        {
            int dst = index - shift;
            int src = index;
            int iter;
            int realShift = 0;
            for (iter = dst; iter < _size; iter++)
            {
                if (dst >= 0 && dst < _size && src >= 0 && src < _size)
                {
                    _buffer[dst] = _buffer[src];
                    realShift++;
                }
                dst++;
                src++;
            }
            _size = index - shift + realShift;
            if (_size < 0)
                _size = 0;
        }

        #endregion

        public int Add(Unit value)
        {
            if (_size >= _capacity)
            {
                Grow();
            }

            _buffer[_size] = value;
            _size++;

            return (_size - 1);
        }

        public void Add(Unit[] buffer)
        {
            Add(buffer, 0, buffer.Length);
        }

        public void Add(Unit[] buffer, int size)
        {
            Add(buffer, 0, size);
        }

        /// <summary>
        /// The range stops at the end of the source array, e.g. a 6-element source with offset 4
        /// and size 8 copies indices 4 and 5; Grow repeats until the range fits.
        /// </summary>
        public void Add(Unit[] buffer, int offset, int size)
        {
            int src = offset;
            int end = buffer.Length;
            if (end > offset + size)
            {
                end = offset + size;
            }
            while (_size + end - src > _capacity)
            {
                Grow();
            }

            while (src < end)
            {
                _buffer[_size] = buffer[src];
                _size++;
                src++;
            }
        }

        public void Insert(Unit value, int index)
        {
            if (index >= _size)
            {
                Add(value);
                return;
            }

            if (_size >= _capacity)
            {
                Grow();
            }

            ShiftRight(index, 1);
            _buffer[index] = value;
        }

        public void Insert(Unit[] buffer, int index)
        {
            Insert(buffer, 0, buffer.Length, index);
        }

        public void Insert(Unit[] buffer, int size, int index)
        {
            Insert(buffer, 0, size, index);
        }

        public void Insert(Unit[] buffer, int offset, int size, int index)
        {
            if (index >= _size)
            {
                Add(buffer, offset, size);
                return;
            }

            int src = offset;
            int end = buffer.Length;
            if (end > offset + size)
            {
                end = offset + size;
            }
            while (_size + end - src > _capacity)
            {
                Grow();
            }

            // Opens a gap as wide as the clamped range, which the loop then fills in order.
            ShiftRight(index, end - src);

            while (src < end)
            {
                _buffer[index] = buffer[src];
                index++;
                src++;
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

        /// <summary>
        /// Nulls the used slots so their references are released; the buffer and capacity are kept.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < _size; i++)
            {
                _buffer[i] = null;
            }
            _size = 0;
        }
    }
}
