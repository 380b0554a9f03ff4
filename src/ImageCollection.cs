/*
 * Keeps Images in a growable array, where _buffer holds the elements in slots 0 to _size-1 and
 * _capacity tracks the array length. Adds and inserts call Grow until the new elements fit;
 * inserts then use ShiftRight to open a gap. Removals close the gap with ShiftLeft, which also
 * recomputes _size. Growth doubles the capacity unless GrowCapacity sets a fixed step.
 */
namespace Obmevel.PDF
{
    /// <summary>
    /// 图片集合
    /// </summary>
    public class ImageCollection
    {
        private Image[] _buffer;
        private int _size;
        /// <summary>
        /// Length of _buffer; Grow keeps the two in step.
        /// </summary>
        private int _capacity;
        /// <summary>
        /// Zero means double on growth; any other value is added to the capacity each time.
        /// </summary>
        private int _growCapacity;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ImageCollection()
            : this(10) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="capacity">容量</param>
        public ImageCollection(int capacity)
        {
            _capacity = capacity;
            _growCapacity = 0;
            _buffer = new Image[capacity];
            _size = 0;
        }

        /// <summary>
        /// 缓冲区
        /// </summary>
        public Image[] Buffer
        {
            // The backing array itself, which may be longer than Size; slots from Size on are not
            // elements.
            get { return _buffer; }
        }

        /// <summary>
        /// 缓冲区大小
        /// </summary>
        public int Size
        {
            get { return _size; }
        }

        /// <summary>
        /// 容器增长容量<br />
        /// 默认为2倍增长
        /// </summary>
        public int GrowCapacity
        {
            get { return _growCapacity; }
            set { _growCapacity = value; }
        }

        /// <summary>
        /// 索引器
        /// </summary>
        /// <param name="index">索引</param>
        /// <returns>值</returns>
        public Image this[int index]
        {
            // Indexes the backing array directly, so any index below the capacity is accepted, not
            // just those below Size.
            get { return _buffer[index]; }
            set { _buffer[index] = value; }
        }

        private void Grow()
        {
            if (_growCapacity == 0)
            {
                // Doubling, with an empty array going to 1: 10 becomes 20 and 0 becomes 1, while
                // with GrowCapacity 5, 10 becomes 15.
                _capacity += _capacity > 0 ? _capacity : 1;
            }
            else
            {
                _capacity += _growCapacity;
            }
            Image[] buffer = new Image[_capacity];
            // Only the live elements are copied; later slots stay null.
            for (int i = 0; i < _size; ++i)
            {
                buffer[i] = _buffer[i];
            }
            _buffer = buffer;
        }

        private void ShiftRight(int index, int shift)
        {
            int distance = 0;
            // Walks from the last element backward so each element moves before its target slot is
            // overwritten; callers must first ensure room for _size + shift. E.g. size 3, index 1,
            // shift 2 moves slot 2 to 4 and slot 1 to 3, then nulls slots 1 and 2.
            while (_size - distance > index)
            {
                ++distance;
                _buffer[_size + shift - distance] = _buffer[_size - distance];
                _buffer[_size - distance] = null;
            }
            _size += shift;
        }

        private void ShiftLeft(int index, int shift)
        {
            // Copies elements from index onward down to index - shift, skipping any source or
            // target outside the live range; count is how many moved.
            int dst = index - shift;
            int src = index;
            int count = 0;
            for (; dst < _size; ++dst)
            {
                if (dst >= 0 && dst < _size && src >= 0 && src < _size)
                {
                    _buffer[dst] = _buffer[src];
                    ++count;
                }
                ++src;
            }
            // The new size is the start of the gap plus the moved elements, e.g. size 5, index 3,
            // shift 2 copies slots 3 and 4 to 1 and 2, giving 1 + 2 = 3; an index past the end
            // copies nothing and just truncates.
            _size = index - shift + count;
            // Clamped for removals that would start before slot 0.
            if (_size < 0)
            {
                _size = 0;
            }
        }

        /// <summary>
        /// 添加元素
        /// </summary>
        /// <param name="value">元素</param>
        /// <returns>索引</returns>
        public int Add(Image value)
        {
            if (_size >= _capacity)
            {
                Grow();
            }
            _buffer[_size] = value;
            ++_size;
            return _size - 1;
        }

        /// <summary>
        /// 添加元素缓冲区
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        public void Add(Image[] buffer)
        {
            Add(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// 添加元素缓冲区
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="size">缓冲区大小</param>
        public void Add(Image[] buffer, int size)
        {
            Add(buffer, 0, size);
        }

        /// <summary>
        /// 添加元素缓冲区
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="offset">缓冲区偏移量</param>
        /// <param name="size">元素数量</param>
        public void Add(Image[] buffer, int offset, int size)
        {
            int src = offset;
            int end = buffer.Length;
            // The range is clipped to the end of the source array, so an oversized size reads only
            // what exists.
            if (end > offset + size)
            {
                end = offset + size;
            }
            // Grows as often as needed, since one growth step may not fit a large range.
            while (_size + end - src > _capacity)
            {
                Grow();
            }
            for (; src < end; ++src)
            {
                _buffer[_size] = buffer[src];
                ++_size;
            }
        }

        /// <summary>
        /// 在指定位置插入指定元素
        /// </summary>
        /// <param name="value">元素</param>
        /// <param name="index">索引</param>
        public void Insert(Image value, int index)
        {
            // An index at or past the end appends instead of shifting.
            if (index >= _size)
            {
                Add(value);
                return;
            }
            if (_size >= _capacity)
            {
                Grow();
            }
            // Moves slots from index to the end up by one and raises _size, then the new value
            // fills the gap.
            ShiftRight(index, 1);
            _buffer[index] = value;
        }

        /// <summary>
        /// 在指定位置插入指定元素缓冲区
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="index">索引</param>
        public void Insert(Image[] buffer, int index)
        {
            Insert(buffer, 0, buffer.Length, index);
        }

        /// <summary>
        /// 在指定位置插入指定元素缓冲区
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="size">缓冲区大小</param>
        /// <param name="index">索引</param>
        public void Insert(Image[] buffer, int size, int index)
        {
            Insert(buffer, 0, size, index);
        }

        /// <summary>
        /// 在指定位置插入指定元素的缓冲区
        /// </summary>
        /// <param name="buffer">缓冲区</param>
        /// <param name="offset">缓冲区偏移量</param>
        /// <param name="size">元素数量</param>
        /// <param name="index">索引</param>
        public void Insert(Image[] buffer, int offset, int size, int index)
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
            // Opens a gap as wide as the clipped range, then copies the range into it in order.
            ShiftRight(index, end - src);
            for (; src < end; ++src)
            {
                _buffer[index] = buffer[src];
                ++index;
            }
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="index">索引</param>
        public void Remove(int index)
        {
            // Pulls everything after index down by one, e.g. size 5, Remove(1) moves slots 2-4 to
            // 1-3 and leaves size 4.
            ShiftLeft(index + 1, 1);
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="count">数量</param>
        public void Remove(int index, int count)
        {
            // Removes count elements starting at index; a range running past the end truncates the
            // collection at index.
            ShiftLeft(index + count, count);
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < _size; ++i)
            {
                // References are cleared so the backing array no longer keeps the removed images
                // reachable.
                _buffer[i] = null;
            }
            _size = 0;
        }
    }
}
