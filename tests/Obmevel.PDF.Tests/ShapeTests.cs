/*
 * Builds one Layout Shape canvas with padding, a border and a background. It adds a rectangle, a
 * polyline, a label, a turned rectangle, an image, a horizontal rule and two lines, then measures
 * the canvas and draws it on a page. The checks read the label back with pdftotext, assert sizes
 * that Measure settles, and sample a 72 dpi render, where one pixel is one point.
 */
using System;
using System.Drawing;
using Xunit;

namespace Obmevel.PDF.Tests
{
	using Layout = Obmevel.PDF.Layout;
	using Shape = Obmevel.PDF.Layout.Shape;

	public class ShapeTests
	{
		// canvas on the page, its padding and border (points, top-left, y down)
		const float Left = 50, Top = 50, Width = 400, Height = 300, Padding = 10, Border = 4;

		[Fact]
		public void DrawsACanvasWithOneElementOfEachKind()
		{
			Document document = new Document();
			Page page = document.Pages.AddPage();
			Shape.Shape canvas = new Shape.Shape();
			canvas.Left = Left;
			canvas.Top = Top;
			canvas.Width = Width;
			canvas.Height = Height;
			canvas.BackColor = Color.FromArgb(255, 255, 160);
			canvas.Paddings.Left = canvas.Paddings.Top = canvas.Paddings.Right = canvas.Paddings.Bottom = Padding;
			canvas.Borders.Left.Width = canvas.Borders.Top.Width = canvas.Borders.Right.Width = canvas.Borders.Bottom.Width = Border;

			Shape.Rectangle red = canvas.AddRectangle();
			red.X = 10; red.Y = 10; red.Width = 80; red.Height = 40;
			red.Fill = true;
			red.Stroke = false;
			// With Fill on and Stroke off, the 80 by 40 box is solid red with no outline.
			red.Style.Brush = new SolidBrush(Color.Red);

			Shape.Polyline blue = canvas.AddPolyline();
			blue.Points.Add(new PointF(120, 10));
			blue.Points.Add(new PointF(200, 10));
			blue.Points.Add(new PointF(200, 60));
			// Three points make two segments: one along y 10 from x 120 to 200, then one down x
			// 200 to y 60. The render samples (160,10) and (200,35) on them.
			blue.Style.Pen = new Pen(Color.Blue, 4);

			Shape.Label label = canvas.AddLabel();
			label.X = 10; label.Y = 80;
			label.Content = "Canvas label";
			label.Style.Font = new System.Drawing.Font("DejaVu Sans", 12);

			// 60 x 20, turned 90 degrees about its left-top corner
			Shape.Rectangle turned = canvas.AddRectangle();
			turned.X = 300; turned.Y = 20; turned.Width = 60; turned.Height = 20;
			turned.Fill = true;
			turned.Style.Brush = new SolidBrush(Color.Lime);
			// The box pivots on its corner at (300,20), so after turning it spans x 280..300 and y
			// 20..80.
			turned.RotationAngle = 90;
			turned.RotationBase = Layout.RotationBase.LeftTop;

			Layout.Image image = canvas.AddImage();
			Bitmap bitmap = new Bitmap(20, 10);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
				g.Clear(Color.Cyan);
			// Only the width is set, and it is fixed. The Height of 50 asserted below matches the
			// 20 by 10 bitmap's proportions at width 100.
			image.InternalImage = bitmap;
			image.Left = 10; image.Top = 120;
			image.Width = 100;
			image.WidthIsFixed = true;

			Layout.HR rule = canvas.AddHR();
			// No width is given. The Width asserted after saving, 400 - 2 × 10 = 380, is the
			// canvas inside its padding.
			rule.Left = 0; rule.Top = 220;
			rule.Style.Pen = new Pen(Color.Black, 4);

			// changing one line's pen leaves the other line's alone
			Shape.Line wide = canvas.AddLine(), thin = canvas.AddLine();
			// wide runs from x 10 to 150 and thin from 150 to 300, both at y 250.
			wide.X1 = 10; wide.Y1 = thin.Y1 = wide.Y2 = thin.Y2 = 250; wide.X2 = thin.X1 = 150; thin.X2 = 300;
			// wide's pen changes must not reach thin: 3 points below the lines, (80,253) is red
			// while (220,253) shows the background.
			wide.Style.Pen.Width = 8;
			wide.Style.Pen.Color = Color.Red;

			// Measure runs before Draw; the image height and rule width asserted later are the
			// values it settles.
			canvas.Measure(page.Graphics);
			canvas.Draw(page.Graphics);
			string path = Tool.TempPath("shape.pdf");
			document.Save(path);

			Tool.Run("qpdf", "--check " + path);
			Assert.Contains("Canvas label", Tool.Run("pdftotext", path + " -"));
			Assert.Equal(50, image.Height);
			Assert.Equal(Width - 2 * Padding, rule.Width);

			Tool.Run("pdftoppm", "-r 72 -png -singlefile " + path + " " + Tool.TempPath("shape"));
			using (Bitmap page72 = new Bitmap(Tool.TempPath("shape.png")))
			{
				// Origin for the children's coordinates as this test takes it: page offset plus
				// padding plus half the border, 50 + 10 + 2 = 62 on both axes.
				float x0 = Left + Padding + Border / 2, y0 = Top + Padding + Border / 2;
				AssertColor(page72, x0 + 50, y0 + 30, Color.Red);
				AssertColor(page72, x0 + 160, y0 + 10, Color.Blue);
				AssertColor(page72, x0 + 200, y0 + 35, Color.Blue);
				// the far corner (300 + 60, 20) turns to (300, 20 + 60); the unturned box stays empty
				AssertColor(page72, x0 + 300 - 10, y0 + 20 + 55, Color.Lime);
				AssertColor(page72, x0 + 355, y0 + 30, canvas.BackColor);
				AssertColor(page72, x0 + 60, y0 + 145, Color.Cyan);
				AssertColor(page72, x0 + 200, y0 + 222, Color.Black);
				AssertColor(page72, x0 + 80, y0 + 253, Color.Red);
				AssertColor(page72, x0 + 220, y0 + 253, canvas.BackColor);
				// The last checks: the background near the far corner, black border ink one point
				// inside the left edge, and white page 10 points outside the left, right and
				// bottom edges.
				AssertColor(page72, Left + Width - 20, Top + Height - 20, canvas.BackColor);
				AssertColor(page72, Left + 1, Top + 150, Color.Black);
				AssertColor(page72, Left - 10, Top + 150, Color.White);
				AssertColor(page72, Left + Width + 10, Top + 150, Color.White);
				AssertColor(page72, Left + 150, Top + Height + 10, Color.White);
			}
		}

		/// <summary>
		/// Truncates the point coordinates to pixels and passes when the summed channel difference
		/// is under 60.
		/// </summary>
		static void AssertColor(Bitmap bitmap, float x, float y, Color expected)
		{
			Color actual = bitmap.GetPixel((int)x, (int)y);
			int distance = Math.Abs(actual.R - expected.R) + Math.Abs(actual.G - expected.G) + Math.Abs(actual.B - expected.B);
			Assert.True(distance < 60, "pixel (" + x + ", " + y + ") is " + actual + ", expected " + expected);
		}
	}
}
