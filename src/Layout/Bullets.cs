namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents the bullets of a list.
	/// </summary>
	public class Bullets
	{
		#region Private Fields
		private BulletType _type;
		private Style _style;
		private float _indent;
		private float _offsetX;
		private float _offsetY;
		private int _glyph;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Bullets()
		{
			_type = BulletType.BlackCircle;
			_style = null;
			// room for a bullet or a short number in the default 12-point style
			_indent = 24;
			_offsetX = 0;
			_offsetY = 0;
			_glyph = 0;
		}
		#endregion

		#region Public Properties
		public BulletType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the bullets; null draws them in the default text style.
		/// </summary>
		public Style Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
			}
		}

		/// <summary>
		/// Gets or sets the width kept left of the item content for the bullet.
		/// </summary>
		public float Indent
		{
			get
			{
				return _indent;
			}
			set
			{
				_indent = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal offset of the bullet from the item's top-left corner.
		/// </summary>
		public float OffsetX
		{
			get
			{
				return _offsetX;
			}
			set
			{
				_offsetX = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical offset of the bullet from the item's top-left corner.
		/// </summary>
		public float OffsetY
		{
			get
			{
				return _offsetY;
			}
			set
			{
				_offsetY = value;
			}
		}

		/// <summary>
		/// Gets or sets the character drawn by a Custom bullet.
		/// </summary>
		public int Glyph
		{
			get
			{
				return _glyph;
			}
			set
			{
				_glyph = value;
			}
		}
		#endregion
	}
}
