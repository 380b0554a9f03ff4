using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents one side of a block's border.
	/// </summary>
	public class Border
	{
		#region Private Fields
		private float _width;
		private Color _color;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Border()
		{
			_width = 0;
			_color = Color.Black;
		}
		#endregion

		#region Public Properties
		public float Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Represents the four sides of a block's border.
	/// </summary>
	public class Borders
	{
		#region Private Fields
		private Border _left;
		private Border _top;
		private Border _right;
		private Border _bottom;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Borders()
		{
			_left = new Border();
			_top = new Border();
			_right = new Border();
			_bottom = new Border();
		}
		#endregion

		#region Public Properties
		public Border Left
		{
			get
			{
				return _left;
			}
		}

		public Border Top
		{
			get
			{
				return _top;
			}
		}

		public Border Right
		{
			get
			{
				return _right;
			}
		}

		public Border Bottom
		{
			get
			{
				return _bottom;
			}
		}

		/// <summary>
		/// Copies the widths and colours of the given borders.
		/// </summary>
		public Borders Value
		{
			set
			{
				_left.Width = value.Left.Width;
				_left.Color = value.Left.Color;
				_top.Width = value.Top.Width;
				_top.Color = value.Top.Color;
				_right.Width = value.Right.Width;
				_right.Color = value.Right.Color;
				_bottom.Width = value.Bottom.Width;
				_bottom.Color = value.Bottom.Color;
			}
		}
		#endregion
	}
}
