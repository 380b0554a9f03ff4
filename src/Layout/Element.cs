namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents an element of a layout: a block or an item of a shape.
	/// </summary>
	public abstract class Element
	{
		#region Protected Fields
		protected ISite _site;
		protected Style _style;
		protected bool _fill;
		protected bool _stroke;
		protected float _rotationAngle;
		protected RotationBase _rotationBase;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Element()
		{
			_site = null;
			_style = Text.Text.DefaultStyle.Clone();
			_fill = false;
			_stroke = true;
			_rotationAngle = 0;
			_rotationBase = RotationBase.LeftTop;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the site the element is placed in.
		/// </summary>
		public ISite Site
		{
			get
			{
				return _site;
			}
			set
			{
				_site = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the element.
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
		/// Gets or sets a value if the element is filled with the style's brush.
		/// </summary>
		public bool Fill
		{
			get
			{
				return _fill;
			}
			set
			{
				_fill = value;
			}
		}

		/// <summary>
		/// Gets or sets a value if the element is stroked with the style's pen.
		/// </summary>
		public bool Stroke
		{
			get
			{
				return _stroke;
			}
			set
			{
				_stroke = value;
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle of the element, in degrees.
		/// </summary>
		public float RotationAngle
		{
			get
			{
				return _rotationAngle;
			}
			set
			{
				_rotationAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the point of the element the rotation turns around.
		/// </summary>
		public RotationBase RotationBase
		{
			get
			{
				return _rotationBase;
			}
			set
			{
				_rotationBase = value;
			}
		}

		/// <summary>
		/// Gets the location of the element in the site.
		/// </summary>
		public abstract Location Location
		{
			get;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public virtual void Draw(Graphics graphics)
		{
		}

		/// <summary>
		/// Measures the height of the element.
		/// </summary>
		public virtual void Measure(Graphics graphics)
		{
		}

		/// <summary>
		/// Drops calculated layout data.
		/// </summary>
		public virtual void DropLayout()
		{
		}
		#endregion
	}
}
