/*
 * Lays out the items of a list as a vertical stack and draws them. AddItem creates each Item
 * already linked to this list, so the item can read Bullets and StartNumber when it draws its
 * marker. Measure must run before Draw, because it gives every item its Left, Top and Width and
 * then measures it. Draw gives each item its position index just before drawing it, and the item
 * adds StartNumber to that index to get the number it shows. DropLayout clears cached sizes in
 * every item before clearing the list's own.
 */
using System.Drawing;

using Obmevel.Utils;

namespace Obmevel.PDF.Layout.List
{
    public class List : Block
    {
        #region Private fields

        /// <summary>
        /// Marker settings shared by every item of this list; the property has only a getter, so
        /// callers change this object in place.
        /// </summary>
        private Bullets _bullets;
        private int _startNumber;
        private float _interval;
        private Color _itemColor;

        private ItemCollection _items;

        #endregion

        public List()
        {
            _bullets = new Bullets();
            // Item.Draw adds this to the item's zero-based index, so with 1 the first item shows
            // 1.
            _startNumber = 1;
            // Extra vertical gap that Measure puts between neighbouring items, never after the
            // last one.
            _interval = 0f;
            // AddItem copies this into each new item's BackColor, so a later change leaves items
            // already added unchanged.
            _itemColor = Color.Transparent;

            _items = new ItemCollection();
        }

        #region Public properties

        public Bullets Bullets
        {
            get
            {
                return _bullets;
            }
        }

        public int StartNumber
        {
            get
            {
                return _startNumber;
            }
            set
            {
                _startNumber = value;
            }
        }

        public float Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
            }
        }

        public Color ItemColor
        {
            get
            {
                return _itemColor;
            }
            set
            {
                _itemColor = value;
            }
        }

        public ItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        #endregion

        #region Public methods

        public Item AddItem()
        {
            Item item = new Item();
            item.Parent = this;
            item.List = this;
            // Item.Measure sizes its own children through the same WidthPercentage rule used here.
            item.WidthPercentage = 100.0f;
            item.BackColor = _itemColor;
            _items.Add(item);
            return item;
        }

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

            for (int i = 0, LI = _items.Size; i < LI; i++)
            {
                Item item = _items[i];
                // The index is set on every draw, so inserting or removing items renumbers them.
                // With StartNumber 1, the item at position 2 shows 3.
                item.Index = i;
                item.Draw(graphics);
            }

            // Рисование бордюров
            DrawBorders(graphics, x, y, _width, _height, _borders);

            // Снимаем отсечку области отрисовки
            graphics.RestoreClip();

            graphics.State = GS;
        }

        public override void Measure(Graphics graphics)
        {
            float x = 0;
            // Borders are centred on the block edge, so only half of the top border width lies
            // inside the content area.
            float y = (_borders.Top.Width / 2) + _paddings.Top;

            #region Независимые по горизонтали элементы

            for (int i = 0, LI = _items.Size; i < LI; i++)
            {
                Item item = _items[i];

                x = (_borders.Left.Width / 2) + _paddings.Left + item.Spacings.Left;
                y += item.Spacings.Top;
                item.Left = x;
                item.Top = y;

                // Gives each item the full inner width. Example: width 200, borders 2 on each
                // side, paddings 5 on each side and no spacings give 200 - 1 - 1 - 5 - 5 = 188.
                item.Width = _width - (_borders.Left.Width / 2) - (_borders.Right.Width / 2) - _paddings.Left - _paddings.Right - item.Spacings.Left - item.Spacings.Right;
                item.Measure(graphics);
                y += item.Height + item.Spacings.Bottom;

                // The interval is added only between items. With 3 items it is added twice.
                if (i < LI - 1)
                {
                    y += _interval;
                }
            }

            #endregion

            y += (_borders.Bottom.Width / 2) + _paddings.Bottom;

            // Задаём высоту блока
            if (!_heightIsFixed)
            {
                // A fixed height is kept even when the measured content is taller or shorter.
                _height = y;
            }
        }

        /// <summary>
        /// Сброс кэширванных размеров блоков
        /// </summary>
        public override void DropLayout()
        {
            // Children are reset first, and base.DropLayout then resets the list itself.
            for (int i = 0, LI = _items.Size; i < LI; i++)
            {
                Item block = _items[i];
                block.DropLayout();
            }
            base.DropLayout();
        }

        #endregion
    }
}
