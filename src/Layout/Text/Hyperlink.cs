namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents the target of a link; text with the same instance forms one link.
	/// </summary>
	public class Hyperlink
	{
		#region Private Fields
		private string _href;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Hyperlink()
			: this(null)
		{
		}

		/// <summary>
		/// Constructs an instance with the specified address.
		/// </summary>
		public Hyperlink(string href)
		{
			_href = href;
		}
		#endregion

		#region Public Properties
		public string HRef
		{
			get
			{
				return _href;
			}
			set
			{
				_href = value;
			}
		}
		#endregion
	}
}
