using Obmevel.PDF.Utils;
using Obmevel.PDF.Layout;
using Obmevel.PDF.Layout.Shape;
using Obmevel.PDF.Layout.Text;
using Obmevel.PDF.Layout.Table;

namespace Obmevel.PDF.Layout.Table
{
	/// <summary>
	/// Represents a cell in a table.
	/// </summary>
	public class Cell : Group
	{
		#region Private Fields
		/// <summary>
		/// Row.AddCell sets this to the owning table. A cell built directly keeps null.
		/// </summary>
		private Table _table;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Cell()
		{
			_table = null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the parent layout of the block.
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
		#endregion
	}
}
