using System;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
	/// <summary>Draws on a page or template. Coordinates are points from the top-left corner, y down.</summary>
	public class Graphics
	{
		private Arena _arena;

		public Graphics(Arena arena)
		{
			_arena = arena;
		}

		/// <summary>Maps x to PDF space.</summary>
		public float TranslateX(float x)
		{
			return x;
		}

		/// <summary>Maps y (down from the top) to PDF space (up from the bottom).</summary>
		public float TranslateY(float y)
		{
			return _arena.Height - y;
		}

		// vector drawing: issue 3
		public System.Drawing.Pen Pen { set { throw new NotImplementedException("issue 3"); } }
		public System.Drawing.Brush Brush { set { throw new NotImplementedException("issue 3"); } }
		public GraphicsState State { get { throw new NotImplementedException("issue 3"); } set { throw new NotImplementedException("issue 3"); } }
		public void SaveState() { throw new NotImplementedException("issue 3"); }
		public void RestoreState() { throw new NotImplementedException("issue 3"); }
		public void SaveClip(float x, float y, float width, float height) { throw new NotImplementedException("issue 3"); }
		public void RestoreClip() { throw new NotImplementedException("issue 3"); }
		public void RotateAxes(float x, float y, float angle) { throw new NotImplementedException("issue 3"); }
		public void DrawLine(float x1, float y1, float x2, float y2) { throw new NotImplementedException("issue 3"); }
		public void DrawRectangle(float x, float y, float width, float height) { throw new NotImplementedException("issue 3"); }
		public void FillRectangle(float x, float y, float width, float height) { throw new NotImplementedException("issue 3"); }
		public void DrawEllipse(float x, float y, float width, float height) { throw new NotImplementedException("issue 3"); }
		public void FillEllipse(float x, float y, float width, float height) { throw new NotImplementedException("issue 3"); }
		public void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle) { throw new NotImplementedException("issue 3"); }
		public void FillArc(float x, float y, float width, float height, float startAngle, float endAngle) { throw new NotImplementedException("issue 3"); }
		public void DrawPie(float x, float y, float width, float height, float startAngle, float endAngle) { throw new NotImplementedException("issue 3"); }
		public void FillPie(float x, float y, float width, float height, float startAngle, float endAngle) { throw new NotImplementedException("issue 3"); }
		public void DrawChord(float x, float y, float width, float height, float startAngle, float endAngle) { throw new NotImplementedException("issue 3"); }
		public void FillChord(float x, float y, float width, float height, float startAngle, float endAngle) { throw new NotImplementedException("issue 3"); }
		public void StartShape(PaintMode mode) { throw new NotImplementedException("issue 3"); }
		public void MoveTo(float x, float y) { throw new NotImplementedException("issue 3"); }
		public void LineTo(float x, float y) { throw new NotImplementedException("issue 3"); }
		public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3) { throw new NotImplementedException("issue 3"); }
		public void ClosePath() { throw new NotImplementedException("issue 3"); }
		public void EndShape() { throw new NotImplementedException("issue 3"); }
		public void DrawTemplate(Template template, float x, float y, float width, float height) { throw new NotImplementedException("issue 3"); }

		// text: issue 4
		// the current text position (top-left space), where the last text ended; hyperlinks read it too
		private float _textX;
		private float _textY;
		// underline and strikeout started, null when not
		private TextLine _underline;
		private TextLine _strikeout;

		public System.Drawing.Font Font
		{
			set { SetFont(_arena.Font(value, EmbedFonts()), value.SizeInPoints); }
		}

		/// <summary>A LocalFont whose file is not found leaves the current font in place.</summary>
		public LocalFont LocalFont
		{
			set { SetFont(_arena.Font(value, EmbedFonts()), value.Size); }
		}

		/// <summary>Metrics of the current font at its size, in points.</summary>
		public FontMetrics FontMetrics
		{
			get
			{
				GraphicsState state = _arena.State;
				float scale = state.FontSize / 1000;
				return new FontMetrics(state.Font.Ascent * scale, state.Font.Descent * scale, state.Font.Height * scale);
			}
		}

		public float CharSpacing
		{
			set
			{
				if (_arena.State.CharSpacing != value)
				{
					_arena.State.CharSpacing = value;
					OutputStream content = _arena.Stream.Content;
					content.Write(value);
					content.Write(" Tc\n");
				}
			}
		}

		/// <summary>The advance of a char in points, char spacing included.</summary>
		public float CharWidth(char ch)
		{
			GraphicsState state = _arena.State;
			return state.Font.GlyphWidth(ch) * state.FontSize / 1000 + state.CharSpacing;
		}

		public void DrawString(float x, float y, string text)
		{
			DrawSolidString(x, y, text);
		}

		public void DrawSolidString(float x, float y, string text)
		{
			DrawSolidString(x, y, text.ToCharArray(), text.Length);
		}

		public void DrawSolidString(float x, float y, char[] text)
		{
			DrawSolidString(x, y, text, text.Length);
		}

		/// <summary>Draws the first size chars of text with its top-left corner at (x, y): the baseline is at y + ascent.</summary>
		public void DrawSolidString(float x, float y, char[] text, int size)
		{
			GraphicsState state = _arena.State;
			Obmevel.PDF.Font font = state.Font;
			OutputStream content = _arena.Stream.Content;
			TextPosition(x, y);
			content.Write("BT\n");
			content.Write(TranslateX(x));
			content.Write(' ');
			content.Write(TranslateY(y + font.Ascent * state.FontSize / 1000));
			content.Write(" Td\n");
			// one string for each run of chars in the same font reference
			int reference = -1;
			for (int i = 0; i < size; i++)
			{
				int code = font.CharCode(text[i]);
				if (font.ReferenceIndex != reference)
				{
					if (reference >= 0)
					{
						content.Write(") Tj\n");
					}
					reference = font.ReferenceIndex;
					string resource = font.ResourceName();
					if (resource != state.FontResource || state.FontSize != state.FontResourceSize)
					{
						content.Write('/');
						content.Write(resource);
						content.Write(' ');
						content.Write(state.FontSize);
						content.Write(" Tf\n");
						state.FontResource = resource;
						state.FontResourceSize = state.FontSize;
					}
					content.Write('(');
				}
				content.Format = StreamFormat.Escape;
				content.Write((byte)code);
				content.Format = StreamFormat.Default;
				_textX += CharWidth(text[i]);
			}
			if (reference >= 0)
			{
				content.Write(") Tj\n");
			}
			content.Write("ET\n");
		}

		/// <summary>Moves the current text position (top-left space) without drawing.</summary>
		public void TextPosition(float x, float y)
		{
			_textX = x;
			_textY = y;
			PlaceLine(_underline);
			PlaceLine(_strikeout);
		}

		public void ShiftTextPosition(float dx, float dy)
		{
			_textX += dx;
			_textY += dy;
		}

		/// <summary>Underlines from the next text position to the text position at EndUnderline.</summary>
		public void StartUnderline()
		{
			_underline = new TextLine(0.1f);
		}

		public void EndUnderline()
		{
			FillTextLine(_underline);
			_underline = null;
		}

		/// <summary>Strikes out from the next text position to the text position at EndStrikeout.</summary>
		public void StartStrikeout()
		{
			_strikeout = new TextLine(-0.28f);
		}

		public void EndStrikeout()
		{
			FillTextLine(_strikeout);
			_strikeout = null;
		}

		private bool EmbedFonts()
		{
			return (_arena.Document.Options & DocumentOption.EmbedFonts) == DocumentOption.EmbedFonts;
		}

		private void SetFont(Obmevel.PDF.Font font, float size)
		{
			if (font != null)
			{
				_arena.State.Font = font;
				_arena.State.FontSize = size;
			}
		}

		/// <summary>Takes the text state of a state that State is set to.</summary>
		private void ApplyTextState(GraphicsState state)
		{
			SetFont(state.Font, state.FontSize);
			CharSpacing = state.CharSpacing;
		}

		/// <summary>Takes a started line's start from the current text position and font.</summary>
		private void PlaceLine(TextLine line)
		{
			if (line != null && !line.Placed)
			{
				GraphicsState state = _arena.State;
				line.Placed = true;
				line.X = _textX;
				line.Y = _textY + (state.Font.Ascent / 1000 + line.Offset) * state.FontSize;
				line.Thickness = 0.05f * state.FontSize;
			}
		}

		/// <summary>Fills a line in the text colour from its start to the current text position.</summary>
		private void FillTextLine(TextLine line)
		{
			if (line != null && line.Placed && _textX > line.X)
			{
				OutputStream content = _arena.Stream.Content;
				content.Write(TranslateX(line.X));
				content.Write(' ');
				content.Write(TranslateY(line.Y + line.Thickness / 2));
				content.Write(' ');
				content.Write(_textX - line.X);
				content.Write(' ');
				content.Write(line.Thickness);
				content.Write(" re f\n");
			}
		}

		/// <summary>An underline or strikeout: its centre is Offset em below the baseline.</summary>
		private class TextLine
		{
			public float Offset;
			public bool Placed;
			public float X;
			public float Y;
			public float Thickness;

			public TextLine(float offset)
			{
				Offset = offset;
			}
		}

		// images: issue 5
		public void DrawImage(System.Drawing.Image image, float x, float y, float width, float height) { throw new NotImplementedException("issue 5"); }
		public void DrawImage(System.Drawing.Image image, ImageCompressor compressor, float x, float y, float width, float height) { throw new NotImplementedException("issue 5"); }

		// hyperlinks: issue 6
		public void StartHyperlink(string href) { throw new NotImplementedException("issue 6"); }
		public void HyperlinkArea(float x, float y, float width, float height) { throw new NotImplementedException("issue 6"); }
		public void EndHyperlink() { throw new NotImplementedException("issue 6"); }
	}
}
