/*
 * Holds the six numbers of a PDF transformation matrix and does no arithmetic with them; a point
 * (x, y) maps to (a x + c y + e, b x + d y + f).
 */
namespace Obmevel.PDF.Utils
{
	/// <summary>A transformation [a b c d e f].</summary>
	public class Matrix
	{
		private float _xScale;
		private float _rotate;
		private float _skew;
		private float _yScale;
		private float _xPos;
		private float _yPos;

		/// <summary>
		/// The arguments come in the order a, b, c, d, e, f, whatever the parameter names suggest.
		/// </summary>
		public Matrix(float xScale, float rotate, float skew, float yScale, float xPos, float yPos)
		{
			_xScale = xScale;
			_rotate = rotate;
			_skew = skew;
			_yScale = yScale;
			_xPos = xPos;
			_yPos = yPos;
		}

		public float XScale { get { return _xScale; } set { _xScale = value; } }
		public float Rotate { get { return _rotate; } set { _rotate = value; } }
		public float Skew { get { return _skew; } set { _skew = value; } }
		public float YScale { get { return _yScale; } set { _yScale = value; } }
		public float XPos { get { return _xPos; } set { _xPos = value; } }
		public float YPos { get { return _yPos; } set { _yPos = value; } }
	}
}
