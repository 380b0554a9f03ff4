using Obmevel.Utils.Text;

namespace Obmevel.PDF.Layout.Text.Blocks
{
	/// <summary>
	/// Represents a brick witch is a group of atoms which are with the same style and link.
	/// </summary>
	public class Brick : Block
	{
		#region Private Fields
		private StringBuffer _text;
		private Style _style;
		private Hyperlink _hyperlink;
		#endregion
		
		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Brick()
		{
			// A brick starts with an empty text buffer and a null style and hyperlink. Atoms are
			// grouped into one brick only when they share the same style and link.
			_text = new StringBuffer();
			_style = null;
			_hyperlink = null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the text of the brick.
		/// </summary>
		public StringBuffer Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the brick.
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
		/// Gets or sets the hyperlink of the brick.
		/// </summary>
		public Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
			set
			{
				_hyperlink = value;
			}
		}
		#endregion
	}
}
