/*
 * Lays out a 3 by 3 table and six two-item lists on one page with Obmevel.PDF.Layout. It then
 * checks the pdftotext -layout output for cell order and bullet labels, and a 72 dpi render for
 * cell fill, border placement and item colour. A second test calls the letter and Roman numbering
 * converters directly.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Obmevel.PDF.Layout;
using Obmevel.Utils.Misc;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class TableListTests
	{
		[Fact]
		public void DrawsTableCellsAndListBullets()
		{
			Document document = new Document();
			Obmevel.PDF.Graphics graphics = document.Pages.AddPage(600, 800).Graphics;

			Layout.Table.Table table = new Layout.Table.Table();
			table.Left = 50;
			table.Top = 50;
			table.Width = 300;
			// Side gives every cell 4-point black borders on all four sides.
			table.CellBorders.Value = Side(4, Color.Black);
			table.CellPaddings.Left = 4;
			table.CellColor = Color.FromArgb(255, 255, 0);
			for (int r = 0; r < 3; r++)
			{
				Layout.Table.Row row = table.AddRow();
				// Only row 2 keeps its 40-point height fixed. Rows 0 and 1 are measured, and their
				// heights are read back below to find row 2's top.
				row.HeightIsFixed = r == 2;
				row.Height = 40;
				for (int c = 0; c < 3; c++)
				{
					Layout.Table.Cell cell = row.AddCell();
					if (c == 0)
					{
						// Column 0 is fixed at 60 points, so the other two cells share the
						// remaining 240 of the table's 300.
						cell.Width = 60;
						cell.WidthIsFixed = true;
					}
					cell.AddText().AddContent("R" + r + "C" + c);
				}
			}
			table.Measure(graphics);
			table.Draw(graphics);

			BulletType[] types = { BulletType.Decimal, BulletType.SmallLetters, BulletType.BigLetters, BulletType.SmallRoman, BulletType.BigRoman, BulletType.BlackCircle };
			float top = 250;
			for (int i = 0; i < types.Length; i++)
			{
				Layout.List.List list = new Layout.List.List();
				list.Left = 50;
				list.Top = top;
				list.Width = 300;
				// Starting at 3, the first bullets read 3, c, C, iii and III, and the second read
				// 4, d, D, iv and IV, as the text checks expect.
				list.StartNumber = 3;
				list.Interval = 2;
				list.Bullets.Type = types[i];
				list.ItemColor = Color.FromArgb(200, 230, 255);
				list.AddItem().AddText().AddContent("item" + i + "a");
				list.AddItem().AddText().AddContent("item" + i + "b");
				list.Measure(graphics);
				list.Draw(graphics);
				// Each list starts 10 points below the measured bottom of the one before, so their
				// lines stay apart in the -layout text.
				top += list.Height + 10;
			}
			string path = Tool.TempPath("table-list.pdf");
			document.Save(path);

			Tool.Run("qpdf", "--check " + path);
			Tool.Run("pdftotext", "-layout " + path + " " + path + ".txt");
			string[] lines = File.ReadAllLines(path + ".txt", System.Text.Encoding.UTF8);
			for (int r = 0; r < 3; r++)
				Assert.Contains(lines, l => Regex.IsMatch(l, "R" + r + "C0 +R" + r + "C1 +R" + r + "C2"));
			string[] first = { "3.", "c)", "C)", "iii)", "III)", "●" };
			string[] second = { "4.", "d)", "D)", "iv)", "IV)", "●" };
			for (int i = 0; i < types.Length; i++)
			{
				// The pattern is anchored at both ends, so each bullet and its item must sit alone
				// on a line.
				Assert.Contains(lines, l => Regex.IsMatch(l, "^ *" + Regex.Escape(first[i]) + " +item" + i + "a$"));
				Assert.Contains(lines, l => Regex.IsMatch(l, "^ *" + Regex.Escape(second[i]) + " +item" + i + "b$"));
			}

			// cells: yellow inside, the inner half of each 4-point border black on their edges;
			// cell 0 is 60 wide, cells 1 and 2 share the other 240; row 2 is 40 high
			float top2 = 50 + table.Rows[0].Height + table.Rows[1].Height;
			// 30 points into the 40-point fixed row, clear of its top and bottom borders.
			int y = (int)top2 + 30;
			Tool.Run("pdftoppm", "-r 72 -png -singlefile " + path + " " + path);
			using (Bitmap bitmap = new Bitmap(path + ".png"))
			{
				Near(Color.FromArgb(255, 255, 0), bitmap.GetPixel(200, y));
				Near(Color.FromArgb(255, 255, 0), bitmap.GetPixel(340, y));
				Near(Color.FromArgb(255, 255, 0), bitmap.GetPixel(200, (int)(top2 + 3.5f)));
				// Column edges fall at 50, 110, 230 and 350. 51 is inside the left border, 109 and
				// 111 lie either side of the edge at 110, 229 is just before 230, 348 is inside
				// the right border, and 351 is outside the table.
				Near(Color.Black, bitmap.GetPixel(51, y));
				Near(Color.Black, bitmap.GetPixel(109, y));
				Near(Color.Black, bitmap.GetPixel(111, y));
				Near(Color.Black, bitmap.GetPixel(229, y));
				Near(Color.Black, bitmap.GetPixel(348, y));
				Near(Color.White, bitmap.GetPixel(351, y));
				Near(Color.Black, bitmap.GetPixel(200, 51));
				// (200,51) is in row 0's top border, top2+1 and top2+39 are in row 2's top and
				// bottom borders, and top2+41 is below the table.
				Near(Color.Black, bitmap.GetPixel(200, (int)(top2 + 1)));
				Near(Color.Black, bitmap.GetPixel(200, (int)(top2 + 39)));
				Near(Color.White, bitmap.GetPixel(200, (int)(top2 + 41)));
				// the first list item in the list's ItemColor
				Near(Color.FromArgb(200, 230, 255), bitmap.GetPixel(300, 255));
			}
		}

		[Fact]
		public void ConvertsLettersAndRomans()
		{
			// Letters count like digits with no zero: 26 is z, 27 rolls over to aa, and 52 is az.
			Assert.Equal("z", Converter.ToLetterNumber(26));
			Assert.Equal("aa", Converter.ToLetterNumber(27));
			Assert.Equal("az", Converter.ToLetterNumber(52));
			// Roman numbers come out in lower case with subtractive pairs, so 1944 is m, cm, xl,
			// iv.
			Assert.Equal("iv", Converter.ToRomanNumber(4));
			Assert.Equal("ix", Converter.ToRomanNumber(9));
			Assert.Equal("mcmxliv", Converter.ToRomanNumber(1944));
		}

		/// <summary>
		/// Builds a Borders whose four sides share one width and colour.
		/// </summary>
		private static Borders Side(float width, Color color)
		{
			Borders borders = new Borders();
			foreach (Border side in new[] { borders.Left, borders.Top, borders.Right, borders.Bottom })
			{
				side.Width = width;
				side.Color = color;
			}
			return borders;
		}

		/// <summary>
		/// Each channel must differ by less than 40.
		/// </summary>
		private static void Near(Color expected, Color actual)
		{
			Assert.True(System.Math.Abs(expected.R - actual.R) < 40 && System.Math.Abs(expected.G - actual.G) < 40 && System.Math.Abs(expected.B - actual.B) < 40, expected + " != " + actual);
		}
	}
}
