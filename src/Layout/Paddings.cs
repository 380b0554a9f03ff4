namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents the space between a block's border and its content.
	/// </summary>
	public class Paddings
	{
		#region Private Fields
		private float _left;
		private float _top;
		private float _right;
		private float _bottom;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Paddings()
		{
			_left = 0;
			_top = 0;
			_right = 0;
			_bottom = 0;
		}
		#endregion

		#region Public Properties
		public float Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}

		public float Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}

		public float Right
		{
			get
			{
				return _right;
			}
			set
			{
				_right = value;
			}
		}

		public float Bottom
		{
			get
			{
				return _bottom;
			}
			set
			{
				_bottom = value;
			}
		}

		/// <summary>
		/// Copies the four values of the given paddings.
		/// </summary>
		public Paddings Value
		{
			set
			{
				_left = value.Left;
				_top = value.Top;
				_right = value.Right;
				_bottom = value.Bottom;
			}
		}
		#endregion
	}
}
