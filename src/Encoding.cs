using System;

namespace Obmevel.PDF
{
	// font encodings, widths and ToUnicode maps: issue 4
	public class Encoding : Object
	{
		public int FirstIndex { get { throw new NotImplementedException("issue 4"); } }
		public int LastIndex { get { throw new NotImplementedException("issue 4"); } }
	}

	public class Widths : Object
	{
	}

	public class UnicodeMap : Object
	{
	}
}
