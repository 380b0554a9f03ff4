/*
 * Saves documents and checks them with qpdf, pdfinfo and qpdf's uncompressed copy. The checks
 * cover page order, size and rotation, the info dictionary with a custom property, catalog
 * settings and metadata, content written with Encode to a memory stream, and collections made with
 * capacity 0.
 */
using System.IO;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class DocumentTests
	{
		[Fact]
		public void SavesPagesInfoAndViewerSettings()
		{
			Document document = new Document();
			document.Options = DocumentOption.Compress;
			document.Pages.AddPage();
			document.Pages.Content.Add(new Page[] { new Page(300, 400) });
			// Inserting at 1 puts the rotated page between the default page and the 300 x 400 one,
			// which the per-page asserts below check.
			document.Pages.Content.Insert(new Page[] { new Page(612, 792, PageRotate.Angle90) }, 1);
			document.Info.Title = "Writer test";
			document.Info.Author = "Obmevel";
			document.Info.AddProperty("Batch", "42");
			document.Catalog.PageMode = CatalogPageMode.UseOutlines;
			ViewerPreferences preferences = new ViewerPreferences();
			preferences.DisplayDocTitle = true;
			document.Catalog.ViewerPreferences = preferences;
			Metadata metadata = new Metadata();
			metadata.Content.Write("<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"></x:xmpmeta>");
			document.Catalog.Metadata = metadata;
			string path = Tool.TempPath("writer.pdf");
			document.Save(path);

			Tool.Run("qpdf", "--check " + path);
			// The -f 1 -l 3 options make pdfinfo print the size and rotation of pages 1 to 3.
			string info = Tool.Run("pdfinfo", "-f 1 -l 3 " + path);
			Assert.Contains("Title:           Writer test", info);
			Assert.Contains("Author:          Obmevel", info);
			Assert.Contains("Pages:           3", info);
			Assert.Matches(@"Page +1 size: +612 x 792 pts", info);
			Assert.Matches(@"Page +2 rot: +90", info);
			Assert.Matches(@"Page +3 size: +300 x 400 pts", info);
			// The custom property, page mode, viewer preference and metadata subtype are read from
			// qpdf's uncompressed copy.
			string qdf = Tool.Qdf(path);
			Assert.Contains("/Batch (42)", qdf);
			Assert.Contains("/PageMode /UseOutlines", qdf);
			Assert.Contains("/DisplayDocTitle true", qdf);
			Assert.Contains("/Subtype /XML", qdf);
		}

		[Fact]
		public void SavesToStreamWithEncodedContent()
		{
			Document document = new Document();
			document.Options = DocumentOption.Encode;
			Page page = document.Pages.AddPage();
			page.Stream.Content.Write("0 0 m 100 100 l S\n");
			MemoryStream memory = new MemoryStream();
			document.Save(memory);
			string path = Tool.TempPath("encoded.pdf");
			File.WriteAllBytes(path, memory.ToArray());

			Tool.Run("qpdf", "--check " + path);
			string raw = System.Text.Encoding.ASCII.GetString(memory.ToArray());
			// The raw bytes must name the ASCII85 filter, while the drawing operators are checked
			// in qpdf's decoded copy.
			Assert.Contains("/Filter /ASCII85Decode", raw);
			Assert.Contains("0 0 m 100 100 l S", Tool.Qdf(path));
		}

		[Fact]
		public void CollectionsMadeWithNoRoomGrowWhenAdded()
		{
			// one entry first: with no room it throws, where an array would loop for ever
			FontCollection fonts = new FontCollection(0);
			fonts.Add((Font)null);
			fonts.Add(new Font[2]);
			FontReferenceCollection references = new FontReferenceCollection(0);
			references.Add((FontReference)null);
			references.Add(new FontReference[2]);
			ImageCollection images = new ImageCollection(0);
			images.Add((Image)null);
			images.Add(new Image[2]);
			PatternCollection patterns = new PatternCollection(0);
			patterns.Add((Pattern)null);
			patterns.Add(new Pattern[2]);
			TemplateCollection templates = new TemplateCollection(0);
			templates.Add((Template)null);
			templates.Add(new Template[2]);
			ExtGStateCollection extGStates = new ExtGStateCollection(0);
			extGStates.Add((ExtGState)null);
			extGStates.Add(new ExtGState[2]);
			Obmevel.Utils.Text.StringBuffer chars = new Obmevel.Utils.Text.StringBuffer(0);
			chars.Add('a');
			chars.Add(new char[] { 'b', 'c' });
			// Each collection holds 3 after one single add and one two-element array, with null
			// entries counting like any other.
			Assert.Equal(new int[] { 3, 3, 3, 3, 3, 3, 3 },
				new int[] { fonts.Size, references.Size, images.Size, patterns.Size, templates.Size, extGStates.Size, chars.Size });
		}
	}
}
