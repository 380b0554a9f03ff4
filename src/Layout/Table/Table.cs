using System.Drawing;
using Obmevel.PDF.Utils;
using Obmevel.PDF.Layout.Text;

namespace Obmevel.PDF.Layout.Table
{
	/// <summary>
	/// Represents a table.
	/// </summary>
	public class Table : Block
	{
		#region Private Fields
		private Spacings _cellSpacings;
		private Borders _cellBorders;
		private Paddings _cellPaddings;
		private Color _cellColor;
		/// <summary>
		/// Rows are laid out top to bottom in this order by Measure.
		/// </summary>
		RowCollection _rows;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Table()
		{
			_cellSpacings = new Spacings();
			_cellBorders = new Borders();
			_cellPaddings = new Paddings();
			_cellColor = Color.Transparent;
			_rows = new RowCollection();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the spacings of the cells in the table.
		/// </summary>
		public Spacings CellSpacings
		{
			get
			{
				return _cellSpacings;
			}
		}

		/// <summary>
		/// Gets the borders of the cells in the table.
		/// </summary>
		public Borders CellBorders
		{
			get
			{
				return _cellBorders;
			}
		}

		/// <summary>
		/// Gets the paddings of the cells in the table.
		/// </summary>
		public Paddings CellPaddings
		{
			get
			{
				return _cellPaddings;
			}
		}

		/// <summary>
		/// Gets or sets the backgruond color of the cells in the table.
		/// </summary>
		public Color CellColor
		{
			get
			{
				return _cellColor;
			}
			set
			{
				_cellColor = value;
			}
		}

		/// <summary>
		/// Gets the rows in the table.
		/// </summary>
		public RowCollection Rows
		{
			get
			{
				return _rows;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds a row in the table.
		/// </summary>
		public Row AddRow()
		{
			Row row = new Row();
			// The table is set before the row is returned, because Row.AddCell reads the cell
			// defaults from it.
			row.Table = this;
			_rows.Add(row);
			return row;
		}

		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			Obmevel.PDF.Utils.GraphicsState state = graphics.State;

			PointF tableOffset = ClientToView(0, 0);
			float tableX = tableOffset.X;
			float tableY = tableOffset.Y;

			graphics.SaveClip(tableX, tableY, _width, _height);

			Block.DrawBackground(graphics, tableX, tableY, _width, _height, _backColor);
			// Cells draw themselves at the Left and Top values set by Measure.
			for (int i = 0, j = _rows.Size; i < j; i++)
			{
				Row row = _rows[i];
				CellCollection cells = row.Cells;
				for (int m = 0, n = cells.Size; m < n; m++)
				{
					Cell cell =  cells[m];
					cell.Draw(graphics);
				}
			}
			Block.DrawBorders(graphics, tableX, tableY, _width, _height, _borders);

			graphics.RestoreClip();

			graphics.State = state;
		}

		/// <summary>
		/// Measures the height of the element.
		/// </summary>
		public override void Measure(Graphics graphics)
		{
			float elementX = 0;

			// The first row starts below half the top border width and the top padding.
			float offsetY = _borders.Top.Width / 2 + _paddings.Top;

			float widthTotal = _width - _borders.Left.Width / 2 - _borders.Right.Width / 2 - _paddings.Left - _paddings.Right;

			float cellHeight = 0;
			for (int i = 0, j = _rows.Size; i < j; i++)
			{
				Row row = _rows[i];

				CellCollection cells = row.Cells;

				elementX = _borders.Left.Width / 2 + _paddings.Left;
				offsetY = offsetY + row.TopSpacing;

				float computedWidth = 0;
				float computedHeight = 0;
				float cellPercentageTotal = 0;
				float cellWidthTotal = 0;

				int m = 0;
				int n = cells.Size;
				for (; m < n; m++)
				{
					Cell cell = cells[m];
					// The first pass adds up the spacings and fixed widths, and the percentages of
					// the cells without a fixed width.
					computedWidth += (cell.Spacings.Left + cell.Spacings.Right);
					if (cell.WidthIsFixed)
					{
						computedWidth += cell.Width;
					}
					else
					{
						cellPercentageTotal += cell.WidthPercentage;
					}
				}
				cellWidthTotal = widthTotal - computedWidth;
				if (cellWidthTotal < 0)
				{
					cellWidthTotal = 0;
				}
				// With no percentages, 100 is used so the division below never divides by zero.
				if (cellPercentageTotal <= 0)
				{
					cellPercentageTotal = 100;
				}
				
				m = 0;
				for (; m < n; m++)
				{
					Cell cell = cells[m];
					elementX += cell.Spacings.Left;
					cell.Left = elementX;
					cell.Top = offsetY + cell.Spacings.Top;

					if (!cell.WidthIsFixed)
					{
						// The remaining width is shared in proportion to the percentages. For
						// example, with 200 left, cells at 30 and 30 percent each get 100.
						cell.Width = (cellWidthTotal / cellPercentageTotal) * cell.WidthPercentage;
					}
					cell.Measure(graphics);

					cellHeight = cell.Height + cell.Spacings.Top + cell.Spacings.Bottom;
					if (computedHeight < cellHeight)
					{
						computedHeight = cellHeight;
					}

					elementX += cell.Width + cell.Spacings.Right;
				}

				// A fixed row height overrides the tallest cell.
				if (row.HeightIsFixed)
				{
					computedHeight = row.Height;
				}
				else
				{
					row.Height = computedHeight;
				}
				m = 0;
				for (; m < n; m++)
				{
					Cell cell = cells[m];
					// Every cell is set to the row height less its own spacings. Align runs only
					// after that final height is known.
					cell.Height = computedHeight - cell.Spacings.Top - cell.Spacings.Bottom;
					cell.Align();
				}

				offsetY = offsetY + row.Height + row.BottomSpacing;
			}

			// The table height includes half the bottom border width and the bottom padding,
			// unless the height is fixed.
			offsetY = offsetY + _borders.Bottom.Width / 2 + _paddings.Bottom;
			if (!_heightIsFixed)
			{
				_height = offsetY;
			}
		}

		/// <summary>
		/// Drops calculated layout date.
		/// </summary>
		public override void DropLayout()
		{
			for (int i = 0, j = _rows.Size; i < j; i++)
			{
				Row row = _rows[i];
				row.DropLayout();
			}
			base.DropLayout();
		}
		#endregion
	}
}
