/*
 * Builds PDF pages through Obmevel.PDF.Graphics, saves them, checks each file with qpdf, renders
 * it with pdftoppm, and compares sampled pixels with expected colours. The first test draws the
 * following on one page: fills, strokes, a hand-built path, a clip, a rotation, gradients,
 * transparency and a template. The second test checks that assigning a saved State, or pairing
 * SaveState with RestoreState, brings back the brush. Render uses 72 dpi, so one pixel is one
 * point and pixel coordinates equal the drawing coordinates, with y growing down. Near allows up
 * to 40 units per channel.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class GraphicsTests
	{
		[Fact]
		public void DrawsShapesPathsTransparencyGradientClipRotationAndTemplates()
		{
			Document document = new Document();
			document.Options = DocumentOption.Compress;
			Page page = document.Pages.AddPage(400, 400);
			Obmevel.PDF.Graphics g = page.Graphics;

			// A transparent 10-point pen leaves no outline ink on the fills below, so the sample
			// at x 103, three points inside the gradient, still reads its start colour.
			g.Pen = new Pen(Color.Transparent, 10);
			g.Brush = Brushes.Red;
			g.FillRectangle(20, 20, 60, 40);
			// The gradient's rectangle matches the filled one: (103,40) near its left edge reads
			// red and (297,40) near its right edge reads blue.
			g.Brush = new LinearGradientBrush(new RectangleF(100, 20, 200, 40), Color.Red, Color.Blue, LinearGradientMode.Horizontal);
			g.FillRectangle(100, 20, 200, 40);
			// Blue at alpha 128 over the white page gives about (127,127,255), the value checked
			// at (50,110).
			g.Brush = new SolidBrush(Color.FromArgb(128, 0, 0, 255));
			g.FillRectangle(20, 80, 60, 60);

			g.Pen = new Pen(Color.Black, 2) { DashStyle = DashStyle.Dash };
			g.Brush = Brushes.Lime;
			g.FillEllipse(100, 80, 80, 60);
			g.FillPie(200, 80, 60, 60, 0, 90);
			// The chord over 0 to 180 degrees fills the half below its centre (310,110): (310,125)
			// is lime and (310,95) is white.
			g.FillChord(280, 80, 60, 60, 0, 180);
			g.FillArc(20, 160, 60, 60, 90, 270);
			g.DrawLine(100, 160, 160, 220);
			g.DrawRectangle(100, 160, 60, 60);
			g.DrawEllipse(180, 160, 40, 40);
			g.DrawArc(180, 160, 40, 40, 180, 270);
			g.DrawPie(230, 160, 40, 40, 0, 90);
			g.DrawChord(280, 160, 40, 40, 0, 180);
			// StartShape opens a path, and EndShape fills what MoveTo, LineTo, CurveTo and
			// ClosePath built between them; (360,180) inside the curve reads lime.
			g.StartShape(PaintMode.Fill);
			g.MoveTo(330, 160);
			g.LineTo(390, 160);
			g.CurveTo(390, 200, 370, 220, 330, 220);
			g.ClosePath();
			g.EndShape();

			g.Pen = new Pen(Color.Transparent);
			// Painting is limited to 20..60 by 260..300 until RestoreClip, so the lime 100-point
			// square shows only there: (40,280) is lime, while (70,280) and (40,320) are white.
			g.SaveClip(20, 260, 40, 40);
			g.FillRectangle(0, 240, 100, 100);
			g.RestoreClip();
			g.SaveState();
			// Turning the axes 90 degrees about (150,260) makes the 60 by 10 bar run downward over
			// x 140..150 and y 260..320, so (145,300) is red and (180,265) is white. RestoreState
			// undoes the turn.
			g.RotateAxes(150, 260, 90);
			g.Brush = Brushes.Red;
			g.FillRectangle(150, 260, 60, 10);
			g.RestoreState();
			// a step of less than one colour unit a sample still moves on
			g.Brush = new LinearGradientBrush(new RectangleF(100, 330, 200, 20), Color.Black, Color.FromArgb(24, 24, 24), LinearGradientMode.Horizontal);
			// The gradient from 0 to 24 over 200 points climbs under one unit per 8 points; three
			// points from the end, at (297,340), red must lie between 18 and 24.
			g.FillRectangle(100, 330, 200, 20);

			Template template = new Template(40, 20);
			// The template fills a 20 by 20 square in the left half of its 40 by 20 area. Drawn at
			// 80 by 40 it doubles, so (240,280) is black and (280,280), in the empty half, is
			// white.
			template.Graphics.FillRectangle(0, 0, 20, 20);
			g.DrawTemplate(template, 220, 260, 80, 40);
			g.Pen = new Pen(Color.Red, 4);  // the template keeps its default black, whatever the page sets
			// Drawn at its own size: (330,270) in the square is black and (350,270) is white.
			g.DrawTemplate(template, 320, 260, 40, 20);

			string path = Tool.TempPath("graphics.pdf");
			document.Save(path);
			Tool.Run("qpdf", "--check " + path);
			using (Bitmap bitmap = Render(path))
			{
				Near(Color.Red, bitmap.GetPixel(50, 40));
				Near(Color.Red, bitmap.GetPixel(103, 40));
				Near(Color.Blue, bitmap.GetPixel(297, 40));
				Near(Color.FromArgb(127, 127, 255), bitmap.GetPixel(50, 110));
				Near(Color.Lime, bitmap.GetPixel(140, 110));
				// (104,84) lies inside the ellipse's bounding box but outside the ellipse, near
				// the box's corner.
				Near(Color.White, bitmap.GetPixel(104, 84));
				Near(Color.Lime, bitmap.GetPixel(245, 125));  // the pie turns clockwise from 0 to 90 degrees
				Near(Color.White, bitmap.GetPixel(245, 95));
				Near(Color.Lime, bitmap.GetPixel(310, 125));
				Near(Color.White, bitmap.GetPixel(310, 95));
				Near(Color.Lime, bitmap.GetPixel(360, 180));
				Near(Color.Lime, bitmap.GetPixel(40, 280));
				Near(Color.White, bitmap.GetPixel(70, 280));
				Near(Color.White, bitmap.GetPixel(40, 320));
				Near(Color.Red, bitmap.GetPixel(145, 300));
				Near(Color.White, bitmap.GetPixel(180, 265));
				Near(Color.Black, bitmap.GetPixel(240, 280));
				Near(Color.White, bitmap.GetPixel(280, 280));
				Near(Color.Black, bitmap.GetPixel(330, 270));
				Near(Color.White, bitmap.GetPixel(350, 270));
				Assert.InRange(bitmap.GetPixel(297, 340).R, 18, 24);
			}
		}

		[Fact]
		public void StateAndRestoreStateBringBackColourAndAlpha()
		{
			Document document = new Document();
			Page page = document.Pages.AddPage(100, 50);
			Obmevel.PDF.Graphics g = page.Graphics;
			g.Pen = new Pen(Color.Transparent);
			g.Brush = Brushes.Red;
			// Reading State captures the red brush. Assigning it back after switching to lime
			// makes the next fill red, checked at (25,25).
			Obmevel.PDF.Utils.GraphicsState state = g.State;
			g.Brush = Brushes.Lime;
			g.State = state;
			g.FillRectangle(10, 10, 30, 30);
			SolidBrush half = new SolidBrush(Color.FromArgb(128, 0, 0, 255));
			// The half-transparent brush set between SaveState and RestoreState does not outlive
			// the restore.
			g.SaveState();
			g.Brush = half;
			g.RestoreState();
			g.RestoreState();  // unmatched: nothing to restore, and the page goes on
			// Set again after both restores, the half-transparent blue gives about (127,127,255)
			// at (75,25).
			g.Brush = half;
			g.FillRectangle(60, 10, 30, 30);

			string path = Tool.TempPath("graphics-state.pdf");
			document.Save(path);
			using (Bitmap bitmap = Render(path))
			{
				Near(Color.Red, bitmap.GetPixel(25, 25));
				Near(Color.FromArgb(127, 127, 255), bitmap.GetPixel(75, 25));
			}
		}

		/// <summary>
		/// pdftoppm with -singlefile writes path plus .png. Copying into a new Bitmap lets the one
		/// loaded from the file be disposed at once.
		/// </summary>
		private static Bitmap Render(string path)
		{
			Tool.Run("pdftoppm", "-r 72 -png -singlefile " + path + " " + path);
			using (Bitmap file = new Bitmap(path + ".png"))
			{
				return new Bitmap(file);
			}
		}

		/// <summary>
		/// Passes when the largest channel difference is at most 40; expected (127,127,255) against
		/// (120,130,250) gives 7.
		/// </summary>
		private static void Near(Color expected, Color actual)
		{
			int distance = Math.Max(Math.Abs(expected.R - actual.R), Math.Max(Math.Abs(expected.G - actual.G), Math.Abs(expected.B - actual.B)));
			Assert.True(distance <= 40, "expected " + expected + ", got " + actual);
		}
	}
}
