using System;

namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class LineCollection
    {
        private Line[] _buffer;
        private int _size;
        private int _capacity;
        private int _growCapacity;

        public LineCollection()
            : this(5)
        {

        }

        public LineCollection(int capacity)
        {
            _capacity = capacity;
            _growCapacity = 0;
            _buffer = new Line[capacity];
            _size = 0;
        }

        #region Properties

        //当前内部的数据源
        public Line[] Buffer
        {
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
        public Line this[int index]
        {
            get { return _buffer[index]; }
            set { _buffer[index] = value; }
        }

        #endregion

        #region Private Methods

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

            Line[] values = new Line[_capacity];
            for (int i = 0; i < _size; i++)
            {
                values[i] = _buffer[i];
            }
            _buffer = values;
        }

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

        private void ShiftLeft(int index, int shift)
        {
            int src = index - shift;
            int dst = index;
            int iter;
            int realShift = 0;
            for (iter = src; iter < _size; iter++)
            {
                if (src >= 0 && src < _size && dst >= 0 && dst < _size)
                {
                    _buffer[src] = _buffer[dst];
                    realShift++;
                }
                src++;
                dst++;
            }
            _size = index - shift + realShift;
            if (_size < 0)
                _size = 0;
        }

        #endregion

        public int Add(Line value)
        {
            if (_size >= _capacity)
            {
                Grow();
            }

            _buffer[_size] = value;
            _size++;

            return (_size - 1);
        }

        public void Add(Line[] buffer)
        {
            Add(buffer, 0, buffer.Length);
        }

        public void Add(Line[] buffer, int size)
        {
            Add(buffer, 0, size);
        }

        public void Add(Line[] buffer, int offset, int size)
        {
            int sss = offset;
            int iSize = buffer.Length;
            if (iSize > offset + size)
            {
                iSize = offset + size;
            }
            while (_size + iSize - sss > _capacity)
            {
                Grow();
            }

            while (sss < iSize)
            {
                _buffer[_size] = buffer[sss];
                _size++;
                sss++;
            }
        }

        public void Insert(Line value, int index)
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

        public void Insert(Line[] buffer, int index)
        {
            Insert(buffer, 0, buffer.Length, index);
        }

        public void Insert(Line[] buffer, int size, int index)
        {
            Insert(buffer, 0, size, index);
        }

        public void Insert(Line[] buffer, int offset, int size, int index)
        {
            if (index >= _size)
            {
                Add(buffer, offset, size);
                return;
            }

            int sss = offset;
            int iSize = buffer.Length;
            if (iSize > offset + size)
            {
                iSize = offset + size;
            }
            while (_size + iSize - sss > _capacity)
            {
                Grow();
            }

            ShiftRight(index, iSize - sss);

            while (sss < iSize)
            {
                _buffer[index] = buffer[sss];
                index++;
                sss++;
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
            for (int i = 0; i < _size; i++)
            {
                _buffer[i] = null;
            }
            _size = 0;
        }
    }
}
