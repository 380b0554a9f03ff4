namespace Obmevel.PDF.Layout.Shape.Commands
{
	/// <summary>
	/// Base of the path commands. Each subclass sets _type in its constructor, so Type names the
	/// concrete class without a type test.
	/// </summary>
	public class Command
	{
		#region Protected fields

		protected CommandType _type;

		#endregion

		public Command()
		{
			_type = CommandType.Default;
		}

		#region Public properties

		public CommandType Type
		{
			get
			{
				return _type;
			}
		}

		#endregion
	}

	public class ClosePath : Command
	{
		public ClosePath()
		{
			_type = CommandType.ClosePath;
		}
	}

	/// <summary>
	/// Growable array of commands. Only the first Size slots of Buffer are in use and Buffer.Length
	/// can be larger, so loop to Size, not to Buffer.Length.
	/// </summary>
	public class CommandCollection
	{
		#region Private fields

		private Command[] _buffer;
		private int _size;
		private int _capacity;
		/// <summary>
		/// Zero means the capacity doubles on each growth. A positive value is added instead.
		/// </summary>
		private int _growCapacity;

		#endregion

		public CommandCollection() : this(10)
		{
		}

		/// <summary>
		/// Creates new collection with defined capacity
		/// </summary>
		/// <param name="capacity"> Capacity </param>
		public CommandCollection(int capacity)
		{
			_capacity = capacity;
			_growCapacity = 0;
			_buffer = new Command[capacity];
			_size = 0;
		}

		/// <summary>
		/// Elements buffer
		/// </summary>
		public Command[] Buffer
		{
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
		public Command this[int index]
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
				// Doubling uses 1 as the step from an empty capacity, so a collection built with
				// capacity 0 can still grow: 0 → 1 → 2 → 4, and 10 → 20.
				_capacity = _capacity + (_capacity > 0 ? _capacity : 1);
			}
			else
			{
				// With GrowCapacity 5, a capacity of 10 becomes 15.
				_capacity = _capacity + _growCapacity;
			}

			// Создаём новый буфер и копируем в него данные
			Command[] newBuffer = new Command[_capacity];
			// Only the first _size slots are copied. The rest of the new array stays null.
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
			// Moves the tail [index, _size) up by shift, starting from the end so no element is
			// overwritten before it is copied. The caller must already have room for _size +
			// shift. Example: size 4, index 1, shift 2 moves slots 3, 2, 1 to 5, 4, 3, leaves
			// slots 1 and 2 null for the caller to fill, and sets size to 6.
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
			// Moves every element from index onward down by shift, over the shift slots just
			// before index. Copies that would fall outside [0, _size) are skipped. Example: on
			// size 5, Remove(1) calls ShiftLeft(2, 1), which copies slots 2, 3, 4 to 1, 2, 3.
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
		public int Add(Command value)
		{
			// Контроль и автоувеличение емкости коллекции
			if (_size >= _capacity)
			{
				// One call adds at least one slot when GrowCapacity is not negative, which is all
				// a single element needs.
				Grow();
			}

			_buffer[_size] = value;
			_size++;

			// The returned index is the Size before the call.
			return _size - 1;
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		public void Add(Command[] buffer)
		{
			Add(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		public void Add(Command[] buffer, int size)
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
		public void Add(Command[] buffer, int offset, int size)
		{
			// Индексы буфера
			int index = offset;
			// The range is cut at the end of the source array, so a size past it copies only what
			// is there. For a source of length 4, offset 1 and size 10 add items 1 to 3.
			int lastIndex = buffer.Length;

			// Ограничение индекса доступными элементами
			if (lastIndex > offset + size)
			{
				lastIndex = offset + size;
			}

			// Контроль и автоувеличение емкости коллекции
			while (_size + lastIndex - index > _capacity)
			{
				// Grow runs repeatedly because one step may not make room for the whole range.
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
		public void Insert(Command value, int index)
		{
			// Если число элементов меньше индекса - вызывается add
			if (index >= _size)
			{
				// An index at or past the end appends, so no gap of nulls is left. The element
				// then lands at Size, not at index.
				Add(value);

				return;
			}

			// Контроль и автоувеличение емкости коллекции
			if (_size >= _capacity)
			{
				Grow();
			}

			// ShiftRight opens slot index and raises Size by one. The next line fills that slot.
			ShiftRight(index, 1);
			_buffer[index] = value;
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию на указанный индекс
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Command[] buffer, int index)
		{
			Insert(buffer, 0, buffer.Length, index);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию на указанный индекс
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Command[] buffer, int size, int index)
		{
			Insert(buffer, 0, size, index);
		}

		/// <summary>
		/// Добавление нескольких элементов в коллекцию на указанный индекс
		/// </summary>
		/// <param name="buffer"> Добавляемые элементы </param>
		/// <param name="size"> Количество добавляемых элементов </param>
		/// <param name="index"> Индекс добавляемого элемента </param>
		public void Insert(Command[] buffer, int offset, int size, int index)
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

			// Opens a gap of lastIndex - i slots at index, which the loop below fills in source
			// order.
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
			ShiftLeft(index + 1, 1);
		}

		/// <summary>
		/// Удаление нескольких элементов из коллекции
		/// </summary>
		/// <param name="index"> Индекс первого удаляемого элемента </param>
		/// <param name="count"> Количество удаляемых элементов </param>
		public void Remove(int index, int count)
		{
			// The tail begins at index + count and is moved down over the removed range.
			ShiftLeft(index + count, count);
		}

		/// <summary>
		/// Очищает список, удаляет из списка все элементы.
		/// </summary>
		public void Clear()
		{
			// Used slots are nulled so the commands can be collected. Capacity is kept.
			for (int i = 0; i < _size; i++)
			{
				_buffer[i] = null;
			}
			_size = 0;
		}
	}

	public class CurveTo : Command
	{
		#region Private fields

		private float _x1;
		private float _y1;
		private float _x2;
		private float _y2;
		private float _x3;
		private float _y3;

		#endregion

		public CurveTo() : this(0, 0, 0, 0, 0, 0)
		{
		}

		public CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			_type = CommandType.CurveTo;
			_x1 = x1;
			_y1 = y1;
			_x2 = x2;
			_y2 = y2;
			_x3 = x3;
			_y3 = y3;
		}

		#region Public properties

		public float X1
		{
			get
			{
				return _x1;
			}
			set
			{
				_x1 = value;
			}
		}

		public float Y1
		{
			get
			{
				return _y1;
			}
			set
			{
				_y1 = value;
			}
		}

		public float X2
		{
			get
			{
				return _x2;
			}
			set
			{
				_x2 = value;
			}
		}

		public float Y2
		{
			get
			{
				return _y2;
			}
			set
			{
				_y2 = value;
			}
		}

		public float X3
		{
			get
			{
				return _x3;
			}
			set
			{
				_x3 = value;
			}
		}

		public float Y3
		{
			get
			{
				return _y3;
			}
			set
			{
				_y3 = value;
			}
		}
		#endregion
	}

	public class LineTo : Command
	{
		#region Private fields

		private float _x;
		private float _y;

		#endregion

		public LineTo() : this(0, 0)
		{
		}

		public LineTo(float x, float y)
		{
			_type = CommandType.LineTo;
			_x = x;
			_y = y;
		}

		#region Public properties

		public float X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		public float Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		#endregion
	}

	public class MoveTo : Command
	{
		#region Private fields

		private float _x;
		private float _y;

		#endregion

		public MoveTo() : this(0, 0)
		{
		}

		public MoveTo(float x, float y)
		{
			_type = CommandType.MoveTo;
			_x = x;
			_y = y;
		}

		#region Public properties

		public float X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		public float Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		#endregion

	}
}
