using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents a horizontal rule: a line across the content width, drawn with the style's pen.
	/// </summary>
	public class HR : Block
	{
		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public HR()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			Utils.GraphicsState state = graphics.State;

			PointF p = ClientToView(0, 0);
			float x = p.X;
			float y = p.Y;

			graphics.SaveClip(x, y, _width, _height);

			DrawBackground(graphics, x, y, _width, _height, _backColor);

			float x1 = x + (_borders.Left.Width / 2) + _paddings.Left;
			float x2 = x + _width - (_borders.Right.Width / 2) - _paddings.Right;
			float top = y + (_borders.Top.Width / 2) + _paddings.Top;
			float bottom = y + _height - (_borders.Bottom.Width / 2) - _paddings.Bottom;
			graphics.Pen = _style.Pen;
			graphics.DrawLine(x1, (top + bottom) / 2, x2, (top + bottom) / 2);

			DrawBorders(graphics, x, y, _width, _height, _borders);

			graphics.RestoreClip();

			graphics.State = state;
		}

		/// <summary>
		/// Measures the height of the rule: the pen's width with the borders and paddings.
		/// </summary>
		public override void Measure(Graphics graphics)
		{
			if (!_heightIsFixed)
			{
				_height = _style.Pen.Width + (_borders.Top.Width / 2) + (_borders.Bottom.Width / 2) + _paddings.Top + _paddings.Bottom;
			}
		}
		#endregion
	}
}
