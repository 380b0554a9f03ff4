using System.Drawing;

namespace Obmevel.PDF.Layout.List
{
    using Font = System.Drawing.Font;

    /// <summary>
    /// One entry of a List. Its content blocks are shifted right by the list's bullet indent, and
    /// the bullet is drawn in that indent beside the first block.
    /// </summary>
    public class Item : Group
    {
        #region Private fields

        private List _list;
        private int _index;

        #endregion

        public Item()
        {
            _list = null;
            _index = 0;
        }

        #region Public properties

        public List List
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clips to the item's own rectangle, then draws background, content and borders. The
        /// graphics state saved here is restored at the end, so the font and brush set for the
        /// bullet do not carry over to later items.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            Utils.GraphicsState GS = graphics.State;

            PointF p = ClientToView(0, 0);
            float x = p.X;
            float y = p.Y;

            // Устанавливаем область отсечения
            graphics.SaveClip(x, y, _width, _height);

            // Заливка фона
            DrawBackground(graphics, x, y, _width, _height, _backColor);

            // Текст
            for (int i = 0, LI = _content.Size; i < LI; i++)
            {
                // An item with no content blocks draws no bullet, because the bullet is tied to
                // block 0.
                Block block = _content[i];
                // Рисование буллтов первой строки
                if (i == 0)
                {
                    // block.Top already includes the block's top spacing, so the bullet lines up
                    // with the first block rather than with the item's top edge.
                    float y2 = y + block.Top;
                    // The shown number is the position plus StartNumber. With StartNumber 1, the
                    // third item (Index 2) shows 3. Index is assigned by List.Draw just before
                    // this call.
                    int index = _index + _list.StartNumber;
                    DrawBullet(graphics, _list.Bullets, x, y2, index);
                }
                block.Draw(graphics);
            }

            // Рисование бордюров
            DrawBorders(graphics, x, y, _width, _height, _borders);

            // Снимаем отсечку области отрисовки
            graphics.RestoreClip();

            graphics.State = GS;
        }

        /// <summary>
        /// Stacks the content blocks vertically. Each block starts after the bullet indent, half
        /// the left border width, the left padding and its own left spacing.
        /// </summary>
        public override void Measure(Graphics graphics)
        {
            float x = 0;
            float y = (_borders.Top.Width / 2) + _paddings.Top;

            #region Независимые по горизонтали элементы

            for (int i = 0, LI = _content.Size; i < LI; i++)
            {
                Block block = _content[i];

                x = _list.Bullets.Indent + (_borders.Left.Width / 2) + _paddings.Left + block.Spacings.Left;
                y += block.Spacings.Top;
                block.Left = x;
                block.Top = y;

                // Задаём ширину блока
                if (!block.WidthIsFixed)
                {
                    // Example: width 200, indent 20, left and right borders of 2 (1 counted each),
                    // paddings of 5 and spacings of 0 give 200-20-1-1-5-5 = 168. A WidthPercentage
                    // of 50 then gives 84.
                    float width = _width - _list.Bullets.Indent - (_borders.Left.Width / 2) - (_borders.Right.Width / 2) - _paddings.Left - _paddings.Right - block.Spacings.Left - block.Spacings.Right;
                    block.Width = width * block.WidthPercentage / 100.0f;
                }

                // Position and width are assigned before Measure, so the block measures against
                // its final width.
                block.Measure(graphics);
                y += block.Height + block.Spacings.Bottom;
            }

            #endregion

            y += (_borders.Bottom.Width / 2) + _paddings.Bottom;

            // Задаём высоту блока
            if (!_heightIsFixed)
            {
                // A fixed height is left untouched, and content taller than it is cut by the clip
                // in Draw.
                _height = y;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Picks the font from the bullet style, preferring LocalFont over Font, and falls back to
        /// the default text style when the bullets have none. Underline and strikeout follow the
        /// font style. Symbol types draw a single char; numbered types draw a formatted string.
        /// </summary>
        private static void DrawBullet(Graphics graphics, Bullets bullets, float x, float y, int number)
        {
            Style style = bullets.Style;
            if (style == null)
            {
                style = Text.Text.DefaultStyle;
            }

            Utils.LocalFont localFont = style.LocalFont;
            Font font = style.Font;
            FontStyle fontStyle = FontStyle.Regular;

            if (localFont != null)
            {
                graphics.LocalFont = localFont;
                fontStyle = localFont.Style;
            }
            else
            {
                graphics.Font = font;
                fontStyle = font.Style;
            }

            // Underline and strikeout are ended unconditionally at the end of this method, so the
            // decoration covers only the bullet.
            if ((fontStyle & FontStyle.Underline) == FontStyle.Underline)
            {
                graphics.StartUnderline();
            }

            if ((fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                graphics.StartStrikeout();
            }

            graphics.Brush = style.Brush;

            x += bullets.OffsetX;
            y += bullets.OffsetY;

            char[] glyph = new char[1];
            bool graphicBullet = false;

            switch (bullets.Type)
            {
                case BulletType.BlackCircle:
                    glyph[0] = '●';
                    graphicBullet = true;
                    break;
                case BulletType.WhiteCircle:
                    glyph[0] = '○';
                    graphicBullet = true;
                    break;
                case BulletType.BlackSquare:
                    glyph[0] = '■';
                    graphicBullet = true;
                    break;
                case BulletType.WhiteSquare:
                    glyph[0] = '□';
                    graphicBullet = true;
                    break;
                case BulletType.Asterisk:
                    glyph[0] = '*';
                    graphicBullet = true;
                    break;
                case BulletType.Custom:
                    // The cast keeps one UTF-16 code unit, so a custom bullet is always a single
                    // char.
                    glyph[0] = (char)bullets.Glyph;
                    graphicBullet = true;
                    break;
            }

            if (graphicBullet)
            {
                graphics.DrawSolidString(x, y, glyph);
            }
            else
            {
                string str = "";
                switch (bullets.Type)
                {
                    case BulletType.Decimal:
                        // Number 3 gives "3.". Letter and Roman forms end in ")" instead, and
                        // their upper-case variants are the lower-case conversion upper-cased.
                        str = number.ToString() + ".";
                        break;
                    case BulletType.SmallLetters:
                        str = Obmevel.Utils.Misc.Converter.ToLetterNumber(number) + ")";
                        break;
                    case BulletType.BigLetters:
                        str = Obmevel.Utils.Misc.Converter.ToLetterNumber(number).ToUpper() + ")";
                        break;
                    case BulletType.SmallRoman:
                        str = Obmevel.Utils.Misc.Converter.ToRomanNumber(number) + ")";
                        break;
                    case BulletType.BigRoman:
                        str = Obmevel.Utils.Misc.Converter.ToRomanNumber(number).ToUpper() + ")";
                        break;
                }
                graphics.DrawSolidString(x, y, str);
            }

            graphics.EndUnderline();
            graphics.EndStrikeout();
        }

        #endregion
    }

	/// <summary>
	/// Array-backed list of items. Size counts the used slots; capacity is the buffer length.
	/// </summary>
	public class ItemCollection
	{
		#region Private fields

		private Item[] _buffer;
		private int _size;
		private int _capacity;
		private int _growCapacity;

		#endregion

		public ItemCollection() : this(10)
		{
		}

		/// <summary>
		/// Creates new collection with defined capacity
		/// </summary>
		/// <param name="capacity"> Capacity </param>
		public ItemCollection(int capacity)
		{
			// A capacity of 0 is accepted; the first Grow then makes it 1.
			_capacity = capacity;
			_growCapacity = 0;
			_buffer = new Item[capacity];
			_size = 0;
		}

		/// <summary>
		/// Elements buffer
		/// </summary>
		public Item[] Buffer
		{
			// Returns the internal array itself, including slots past Size. Grow replaces the
			// array, so a reference held across an Add or Insert may no longer be the live buffer.
			get
			{
				return _buffer;
			}
		}

		/// <summary>
		/// Size of collection
		/// </summary>
		public int Size
		{
			get
			{
				return _size;
			}
		}

		/// <summary>
		/// Grow capacity of collection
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
		/// Индексатор коллекции
		/// </summary>
		/// <param name="index"> Индекс элемента </param>
		public Item this[int index]
		{
			get
			{
				return _buffer[index];
			}
			set
			{
				_buffer[index] = value;
			}
		}

		#region Internal grow methods

		/// <summary>
		/// Увеличение размера буфера
		/// </summary>
		private void Grow()
		{
			// Определяемся на сколько увеличить капасити
			if (_growCapacity == 0)
			{
				// With GrowCapacity 0 the capacity doubles (10 → 20, 0 → 1); otherwise it rises by
				// GrowCapacity per call. Multi-element callers loop until the new elements fit.
				_capacity = _capacity + (_capacity > 0 ? _capacity : 1);
			}
			else
			{
				_capacity = _capacity + _growCapacity;
			}

			// Создаём новый буфер и копируем в него данные
			Item[] newBuffer = new Item[_capacity];
			for (int i = 0; i < _size; i++)
			{
				newBuffer[i] = _buffer[i];
			}
			_buffer = newBuffer;
		}

		#endregion

		#region Internal shift methods

		/// <summary>
		/// Сдвиг хвоста на N вправо
		/// </summary>
		/// <param name="index"> Индекс начала сдвигаемых элементов </param>
		/// <param name="shift"> На сколько сдвигать </param>
		private void ShiftRight(int index, int shift)
		{
			// Сдвигаем
			int ii = 0;
			// Copies from the last element down to index, back to front, so no element is
			// overwritten before it moves. Example: size 5, index 2, shift 1 moves 4→5, 3→4, 2→3.
			// The caller must have grown the buffer to at least Size + shift first.
			while (_size - ii > index)
			{
				ii++;
				_buffer[_size + shift - ii] = _buffer[_size - ii];
				_buffer[_size - ii] = null; // Признак элемента за пределами коллекции
			}
			_size += shift;
		}

		/// <summary>
		/// Сдвиг хвоста на N влево
		/// </summary>
		/// <param name="index"> Индекс начала сдвигаемых элементов </param>
		/// <param name="shift"> На сколько сдвигать </param>
		private void ShiftLeft(int index, int shift)
		{
			// Moves the elements from index onward down by shift; only pairs inside 0..Size-1 are
			// copied. Example: size 5, ShiftLeft(2, 1) copies 2..4 into 1..3, giving count 3 and
			// size 2-1+3 = 4.
			int ii = index - shift;
			int jj = index;
			int N = ii;
			int count = 0;
			for (; N < _size; N++)
			{
				if ((ii >= 0) && (ii < _size) && (jj >= 0) && (jj < _size))
				{
					_buffer[ii] = _buffer[jj];
					count++;
				}
				ii++;
				jj++;
			}

			// Уменьшаем размер коллекции
			// Если перегружаем вызов, из работы функции, всегда вычисляем
			// новый размер
			_size = index - shift + count;

			// Коррекция размера при удалении не существующего элемента (за пределами коллекции)
			if (_size < 0)
			{
				_size = 0;
			}
		}

		#endregion

		/// <summary>
		/// Добавление элемента в коллекцию
		/// </summary>
		/// <param name="value"> Добавляемый элемент </param>
		/// <returns> Индекс добавленного элемента в коллекции </returns>
		public int Add(Item value)
		{
			// Контроль и автоувеличение емкости коллекции
			if (_size >= _capacity)
			{
				Grow();
			}

			_buffer[_size] = value;
			_size++;

			// Index of the new element, which is always the last slot.
			return _size - 1;
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		public void Add(Item[] buffer)
		{
			Add(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		public void Add(Item[] buffer, int size)
		{
			Add(buffer, 0, size);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="offset">
		///		Смещение относительно первого добавляемого элемента буфера 
		///		до первого не добавляемого
		/// </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		public void Add(Item[] buffer, int offset, int size)
		{
			// Индексы буфера
			int index = offset;
			// The range is clipped to the source array. Offset 2, size 10 and a length of 5 copy
			// elements 2..4 only.
			int lastIndex = buffer.Length;

			// Ограничение индекса доступными элементами
			if (lastIndex > offset + size)
			{
				lastIndex = offset + size;
			}

			// Контроль и автоувеличение емкости коллекции
			while (_size + lastIndex - index > _capacity)
			{
				Grow();
			}

			// Добавление элементов в коллекцию
			for (; index < lastIndex; index++)
			{
				_buffer[_size] = buffer[index];
				_size++;
			}
		}

		/// <summary>
		/// Добавление элемента в коллекцию на указанный индекс
		/// </summary>
		/// <param name="value"> Добавляемый элемент </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Item value, int index)
		{
			// Если число элементов меньше индекса - вызывается add
			if (index >= _size)
			{
				// An index at or past the end appends, so inserting never leaves gaps.
				Add(value);

				return;
			}

			// Контроль и автоувеличение емкости коллекции
			if (_size >= _capacity)
			{
				Grow();
			}

			ShiftRight(index, 1);
			_buffer[index] = value;
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию на указанный индекс
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Item[] buffer, int index)
		{
			Insert(buffer, 0, buffer.Length, index);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию на указанный индекс
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Item[] buffer, int size, int index)
		{
			Insert(buffer, 0, size, index);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию на указанный индекс
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Item[] buffer, int offset, int size, int index)
		{
			// Если число элементов меньше индекса - вызывается add
			if (index >= _size)
			{
				Add(buffer, offset, size);

				return;
			}

			// Индексы буфера
			int i = offset;
			int lastIndex = buffer.Length;

			// Ограничение индекса доступными элементами
			if (lastIndex > offset + size)
			{
				lastIndex = offset + size;
			}

			// Контроль и автоувеличение емкости коллекции
			while (_size + lastIndex - i > _capacity)
			{
				Grow();
			}

			// Opens a gap of lastIndex-i slots at index; the loop below fills it in source order.
			ShiftRight(index, lastIndex - i);

			// Добавление элементов в коллекцию
			for (; i < lastIndex; i++)
			{
				_buffer[index] = buffer[i];
				index++;
			}
		}

		/// <summary>
		/// Удаление элемента из коллекции
		/// </summary>
		/// <param name="index"> Индекс удаляемого элемента </param>
		public void Remove(int index)
		{
			// Removing index means shifting everything after it one slot left.
			ShiftLeft(index + 1, 1);
		}

		/// <summary>
		/// Удаление нескольких элементов из коллекции
		/// </summary>
		/// <param name="index"> Индекс первого удаляемого элемента </param>
		/// <param name="count"> Количество удаляемых элементов </param>
		public void Remove(int index, int count)
		{
			// Example: Remove(1, 2) on size 5 moves elements 3..4 to 1..2, leaving size 3.
			ShiftLeft(index + count, count);
		}

		/// <summary>
		/// Очищает список, удаляет из списка все элементы.
		/// </summary>
		public void Clear()
		{
			// Clears only the used slots; capacity and buffer are kept for reuse.
			for (int i = 0; i < _size; i++)
			{
				_buffer[i] = null;
			}
			_size = 0;
		}
	}
}
