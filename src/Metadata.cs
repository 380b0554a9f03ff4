using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
	public class Metadata : Object
	{
		private OutputStream _content;

		public Metadata()
		{
			_content = new OutputStream();
		}

		public Obmevel.PDF.Utils.OutputStream Content
		{
			get { return _content; }
		}

		protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
		{
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			Dictionary.EntryCollection dictContent = dict.Content;
			dictContent.Add(new Name("Type"), new Name("Metadata"));
			dictContent.Add(new Name("Subtype"), new Name("XML"));
			dictContent.Add(new Name("Length"), new Long((long)(_content.Size + 1)));
			dict.Write(stream);
			stream.Write((byte)10);
			stream.Write("stream");
			stream.Write((byte)13);
			stream.Write((byte)10);
			stream.WriteUnchecked(_content);
			stream.Write((byte)13);
			stream.Write("endstream");
		}
	}
}
