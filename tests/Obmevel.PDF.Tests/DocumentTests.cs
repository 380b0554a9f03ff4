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
			document.Pages.AddPage(612, 792, PageRotate.Angle90);
			document.Pages.AddPage(300, 400);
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
			string info = Tool.Run("pdfinfo", "-f 1 -l 3 " + path);
			Assert.Contains("Title:           Writer test", info);
			Assert.Contains("Author:          Obmevel", info);
			Assert.Contains("Pages:           3", info);
			Assert.Matches(@"Page +1 size: +612 x 792 pts", info);
			Assert.Matches(@"Page +2 rot: +90", info);
			Assert.Matches(@"Page +3 size: +300 x 400 pts", info);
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
			Assert.Contains("/Filter /ASCII85Decode", raw);
			Assert.Contains("0 0 m 100 100 l S", Tool.Qdf(path));
		}
	}
}
