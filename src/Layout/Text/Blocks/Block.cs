namespace Obmevel.PDF.Layout.Text.Blocks
{
	/// <summary>
	/// Represents a block.
	/// </summary>
	public class Block
	{
		#region Proected Properties
		protected float _width;
		protected float _height;
		protected float _ascent;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Block()
		{
			// Width, height and ascent start at zero. Nothing in this class keeps them consistent
			// with one another.
			_width = 0;
			_height = 0;
			_ascent = 0;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the width of the block.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the height of the block.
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
		/// Gets or sets the ascent of the block.
		/// </summary>
		public float Ascent
		{
			get
			{
				return _ascent;
			}
			set
			{
				_ascent = value;
			}
		}
		#endregion
	}
}
