using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents an image block, drawn at its content width with the image's aspect ratio.
	/// </summary>
	public class Image : Block
	{
		#region Private Fields
		private System.Drawing.Image _internalImage;
		private Utils.ImageCompressor _compressor;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Image()
		{
			_internalImage = null;
			_compressor = null;
		}
		#endregion

		#region Public Properties
		public System.Drawing.Image InternalImage
		{
			get
			{
				return _internalImage;
			}
			set
			{
				_internalImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the compressor of the image; null uses the document's default.
		/// </summary>
		public Utils.ImageCompressor Compressor
		{
			get
			{
				return _compressor;
			}
			set
			{
				_compressor = value;
			}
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

			float ix = x + (_borders.Left.Width / 2) + _paddings.Left;
			float iy = y + (_borders.Top.Width / 2) + _paddings.Top;
			float iw = _width - (_borders.Left.Width / 2) - (_borders.Right.Width / 2) - _paddings.Left - _paddings.Right;
			float ih = _height - (_borders.Top.Width / 2) - (_borders.Bottom.Width / 2) - _paddings.Top - _paddings.Bottom;
			if (_compressor == null)
			{
				graphics.DrawImage(_internalImage, ix, iy, iw, ih);
			}
			else
			{
				graphics.DrawImage(_internalImage, _compressor, ix, iy, iw, ih);
			}

			DrawBorders(graphics, x, y, _width, _height, _borders);

			graphics.RestoreClip();

			graphics.State = state;
		}

		/// <summary>
		/// Measures the height of the block from the image's aspect ratio.
		/// </summary>
		public override void Measure(Graphics graphics)
		{
			if (!_heightIsFixed)
			{
				float width = _width - (_borders.Left.Width / 2) - (_borders.Right.Width / 2) - _paddings.Left - _paddings.Right;
				_height = width * _internalImage.Height / _internalImage.Width + (_borders.Top.Width / 2) + (_borders.Bottom.Width / 2) + _paddings.Top + _paddings.Bottom;
			}
		}
		#endregion
	}
}
