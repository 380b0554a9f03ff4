using System;
using System.Drawing;

namespace Obmevel.PDF.Utils
{
	/// <summary>A TrueType font that the library finds by family name and style in the system's font folders.</summary>
	public class LocalFont
	{
		private string _name;
		private FontStyle _style;
		private float _size;

		public LocalFont(string name, FontStyle style, float size)
		{
			_name = name;
			_style = style;
			_size = size;
		}

		public string Name
		{
			get { return _name; }
		}

		public FontStyle Style
		{
			get { return _style; }
		}

		public float Size
		{
			get { return _size; }
		}
	}

	/// <summary>Metrics of a font at its size, in points; Descent is positive below the baseline.</summary>
	public class FontMetrics
	{
		private float _ascent;
		private float _descent;
		private float _height;

		public FontMetrics(float ascent, float descent, float height)
		{
			_ascent = ascent;
			_descent = descent;
			_height = height;
		}

		public float Ascent
		{
			get { return _ascent; }
		}

		public float Descent
		{
			get { return _descent; }
		}

		public float Height
		{
			get { return _height; }
		}
	}
}
