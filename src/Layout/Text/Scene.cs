namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents the content box of an area: its offset in the area and its size.
	/// </summary>
	public class Scene
	{
		#region Private Fields
		private float _left;
		private float _top;
		private float _width;
		private float _height;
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
		#endregion
	}
}
