namespace Obmevel.PDF.Utils
{
	/// <summary>The drawing state that Graphics tracks and that SaveState keeps.</summary>
	public class GraphicsState
	{
		private System.Drawing.Pen _pen;
		private System.Drawing.Brush _brush;
		private Obmevel.PDF.ExtGState _extGState;

		public GraphicsState()
		{
			// These are shared instances from Pens and Brushes. Assign a new pen or brush rather
			// than changing their properties.
			_pen = System.Drawing.Pens.Black;
			_brush = System.Drawing.Brushes.Black;
			_extGState = null;
		}

		/// <summary>The pen in effect; black, 1 point wide (the PDF default) until one is set.</summary>
		public System.Drawing.Pen Pen { get { return _pen; } set { _pen = value; } }

		/// <summary>The brush in effect; black (the PDF default) until one is set.</summary>
		public System.Drawing.Brush Brush { get { return _brush; } set { _brush = value; } }

		/// <summary>The opacity parameters in effect; null while nothing was set (opaque).</summary>
		public Obmevel.PDF.ExtGState ExtGState { get { return _extGState; } set { _extGState = value; } }

		public int StrokeAlpha
		{
			get { return _pen.Color.A; }
		}

		public int FillAlpha
		{
			get
			{
				System.Drawing.SolidBrush solid = _brush as System.Drawing.SolidBrush;
				// Brushes other than SolidBrush count as fully opaque, 255.
				return solid == null ? 255 : solid.Color.A;
			}
		}

		public GraphicsState Clone()
		{
			// This is a shallow copy. Pen, brush, ExtGState and font objects are shared with the
			// saved state, so replace them rather than mutate them. Value fields declared below
			// are copied too.
			return (GraphicsState)MemberwiseClone();
		}

		// text: the current font and size, the char spacing set with Tc,
		// and the font resource and size last set with Tf
		private Obmevel.PDF.Font _font;
		private float _fontSize;
		private float _charSpacing;
		private string _fontResource;
		private float _fontResourceSize;

		public Obmevel.PDF.Font Font { get { return _font; } set { _font = value; } }
		public float FontSize { get { return _fontSize; } set { _fontSize = value; } }
		public float CharSpacing { get { return _charSpacing; } set { _charSpacing = value; } }
		public string FontResource { get { return _fontResource; } set { _fontResource = value; } }
		public float FontResourceSize { get { return _fontResourceSize; } set { _fontResourceSize = value; } }
	}
}
