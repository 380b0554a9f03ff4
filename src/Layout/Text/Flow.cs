using System;

namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents a text poured through several areas.
	/// </summary>
	public class Flow
	{
		#region Private Fields
		private TextAlignment _alignment;
		private float _interval;
		private Indents _indents;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Flow()
		{
			_alignment = TextAlignment.Left;
			_interval = 0;
			_indents = new Indents();
		}
		#endregion

		#region Public Properties
		public TextAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				_alignment = value;
			}
		}

		/// <summary>
		/// Gets or sets the space between lines.
		/// </summary>
		public float Interval
		{
			get
			{
				return _interval;
			}
			set
			{
				_interval = value;
			}
		}

		public Indents Indents
		{
			get
			{
				return _indents;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Fills the lines of each area from where the last one stopped.
		/// </summary>
		public void Measure(Graphics graphics)
		{
			throw new NotImplementedException("issue 9");
		}
		#endregion
	}
}
