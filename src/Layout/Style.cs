using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents the font, pen, brush and spacings an element is drawn with.
	/// </summary>
	public class Style
	{
		#region Private Fields
		private System.Drawing.Font _font;
		private Utils.LocalFont _localFont;
		private Brush _brush;
		private Pen _pen;
		private FontVariant _fontVariant;
		private float _charSpacing;
		private float _wordSpacing;
		private float _tabSpacing;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Style()
		{
			_font = null;
			_localFont = null;
			_brush = null;
			_pen = null;
			_fontVariant = FontVariant.None;
			_charSpacing = 0;
			_wordSpacing = 0;
			_tabSpacing = 0;
		}
		#endregion

		#region Public Properties
		public System.Drawing.Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
			}
		}

		/// <summary>
		/// Gets or sets the local font; it is used instead of Font when set.
		/// </summary>
		public Utils.LocalFont LocalFont
		{
			get
			{
				return _localFont;
			}
			set
			{
				_localFont = value;
			}
		}

		public Brush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				_brush = value;
			}
		}

		public Pen Pen
		{
			get
			{
				return _pen;
			}
			set
			{
				_pen = value;
			}
		}

		public FontVariant FontVariant
		{
			get
			{
				return _fontVariant;
			}
			set
			{
				_fontVariant = value;
			}
		}

		public float CharSpacing
		{
			get
			{
				return _charSpacing;
			}
			set
			{
				_charSpacing = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of a space; 0 keeps the font's.
		/// </summary>
		public float WordSpacing
		{
			get
			{
				return _wordSpacing;
			}
			set
			{
				_wordSpacing = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of a tab; 0 keeps the font's.
		/// </summary>
		public float TabSpacing
		{
			get
			{
				return _tabSpacing;
			}
			set
			{
				_tabSpacing = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Creates a copy of the style.
		/// </summary>
		public Style Clone()
		{
			Style style = (Style)MemberwiseClone();
			// the copy owns its pen and brush, so that changing them changes no other style
			style._pen = _pen != null ? (Pen)_pen.Clone() : null;
			style._brush = _brush != null ? (Brush)_brush.Clone() : null;
			return style;
		}
		#endregion
	}
}
