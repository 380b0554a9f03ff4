using System.Drawing;

namespace Obmevel.PDF.Layout.Grid
{
	/// <summary>
	/// Represents a grid block; it draws its box (background and borders).
	/// </summary>
	public class Grid : Block
	{
		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Grid()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			Obmevel.PDF.Utils.GraphicsState state = graphics.State;

			PointF p = ClientToView(0, 0);
			float x = p.X;
			float y = p.Y;

			graphics.SaveClip(x, y, _width, _height);

			DrawBackground(graphics, x, y, _width, _height, _backColor);
			DrawBorders(graphics, x, y, _width, _height, _borders);

			graphics.RestoreClip();

			graphics.State = state;
		}
		#endregion
	}
}
