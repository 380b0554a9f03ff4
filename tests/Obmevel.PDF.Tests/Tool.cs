using System.Diagnostics;
using System.IO;

// libgdiplus measures text through pango, which crashes when tests run in parallel
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Obmevel.PDF.Tests
{
	/// <summary>Runs the PDF tools the tests read files back with.</summary>
	public static class Tool
	{
		public static string TempPath(string name)
		{
			// Names are fixed, so a rerun overwrites the previous output.
			string folder = Path.Combine(Path.GetTempPath(), "obmevel-pdf-tests");
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, name);
		}

		/// <summary>Runs a tool and returns its standard output; throws when it exits with an error.</summary>
		public static string Run(string tool, string arguments)
		{
			int exitCode;
			string output = Run(tool, arguments, out exitCode);
			if (exitCode != 0)
				throw new System.Exception(tool + " " + arguments + " exited with " + exitCode + ": " + output);
			return output;
		}

		/// <summary>
		/// This overload never throws on a failing exit code; the caller checks it.
		/// </summary>
		public static string Run(string tool, string arguments, out int exitCode)
		{
			ProcessStartInfo info = new ProcessStartInfo(tool, arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			using (Process process = Process.Start(info))
			{
				// Stderr is drained asynchronously while stdout is read, so neither full pipe can
				// stall the tool.
				System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				exitCode = process.ExitCode;
				return output + error.Result;
			}
		}

		/// <summary>qpdf's uncompressed, readable copy of a PDF.</summary>
		public static string Qdf(string path)
		{
			string copy = path + ".qdf";
			// Without object streams every object stays plain text, so content operators can be
			// searched.
			Run("qpdf", "--qdf --object-streams=disable \"" + path + "\" \"" + copy + "\"");
			// ISO-8859-1 maps each byte to one char, so binary stream bytes decode without loss or
			// error.
			return File.ReadAllText(copy, System.Text.Encoding.GetEncoding("ISO-8859-1"));
		}
	}
}
