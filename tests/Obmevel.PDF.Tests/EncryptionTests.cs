/*
 * Encrypts a one-page document holding the text "Hidden words". The tests then check with
 * pdftotext, pdfinfo and qpdf that the text, title and metadata come back with the user password,
 * that the file stays closed without one, and which permissions and key length are recorded.
 */
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class EncryptionTests
	{
		private static Document HiddenWords()
		{
			Document document = new Document();
			Page page = document.Pages.AddPage();
			page.Graphics.Font = new System.Drawing.Font("DejaVu Sans", 14);
			page.Graphics.DrawString(72, 72, "Hidden words");
			return document;
		}

		// the user password opens the file, and no password does not
		private static void OpensWithUserPasswordOnly(string path)
		{
			Assert.Contains("Hidden words", Tool.Run("pdftotext", "-upw user " + path + " -"));
			int exitCode;
			Assert.Contains("Incorrect password", Tool.Run("pdftotext", path + " -", out exitCode));
			Assert.NotEqual(0, exitCode);
		}

		[Fact]
		public void OpensWithUserPasswordAndShowsPermissions()
		{
			Document document = HiddenWords();
			document.Options = DocumentOption.Compress;
			document.Info.Title = "Secret title";
			Metadata metadata = new Metadata();
			metadata.Content.Write("<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"></x:xmpmeta>");
			document.Catalog.Metadata = metadata;
			Encrypt encrypt = new Encrypt();
			encrypt.Owner = "owner";
			encrypt.User = "user";
			// Print alone is granted, so the modify and extract permissions must read not allowed.
			encrypt.Permissions = DocumentPermission.Print;
			document.Encrypt = encrypt;
			string path = Tool.TempPath("encrypted.pdf");
			document.Save(path);

			OpensWithUserPasswordOnly(path);
			int exitCode;
			// The title and the metadata are read through the user password, so they must decrypt
			// along with the page text.
			Assert.Contains("Title:           Secret title", Tool.Run("pdfinfo", "-upw user " + path));
			Assert.Contains("<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"></x:xmpmeta>", Tool.Run("pdfinfo", "-meta -upw user " + path));

			string encryption = Tool.Run("qpdf", "--show-encryption --show-encryption-key --password=user " + path, out exitCode);
			Assert.Contains("R = 2", encryption);
			// Ten hex digits are a 5-byte, 40-bit key, the length that goes with revision 2.
			Assert.Matches(@"Encryption key = [0-9a-f]{10}\n", encryption);
			Assert.Contains("print high resolution: allowed", encryption);
			Assert.Contains("modify anything: not allowed", encryption);
			Assert.Contains("extract for any purpose: not allowed", encryption);
			// qpdf must recognise the owner password as the owner password, not merely accept it.
			Assert.Contains("Supplied password is owner password", Tool.Run("qpdf", "--show-encryption --password=owner " + path, out exitCode));

			// no /ID is written (DECISIONS.md): qpdf warns of it (exit code 3) and of nothing else
			string check = Tool.Run("qpdf", "--check --password=user " + path, out exitCode);
			Assert.Equal(3, exitCode);
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(check, "WARNING"));
			Assert.Contains("invalid /ID in trailer dictionary", check);
		}

		[Fact]
		public void UserPasswordAloneKeepsTheFileClosed()
		{
			Document document = HiddenWords();
			// Only a user password is set, and Owner is left unset.
			Encrypt encrypt = new Encrypt();
			encrypt.User = "user";
			document.Encrypt = encrypt;
			string path = Tool.TempPath("encrypted-user.pdf");
			document.Save(path);

			// no empty owner password opens it
			OpensWithUserPasswordOnly(path);
		}
	}
}
