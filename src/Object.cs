using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
	/// <summary>Base of every indirect PDF object.</summary>
	public class Object
	{
		protected Document _document;
		protected Atoms.Dictionary _dictionary;
		private int _number;
		private int _generation;

		public Object()
		{
			_document = null;
			_dictionary = new Atoms.Dictionary();
			_number = 0;
			_generation = 0;
		}

		public Document Document
		{
			get { return _document; }
			set { _document = value; }
		}

		/// <summary>Extra entries copied into the written dictionary.</summary>
		public Atoms.Dictionary Dictionary
		{
			get { return _dictionary; }
		}

		/// <summary>Object number, given by Document.Add.</summary>
		public int Number
		{
			get { return _number; }
			set { _number = value; }
		}

		public int Generation
		{
			get { return _generation; }
		}

		/// <summary>Called by Document.Add once the object belongs to the document.</summary>
		public virtual void AddNotify()
		{
		}

		/// <summary>Writes "n g obj", the body and "endobj".</summary>
		public void Write(IOutputStream stream)
		{
			stream.Write(_number);
			stream.Write(' ');
			stream.Write(_generation);
			stream.Write(" obj");
			stream.Write((byte)10);
			WriteBody(stream);
			stream.Write((byte)10);
			stream.Write("endobj");
			stream.Write((byte)10);
		}

		protected virtual void WriteBody(IOutputStream stream)
		{
		}
	}
}
