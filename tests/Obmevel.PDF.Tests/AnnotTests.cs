/*
 * Builds a two-page document with text, popup, free-text, link and hyperlink annotations and a
 * nested outline, saves it under a decimal-comma culture, and checks it with qpdf. The assertions
 * read qpdf's uncompressed copy split into objects by number, so they follow references between
 * objects instead of relying on fixed object numbers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class AnnotTests
	{
		/// <summary>The objects of qpdf's uncompressed copy, each body on one line.</summary>
		private static Dictionary<string, string> Objects(string qdf)
		{
			Dictionary<string, string> objects = new Dictionary<string, string>();
			// Only generation 0 objects match; the lazy body stops at the first endobj, and runs
			// of whitespace collapse to one space so asserted text can use single spaces.
			foreach (Match m in Regex.Matches(qdf, @"\n(\d+) 0 obj\n(.*?)\nendobj", RegexOptions.Singleline))
				objects[m.Groups[1].Value] = Regex.Replace(m.Groups[2].Value, @"\s+", " ");
			return objects;
		}

		/// <summary>
		/// Returns the number of an object whose body contains part, and throws with part in the
		/// message when none does.
		/// </summary>
		private static string Find(Dictionary<string, string> objects, string part)
		{
			foreach (KeyValuePair<string, string> o in objects)
				if (o.Value.Contains(part))
					return o.Key;
			throw new System.Exception("no object with " + part);
		}

		[Fact]
		public void WritesAnnotationsLinksAndOutlines()
		{
			Document document = new Document();
			Page page = document.Pages.AddPage();
			Page page2 = document.Pages.AddPage();
			TextAnnot note = page.AddTextAnnot(50, 60, "Author", "Note text", Color.Yellow);
			PopupAnnot popup = new PopupAnnot();
			popup.Rect = new RectangleF(100, 500, 200, 100);
			note.Popup = popup;
			page.AddPopupAnnot(300, 40, 120, 60, true);
			page.AddFreeTextAnnot(100, 200, 150, 40, 1, "Free text", Color.White, Color.Red, 12.5f);
			page.Graphics.StartHyperlink("https://example.org/a");
			page.Graphics.HyperlinkArea(72, 100, 100, 20);
			page.Graphics.HyperlinkArea(72, 130, 50, 20);
			page.Graphics.Font = new System.Drawing.Font("DejaVu Sans", 10);
			page.Graphics.DrawString(72, 160, "linked words");
			page.Graphics.EndHyperlink();
			GotoAction go = new GotoAction(new Destination(page2, 0, 100));
			document.Add(go);
			LinkAnnot link = new LinkAnnot();
			link.Rect = new RectangleF(72, 300, 40, 10);
			link.Action = go;
			page.Annots.Add(link);

			Outline a = new Outline("A", new Destination(page, 0, 0), true);
			document.Outlines.Content.Add(a);
			Outline a1 = new Outline("A1", new Destination(page2, 0, 0), false);
			a.Content.Add(a1);
			a1.Content.Add(new Outline("A1b", null, true));
			a1.Content.Insert(new Outline[] { new Outline("A1a", null, true) }, 0);
			a.Content.Add(new Outline[] { new Outline("A2", null, true) });
			document.Outlines.Content.Add(new Outline("B", null, true));
			string path = Tool.TempPath("annots.pdf");
			// numbers are written the same under a culture with a decimal comma
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				document.Save(path);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			Tool.Run("qpdf", "--check " + path);
			Dictionary<string, string> o = Objects(Tool.Qdf(path));
			// The Pages tree gives the numbers of the first and second page, in that order.
			Match kids = Regex.Match(o[Find(o, "/Type /Pages")], @"/Kids \[ (\d+) 0 R (\d+) 0 R \]");
			string pageNum = kids.Groups[1].Value, page2Num = kids.Groups[2].Value;
			string textNum = Find(o, "/Subtype /Text"), text = o[textNum];
			Assert.Contains("/Contents (Note text)", text);
			Assert.Contains("/T (Author)", text);
			// The position is given from the page top, and the 792-point page flips y: y 60 gives
			// a top of 792 - 60 = 732, and the 32-point icon a bottom of 700.
			Assert.Contains("/Rect [ 50 700 82 732 ]", text);
			string popupNum = Regex.Match(text, @"/Popup (\d+) 0 R").Groups[1].Value;
			// A Rect set directly is written unflipped as x, y, x + width, y + height: 100, 500,
			// 200, 100 gives 100 500 300 600.
			Assert.Contains("/Parent " + textNum + " 0 R /Rect [ 100 500 300 600 ]", o[popupNum]);
			Assert.Matches(@"/Open true .*/Rect \[ 300 692 420 752 \] /Subtype /Popup", o[Find(o, "/Open true")]);
			string free = o[Find(o, "/Subtype /FreeText")];
			// The de-DE culture must not turn 12.5 into 12,5.
			Assert.Contains("/DA (1 0 0 rg /Helv 12.5 Tf)", free);
			Assert.Contains("/Rect [ 100 552 250 592 ]", free);
			string all = string.Join("|", o.Values);
			string uri = Find(o, "/S /URI");
			Assert.Contains("/URI (https://example.org/a)", o[uri]);
			Assert.Contains("/A " + uri + " 0 R /Border [ 0 0 0 ] /C [ 0 0 0 ] /H /N /Rect [ 72 672 172 692 ]", all);
			Assert.Contains("/A " + uri + " 0 R /Border [ 0 0 0 ] /C [ 0 0 0 ] /H /N /Rect [ 72 642 122 662 ]", all);
			// The area around the drawn string depends on measured glyph widths, so its bottom and
			// right edge are matched loosely; its top is 792 - 160 = 632.
			Assert.Matches("/A " + uri + @" 0 R /Border \[ 0 0 0 \] /C \[ 0 0 0 \] /H /N /Rect \[ 72 620\.\d+ 1[34]\d(\.\d+)? 632 \]", all);
			string goNum = Find(o, "/S /GoTo");
			// A destination at y 100 on the page becomes /XYZ 0 692 0.
			Assert.Contains("/D [ " + page2Num + " 0 R /XYZ 0 692 0 ]", o[goNum]);
			Assert.Contains("/A " + goNum + " 0 R", all);
			Assert.Matches(@"/Annots \[ (\d+ 0 R ){7}\]", o[pageNum]);

			string root = Find(o, "/Type /Outlines"), na = Find(o, "/Title (A)"), na1 = Find(o, "/Title (A1)");
			string na1a = Find(o, "/Title (A1a)"), na1b = Find(o, "/Title (A1b)"), na2 = Find(o, "/Title (A2)"), nb = Find(o, "/Title (B)");
			// The root's Count 4 counts the items shown with A open and A1 closed: A, A1, A2 and
			// B.
			Assert.Contains("/Count 4 /First " + na + " 0 R /Last " + nb + " 0 R", o[root]);
			Assert.Contains("/Count 2 /Dest [ " + pageNum + " 0 R /XYZ 0 792 0 ] /First " + na1 + " 0 R /Last " + na2 + " 0 R /Next " + nb + " 0 R /Parent " + root + " 0 R", o[na]);
			// A closed item writes its number of children as a negative Count: A1 hides A1a and
			// A1b, so -2, and A1a comes first because it was inserted at 0.
			Assert.Contains("/Count -2 /Dest [ " + page2Num + " 0 R /XYZ 0 792 0 ] /First " + na1a + " 0 R /Last " + na1b + " 0 R /Next " + na2 + " 0 R /Parent " + na + " 0 R", o[na1]);
			Assert.Contains("/Next " + na1b + " 0 R /Parent " + na1 + " 0 R", o[na1a]);
			Assert.Contains("/Parent " + na1 + " 0 R /Prev " + na1a + " 0 R", o[na1b]);
			Assert.Contains("/Parent " + na + " 0 R /Prev " + na1 + " 0 R", o[na2]);
			Assert.Contains("/Parent " + root + " 0 R /Prev " + na + " 0 R", o[nb]);
			Assert.DoesNotContain("/Count", o[na2] + o[nb] + o[na1a]);
		}
	}
}
