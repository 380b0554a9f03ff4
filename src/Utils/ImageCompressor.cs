using System;

namespace Obmevel.PDF.Utils
{
	/// <summary>Writes the sample data of an image.</summary>
	public abstract class ImageCompressor
	{
		public abstract void Compress(System.Drawing.Image image, OutputStream output);
	}

	public class FlateRGBImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output) { throw new NotImplementedException("issue 5"); }
	}

	public class FlateGreyImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output) { throw new NotImplementedException("issue 5"); }
	}

	public class FlateBWImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output) { throw new NotImplementedException("issue 5"); }
	}

	public class JPEGImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output) { throw new NotImplementedException("issue 5"); }
	}

	public class CCITTImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output) { throw new NotImplementedException("issue 5"); }
	}
}
