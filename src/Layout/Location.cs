/*
 * Holds an element's box and rotation as values that only the constructor sets, with no setters,
 * so an instance never changes after it is built and every getter returns what was passed in.
 */
namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents the box and the rotation of an element in its site.
	/// </summary>
	public class Location
	{
		#region Private Fields
		/// <summary>
		/// Left and top are in the site's coordinates; ISite.SiteToView maps such points to the
		/// view.
		/// </summary>
		private float _left;
		private float _top;
		private float _width;
		private float _height;
		private float _rotationAngle;
		/// <summary>
		/// With y down, LeftBottom and RightBottom sit at top plus height.
		/// </summary>
		private RotationBase _rotationBase;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Location(float left, float top, float width, float height, float rotationAngle, RotationBase rotationBase)
		{
			_left = left;
			_top = top;
			_width = width;
			_height = height;
			_rotationAngle = rotationAngle;
			_rotationBase = rotationBase;
		}
		#endregion

		#region Public Properties
		public float Left
		{
			get
			{
				return _left;
			}
		}

		public float Top
		{
			get
			{
				return _top;
			}
		}

		public float Width
		{
			get
			{
				return _width;
			}
		}

		public float Height
		{
			get
			{
				return _height;
			}
		}

		public float RotationAngle
		{
			get
			{
				return _rotationAngle;
			}
		}

		public RotationBase RotationBase
		{
			get
			{
				return _rotationBase;
			}
		}
		#endregion
	}
}
