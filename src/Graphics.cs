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
		public System.Drawing.Font Font { set { throw new NotImplementedException("issue 4"); } }
		public LocalFont LocalFont { set { throw new NotImplementedException("issue 4"); } }
		public FontMetrics FontMetrics { get { throw new NotImplementedException("issue 4"); } }
		public float CharSpacing { set { throw new NotImplementedException("issue 4"); } }
		public float CharWidth(char ch) { throw new NotImplementedException("issue 4"); }
		public void DrawString(float x, float y, string text) { throw new NotImplementedException("issue 4"); }
		public void DrawSolidString(float x, float y, string text) { throw new NotImplementedException("issue 4"); }
		public void DrawSolidString(float x, float y, char[] text) { throw new NotImplementedException("issue 4"); }
		public void DrawSolidString(float x, float y, char[] text, int size) { throw new NotImplementedException("issue 4"); }
		public void TextPosition(float x, float y) { throw new NotImplementedException("issue 4"); }
		public void ShiftTextPosition(float dx, float dy) { throw new NotImplementedException("issue 4"); }
		public void StartUnderline() { throw new NotImplementedException("issue 4"); }
		public void EndUnderline() { throw new NotImplementedException("issue 4"); }
		public void StartStrikeout() { throw new NotImplementedException("issue 4"); }
		public void EndStrikeout() { throw new NotImplementedException("issue 4"); }

		// images: issue 5
		public void DrawImage(System.Drawing.Image image, float x, float y, float width, float height) { throw new NotImplementedException("issue 5"); }
		public void DrawImage(System.Drawing.Image image, ImageCompressor compressor, float x, float y, float width, float height) { throw new NotImplementedException("issue 5"); }

		// hyperlinks: issue 6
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
			Page page = _arena as Page;
			if (_href == null || page == null)
				return;
			if (_link == null)
			{
				_link = new URIAction(_href);
				page.Document.Add(_link);
			}
			LinkAnnot annot = new LinkAnnot();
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
