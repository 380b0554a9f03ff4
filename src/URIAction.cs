/*
 * Writes an action dictionary that makes a viewer open _uri, with Type, S and URI entries and the
 * address written as a string object.
 */
using Obmevel.PDF.Atoms;

namespace Obmevel.PDF
{
	/// <summary>An action that opens a URI.</summary>
	public class URIAction : Action
	{
		private string _uri;

		public URIAction(string uri)
		{
			_uri = uri;
		}

		public string URI
		{
			get { return _uri; }
			set { _uri = value; }
		}

		/// <summary>
		/// The dictionary is built afresh on each write, so a URI changed through the property
		/// appears in the next Write.
		/// </summary>
		protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
		{
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			dict.Content.Add(new Name("Type"), new Name("Action"));
			dict.Content.Add(new Name("S"), new Name("URI"));
			dict.Content.Add(new Name("URI"), new String(_uri));
			dict.Write(stream);
		}
	}
}
