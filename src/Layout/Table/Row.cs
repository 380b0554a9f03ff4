using System.Drawing;
using Obmevel.PDF.Layout;

namespace Obmevel.PDF.Layout.Table
{
	/// <summary>
	/// Represents a table row.
	/// </summary>
	public class Row
	{
		#region Private Fields
		private Table _table;
		private float _height;
		private bool _heightIsFixed;
		private float _topSpacing;
		private float _bottomSpacing;
		/// <summary>
		/// Cells are created through AddCell, which applies the table's cell defaults.
		/// </summary>
		private CellCollection _cells;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Row()
		{
			_table = null;
			_height = 0.0f;
			_heightIsFixed = false;
			_topSpacing = 0.0f;
			_bottomSpacing = 0.0f;
			_cells = new CellCollection();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the parent layout of the row.
		/// </summary>
		public Table Table
		{
			get
			{
				return _table;
			}
			set
			{
				_table = value;
			}
		}

		/// <summary>
		/// Gets or snets the height of the row.
		/// </summary>
		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		/// <summary>
		/// Gets or sets a vlue if the height is fixed.
		/// </summary>
		public bool HeightIsFixed
		{
			get
			{
				return _heightIsFixed;
			}
			set
			{
				_heightIsFixed = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical space with the top element.
		/// </summary>
		public float TopSpacing
		{
			get
			{
				return _topSpacing;
			}
			set
			{
				_topSpacing = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical space with the bottom element.
		/// </summary>
		public float BottomSpacing
		{
			get
			{
				return _bottomSpacing;
			}
			set
			{
				_bottomSpacing = value;
			}
		}

		/// <summary>
		/// Gets the cells in the row.
		/// </summary>
		public CellCollection Cells
		{
			get
			{
				return _cells;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds a cell in the row.
		/// </summary>
		public Cell AddCell()
		{
			Cell c = new Cell();
			// The row must belong to a table, as Table.AddRow arranges. With a null table, the
			// reads below throw NullReferenceException.
			c.Parent = _table;
			c.Table = _table;
			c.WidthPercentage = 100;
			// The table's current cell spacings, borders, paddings and color are applied when the
			// cell is created.
			c.Spacings.Value = _table.CellSpacings;
			c.Borders.Value = _table.CellBorders;
			c.Paddings.Value = _table.CellPaddings;
			c.BackColor = _table.CellColor;
			_cells.Add(c);
			return c;
		}

		/// <summary>
		/// Drops calculated layout date.
		/// </summary>
		public void DropLayout()
		{
			// A fixed height is kept. Otherwise the height is reset to 0 so that Table.Measure
			// recomputes it from the cells.
			if (!_heightIsFixed)
			{
				_height = 0.0f;
			}

			for (int i = 0, j = _cells.Size; i < j; i++)
			{
				Cell cell = _cells[i];
				cell.DropLayout();
			}
		}
		#endregion
	}
}
