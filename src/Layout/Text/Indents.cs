namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents the indents of the lines of a text.
	/// </summary>
	public class Indents
	{
		#region Private Fields
		private float _first;
		private float _left;
		private float _right;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Indents()
		{
			_first = 0;
			_left = 0;
			_right = 0;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the extra indent of the first line.
		/// </summary>
		public float First
		{
			get
			{
				return _first;
			}
			set
			{
				_first = value;
			}
		}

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
		#endregion
	}
}
