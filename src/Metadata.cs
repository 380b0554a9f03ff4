/*
 * Holds an XML metadata payload in an in-memory buffer and writes it as a PDF stream object,
 * encrypting the body when the output stream carries an Encryptor.
 */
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
			// The extra byte is the CR written after the content, which both the encrypted and the
			// plain branch place before endstream.
			dictContent.Add(new Name("Length"), new Long(_content.Size + 1));
			dict.Write(stream);
			stream.Write((byte)10);
			stream.Write("stream");
			stream.Write((byte)13);
			stream.Write((byte)10);
			Encryptor encryptor = stream.Encryptor;
			if (encryptor != null)
			{
				// the CR counts in /Length, so it is encrypted with the data
				byte[] data = new byte[_content.Size + 1];
				System.Array.Copy(_content.Buffer, data, _content.Size);
				data[_content.Size] = 13;
				// RC4 output has the same length as its input, so the /Length of Size + 1 still
				// holds for the encrypted body.
				stream.WriteUnchecked(encryptor.RC4Encryptor.Encrypt(data, encryptor.Key, Encryptor.KeyLength));
			}
			else
			{
				stream.WriteUnchecked(_content);
				stream.Write((byte)13);
			}
			stream.Write("endstream");
		}
	}
}
