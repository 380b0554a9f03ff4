using System;

namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Turns HTML-like markup into styled content.
	/// </summary>
	public class HTMLReader
	{
		public void Read(IText text, string html)
		{
			throw new NotImplementedException("issue 9");
		}
	}
}
