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
			// Flips the y axis against the arena height: with a height of 842, y 100 becomes 742.
			return _arena.Height - y;
		}

		// vector drawing
		private PaintMode _paintMode;

		/// <summary>Sets the stroke colour, width, dash, cap and join.</summary>
		public System.Drawing.Pen Pen
		{
			set
			{
				_arena.State.Pen = value;
				OutputStream content = _arena.Stream.Content;
				WriteColor(value.Color);
				content.Write("RG ");
				content.Write(value.Width);
				content.Write(" w ");
				// PDF cap codes are 0 butt, 1 round and 2 square; any other cap gives 0. Only
				// StartCap is read.
				content.Write(value.StartCap == System.Drawing.Drawing2D.LineCap.Round ? 1 : value.StartCap == System.Drawing.Drawing2D.LineCap.Square ? 2 : 0);
				content.Write(" J ");
				content.Write(value.LineJoin == System.Drawing.Drawing2D.LineJoin.Round ? 1 : value.LineJoin == System.Drawing.Drawing2D.LineJoin.Bevel ? 2 : 0);
				content.Write(" j [");
				if (value.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				{
					foreach (float dash in value.DashPattern)
					{
						// DashPattern is in pen widths and the PDF dash array in points: width 2
						// and {3, 1} give [6 2 ].
						content.Write(dash * value.Width);
						content.Write(' ');
					}
				}
				// A solid pen leaves the array empty, which PDF draws as a solid line.
				content.Write("] 0 d\n");
				// Runs after the colour operators because RG and rg carry no alpha.
				ApplyOpacity();
			}
		}

		/// <summary>Sets the fill: a colour, or a shading pattern for a LinearGradientBrush.</summary>
		public System.Drawing.Brush Brush
		{
			set
			{
				_arena.State.Brush = value;
				OutputStream content = _arena.Stream.Content;
				System.Drawing.SolidBrush solid = value as System.Drawing.SolidBrush;
				if (solid != null)
				{
					WriteColor(solid.Color);
					content.Write("rg\n");
				}
				else
				{
					Pattern pattern = _arena.Pattern(value);
					// A brush that gives no pattern writes no fill operator.
					if (pattern != null)
					{
						// the pattern keeps the brush's coordinates (top-left, y down): map them to PDF space
						pattern.Matrix.YScale = -1;
						pattern.Matrix.XPos = TranslateX(0);
						pattern.Matrix.YPos = TranslateY(0);
						content.Write("/Pattern cs /");
						content.Write(pattern.ResourceName());
						content.Write(" scn\n");
					}
				}
				ApplyOpacity();
			}
		}

		/// <summary>Gets a copy of the drawing state, or sets one back (its pen, brush and font are applied again).</summary>
		public GraphicsState State
		{
			// Gives a clone, so changes to the returned state do not reach the live one.
			get { return _arena.State.Clone(); }
			set
			{
				Pen = value.Pen;
				Brush = value.Brush;
				ApplyTextState(value);
			}
		}

		public void SaveState()
		{
			_arena.Stream.Content.Write("q\n");
			// The q and the saved state are pushed together, so each Q in RestoreState matches one
			// q.
			_arena.SaveState(_arena.State.Clone());
		}

		/// <summary>Restores the last saved state; with none saved, does nothing.</summary>
		public void RestoreState()
		{
			GraphicsState state = _arena.State;
			// When RestoreState returns the current state, nothing was saved, and no Q is written,
			// so q and Q stay balanced.
			if (_arena.RestoreState() != state)
			{
				_arena.Stream.Content.Write("Q\n");
			}
		}

		/// <summary>Saves the state and clips drawing to the rectangle until RestoreClip.</summary>
		public void SaveClip(float x, float y, float width, float height)
		{
			SaveState();
			Rectangle(x, y, width, height);
			// W n clips to the rectangle and ends the path without painting it; the Q from
			// RestoreClip removes the clip.
			_arena.Stream.Content.Write("W n\n");
		}

		public void RestoreClip()
		{
			RestoreState();
		}

		/// <summary>Rotates the axes about (x, y) by angle degrees, clockwise on the page.</summary>
		public void RotateAxes(float x, float y, float angle)
		{
			OutputStream content = _arena.Stream.Content;
			double radians = angle * Math.PI / 180;
			float cos = (float)Math.Cos(radians);
			float sin = (float)Math.Sin(radians);
			float px = TranslateX(x);
			float py = TranslateY(y);
			content.Write(cos);
			content.Write(' ');
			content.Write(-sin);
			content.Write(' ');
			content.Write(sin);
			content.Write(' ');
			content.Write(cos);
			content.Write(' ');
			// The translation is p minus the rotation of p, so (x, y) maps to itself: x' = cos·px
			// + sin·py + (px − cos·px − sin·py) = px.
			content.Write(px - cos * px - sin * py);
			content.Write(' ');
			content.Write(py + sin * px - cos * py);
			content.Write(" cm\n");
		}

		public void DrawLine(float x1, float y1, float x2, float y2)
		{
			MoveTo(x1, y1);
			LineTo(x2, y2);
			Paint(false, false);
		}

		public void DrawRectangle(float x, float y, float width, float height)
		{
			Rectangle(x, y, width, height);
			Paint(false, false);
		}

		public void FillRectangle(float x, float y, float width, float height)
		{
			Rectangle(x, y, width, height);
			Paint(true, false);
		}

		public void DrawEllipse(float x, float y, float width, float height)
		{
			// A full 360 degrees gives four curves; the h written by Paint closes the outline.
			Arc(x, y, width, height, 0, 360, "m\n");
			Paint(false, true);
		}

		public void FillEllipse(float x, float y, float width, float height)
		{
			Arc(x, y, width, height, 0, 360, "m\n");
			Paint(true, true);
		}

		// Angles are in degrees, clockwise from the x axis (y down); endAngle is where the arc ends.
		public void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			Arc(x, y, width, height, startAngle, endAngle, "m\n");
			Paint(false, false);
		}

		public void FillArc(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			Arc(x, y, width, height, startAngle, endAngle, "m\n");
			Paint(true, false);
		}

		public void DrawPie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			Pie(x, y, width, height, startAngle, endAngle);
			Paint(false, true);
		}

		public void FillPie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			Pie(x, y, width, height, startAngle, endAngle);
			Paint(true, true);
		}

		public void DrawChord(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			// Closing joins the two arc ends with a straight line, which makes the chord.
			Arc(x, y, width, height, startAngle, endAngle, "m\n");
			Paint(false, true);
		}

		public void FillChord(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			Arc(x, y, width, height, startAngle, endAngle, "m\n");
			Paint(true, true);
		}

		/// <summary>Starts a path that EndShape fills (with the pen's outline) or strokes.</summary>
		public void StartShape(PaintMode mode)
		{
			_paintMode = mode;
		}

		public void MoveTo(float x, float y)
		{
			Point(x, y);
			_arena.Stream.Content.Write("m\n");
		}

		public void LineTo(float x, float y)
		{
			Point(x, y);
			_arena.Stream.Content.Write("l\n");
		}

		public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			Point(x1, y1);
			Point(x2, y2);
			Point(x3, y3);
			_arena.Stream.Content.Write("c\n");
		}

		public void ClosePath()
		{
			_arena.Stream.Content.Write("h\n");
		}

		public void EndShape()
		{
			// Only PaintMode.Fill fills; any other mode strokes. The path is not closed here, so
			// ClosePath has to come first when a closed outline is wanted.
			Paint(_paintMode == PaintMode.Fill, false);
		}

		/// <summary>Draws a template scaled into the rectangle; a template not yet in the document is added to it.</summary>
		public void DrawTemplate(Template template, float x, float y, float width, float height)
		{
			// A template is added to the document only on its first use.
			if (template.Document == null)
			{
				_arena.Document.Add(template);
			}
			_arena.RegisterTemplate(template);
			OutputStream content = _arena.Stream.Content;
			// the template draws from the default state, whatever the page has set
			content.Write("q 0 0 0 RG 1 w 0 J 0 j [] 0 d 0 0 0 rg 0 Tc ");
			// An ExtGState set on the page would carry into the template, so one made from a new
			// state replaces it.
			if (_arena.State.ExtGState != null)
			{
				content.Write("/" + _arena.ExtGState(new GraphicsState()).ResourceName() + " gs ");
			}
			// Scales template units into the rectangle: a template 100 wide drawn 50 wide gives
			// 0.5. The origin goes to the bottom-left corner, at y + height.
			content.Write(width / template.Width);
			content.Write(" 0 0 ");
			content.Write(height / template.Height);
			content.Write(' ');
			content.Write(TranslateX(x));
			content.Write(' ');
			content.Write(TranslateY(y + height));
			content.Write(" cm /");
			content.Write(template.ResourceName());
			content.Write(" Do Q\n");
		}

		private void WriteColor(System.Drawing.Color color)
		{
			OutputStream content = _arena.Stream.Content;
			// Maps 0–255 channels to the 0–1 range of PDF: 128 becomes about 0.502.
			content.Write(color.R / 255f);
			content.Write(' ');
			content.Write(color.G / 255f);
			content.Write(' ');
			content.Write(color.B / 255f);
			content.Write(' ');
		}

		// Colour alpha goes through an ExtGState (CA for the pen, ca for the brush).
		private void ApplyOpacity()
		{
			GraphicsState state = _arena.State;
			// With both alphas at 255 and no ExtGState in use, no gs operator is written.
			if (state.ExtGState == null && state.StrokeAlpha == 255 && state.FillAlpha == 255)
			{
				return;
			}
			ExtGState extGState = _arena.ExtGState(state);
			// gs is written only when the ExtGState differs from the one already set.
			if (extGState != null && extGState != state.ExtGState)
			{
				state.ExtGState = extGState;
				_arena.Stream.Content.Write("/" + extGState.ResourceName() + " gs\n");
			}
		}

		private void Point(double x, double y)
		{
			OutputStream content = _arena.Stream.Content;
			content.Write(TranslateX((float)x));
			content.Write(' ');
			content.Write(TranslateY((float)y));
			content.Write(' ');
		}

		private void Rectangle(float x, float y, float width, float height)
		{
			OutputStream content = _arena.Stream.Content;
			// re takes the bottom-left corner in PDF space, which is the top-left corner at y +
			// height.
			Point(x, y + height);
			content.Write(width);
			content.Write(' ');
			content.Write(height);
			content.Write(" re\n");
		}

		// An elliptic arc in Bézier curves of at most 90 degrees, begun with the operator first (m or l).
		private void Arc(float x, float y, float width, float height, float startAngle, float endAngle, string first)
		{
			double rx = width / 2.0;
			double ry = height / 2.0;
			double cx = x + rx;
			double cy = y + ry;
			double a = startAngle * Math.PI / 180;
			double sweep = (endAngle - startAngle) * Math.PI / 180;
			// One curve per 90 degrees or less. Subtracting 0.0001 keeps exactly 90 or 180 degrees
			// from gaining a segment through rounding: 360 gives 4, 100 gives 2, and 0 gives 1.
			int count = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 2) - 0.0001));
			double step = sweep / count;
			// 4/3·tan(step/4) is the control-point distance of a Bézier curve approximating a
			// circular arc: about 0.5523 for 90 degrees.
			double k = 4.0 / 3.0 * Math.Tan(step / 4);
			// The start point comes before the operator, so with "l" a pie draws a line from the
			// centre to the start of the arc.
			Point(cx + rx * Math.Cos(a), cy + ry * Math.Sin(a));
			_arena.Stream.Content.Write(first);
			for (int i = 0; i < count; i++)
			{
				double b = a + step;
				Point(cx + rx * (Math.Cos(a) - k * Math.Sin(a)), cy + ry * (Math.Sin(a) + k * Math.Cos(a)));
				Point(cx + rx * (Math.Cos(b) + k * Math.Sin(b)), cy + ry * (Math.Sin(b) - k * Math.Cos(b)));
				Point(cx + rx * Math.Cos(b), cy + ry * Math.Sin(b));
				_arena.Stream.Content.Write("c\n");
				a = b;
			}
		}

		private void Pie(float x, float y, float width, float height, float startAngle, float endAngle)
		{
			// Starts at the centre; Paint's close then draws the second radius back to the centre.
			MoveTo(x + width / 2, y + height / 2);
			Arc(x, y, width, height, startAngle, endAngle, "l\n");
		}

		// Fill also strokes with the pen, unless the pen is fully transparent.
		private void Paint(bool fill, bool close)
		{
			OutputStream content = _arena.Stream.Content;
			if (close)
			{
				content.Write("h ");
			}
			// A fill strokes as well (B) unless the stroke alpha is 0, in which case it only fills
			// (f).
			content.Write(!fill ? "S\n" : _arena.State.StrokeAlpha == 0 ? "f\n" : "B\n");
		}

		// text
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

		/// <summary>A LocalFont whose file is not found leaves the current font in place;
		/// with no current font, System.Drawing gives one of that family, style and size.</summary>
		public LocalFont LocalFont
		{
			set
			{
				Obmevel.PDF.Font font = _arena.Font(value, EmbedFonts());
				// Falls back to the System.Drawing font only when the local font is not found and
				// no font is set yet.
				if (font == null && _arena.State.Font == null)
				{
					Font = new System.Drawing.Font(value.Name, value.Size, value.Style);
					return;
				}
				SetFont(font, value.Size);
			}
		}

		/// <summary>Metrics of the current font at its size, in points.</summary>
		public FontMetrics FontMetrics
		{
			get
			{
				GraphicsState state = _arena.State;
				// Font metrics are in thousandths of an em: an ascent of 800 at size 12 gives 9.6
				// points.
				float scale = state.FontSize / 1000;
				return new FontMetrics(state.Font.Ascent * scale, state.Font.Descent * scale, state.Font.Height * scale);
			}
		}

		public float CharSpacing
		{
			set
			{
				// Tc is written only on a change.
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
			// Td sets the baseline, which lies an ascent below the top y given.
			content.Write(TranslateY(y + font.Ascent * state.FontSize / 1000));
			content.Write(" Td\n");
			// one string for each run of chars in the same font reference
			int reference = -1;
			for (int i = 0; i < size; i++)
			{
				int code = font.CharCode(text[i]);
				// Read after CharCode for this char, so the check sees the reference as it stands
				// once the char has been coded.
				if (font.ReferenceIndex != reference)
				{
					if (reference >= 0)
					{
						content.Write(") Tj\n");
					}
					reference = font.ReferenceIndex;
					string resource = font.ResourceName();
					// Tf is written only when the resource or size differs from what this stream
					// last selected.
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
				// Only the code byte is written in Escape format; the format is set back at once,
				// so the operators around it are written as they are.
				content.Format = StreamFormat.Escape;
				content.Write((byte)code);
				content.Format = StreamFormat.Default;
				_textX += CharWidth(text[i]);
			}
			// Empty text opens no string, and only BT, Td and ET are written.
			if (reference >= 0)
			{
				content.Write(") Tj\n");
			}
			content.Write("ET\n");
			// The link covers the text's advance, from x (set by TextPosition) to where the text
			// ended.
			if (_href != null)
				HyperlinkArea(x, y, _textX - x, font.Height * state.FontSize / 1000);
		}

		/// <summary>Moves the current text position (top-left space) without drawing.</summary>
		public void TextPosition(float x, float y)
		{
			_textX = x;
			_textY = y;
			// A started line takes its start from the first text position after Start; later
			// positions leave it alone.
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
				// The line's centre sits Offset em below the baseline: at size 10, an ascent of
				// 800 and an Offset of 0.1 put it at y + 9, 0.5 thick.
				line.Y = _textY + (state.Font.Ascent / 1000 + line.Offset) * state.FontSize;
				line.Thickness = 0.05f * state.FontSize;
			}
		}

		/// <summary>Fills a line in the text colour from its start to the current text position.</summary>
		private void FillTextLine(TextLine line)
		{
			// Nothing is drawn when the line was never placed or the text did not advance past its
			// start.
			if (line != null && line.Placed && _textX > line.X)
			{
				OutputStream content = _arena.Stream.Content;
				content.Write(TranslateX(line.X));
				content.Write(' ');
				// Adding half the thickness gives the bottom edge in y-down space, which is the
				// corner re takes.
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

		// images
		public void DrawImage(System.Drawing.Image image, float x, float y, float width, float height)
		{
			DrawImage(image, new FlateRGBImageCompressor(), x, y, width, height);
		}

		public void DrawImage(System.Drawing.Image image, ImageCompressor compressor, float x, float y, float width, float height)
		{
			Image img = _arena.Image(image, compressor, true);
			OutputStream content = _arena.Stream.Content;
			content.Write("q ");
			content.Write(width);
			content.Write(" 0 0 ");
			content.Write(height);
			content.Write(' ');
			content.Write(TranslateX(x));
			content.Write(' ');
			// The image fills the unit square, so the cm scales it to width × height with its
			// bottom-left corner at y + height.
			content.Write(TranslateY(y + height));
			content.Write(" cm /");
			content.Write(img.ResourceName());
			content.Write(" Do Q\n");
		}

		// hyperlinks
		// While _href is set, text drawing (DrawSolidString) adds its run through HyperlinkArea.
		private string _href;
		private URIAction _link;

		public void StartHyperlink(string href)
		{
			_href = href;
			_link = null;
		}

		/// <summary>Makes an area of the page a link to the current href; templates have no annotations.</summary>
		public void HyperlinkArea(float x, float y, float width, float height)
		{
			// Only a Page has annotations; on a template this does nothing.
			Page page = _arena as Page;
			if (_href == null || page == null)
				return;
			if (_link == null)
			{
				// One URIAction is shared by every area until EndHyperlink or the next
				// StartHyperlink.
				_link = new URIAction(_href);
				page.Document.Add(_link);
			}
			LinkAnnot annot = new LinkAnnot();
			// The rectangle is in PDF space and starts from its bottom-left corner.
			annot.Rect = new System.Drawing.RectangleF(TranslateX(x), TranslateY(y + height), width, height);
			annot.BorderWidth = 0.0f;
			annot.Action = _link;
			page.Annots.Add(annot);
		}

		public void EndHyperlink()
		{
			_href = null;
			_link = null;
		}
	}
}
