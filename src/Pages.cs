#region Import directives

using System;

using Obmevel.PDF.Utils;

#endregion

// Obmevel.PDF.Pages - Obmevel PDF library

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.Pages&lt;/CODE> object.
	/// </summary>
	public class Pages : Object
	{
		#region Protected members

		/// <summary>
		/// A &lt;CODE>Obmevel.PDF.PageCollection&lt;/CODE> object containing all pages.
		/// </summary>
		protected PageCollection		_content;

		#endregion
		#region Public constructors

		/// <summary>
		/// Initializes a new instance of the &lt;CODE>Obmevel.PDF.Pages&lt;/CODE> class.
		/// </summary>
		public Pages()
			: base()
		{
			// initialize fields
			this._content = new PageCollection();

			// bind objects
			this._content.Owner = this;
		}

		#endregion
		#region Public properties

		/// <summary>
		/// &lt;QUOTE>Gets a &lt;CODE>Obmevel.PDF.PageCollection&lt;/CODE> object containing
		/// all pages.&lt;/QUOTE>
		/// </summary>
		public PageCollection Content
		{
			get
			{
				return this._content;
			}
		}

		#endregion
		#region Public methods

		/// <summary>
		/// &lt;QUOTE>Adds a new page to the collection.&lt;/QUOTE>
		/// </summary>
		/// <returns>A &lt;CODE>Obmevel.PDF.Page&lt;/CODE> object.</returns>
		public Page AddPage()
		{
			// Defaults to 612 by 792 units, unrotated; at 72 units per inch that is 8.5 by 11
			// inches.
			return this.AddPage(612.0F, 792.0F, PageRotate.Angle0);
		}

		/// <summary>
		/// &lt;QUOTE>Adds a new page to the collection.&lt;/QUOTE>
		/// </summary>
		/// <param name="width">Page width.</param>
		/// <param name="height">Page height.</param>
		/// <returns>A &lt;CODE>Obmevel.PDF.Page&lt;/CODE> object.</returns>
		public Page AddPage(
			float width,
			float height
		)
		{
			return this.AddPage(width, height, PageRotate.Angle0);
		}

		/// <summary>
		/// &lt;QUOTE>Adds a new page to the collection.&lt;/QUOTE>
		/// </summary>
		/// <param name="width">Page width.</param>
		/// <param name="height">Page height.</param>
		/// <param name="angle">Page rotation.</param>
		/// <returns>A &lt;CODE>Obmevel.PDF.Page&lt;/CODE> object.</returns>
		public Page AddPage(
			float width,
			float height,
			PageRotate angle
		)
		{
			// The page is created and appended here, so the returned page is always the last entry
			// of Content.
			Page page = new Page(width, height, angle);
			this._content.Add(page);

			return page;
		}

		#endregion
		#region Protected methods - write support

		/// <summary>
		/// Writes this &lt;CODE>Obmevel.PDF.Pages&lt;/CODE> instance
		/// to the underlying &lt;CODE>Obmevel.PDF.DocumentWriter&lt;/CODE> instance. &lt;BR />
		/// 
		/// Object structure: &lt;BR />
		/// &lt;PRE>
		/// n 0 obj
		///    &lt;&lt;
		///       /Type /Pages
		///       [content of _dictionary]
		///       /Kids [n 0 R ...]
		///       /Count n
		///    >>
		/// endobj
		/// &lt;/PRE>
		/// </summary>
		/// <param name="stream">A &lt;CODE>Obmevel.PDF.Utils.IOutputStream&lt;/CODE> object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Obmevel.PDF.Atoms.Dictionary dictionary = new Obmevel.PDF.Atoms.Dictionary();
			dictionary.WrapBound = 1;
			Obmevel.PDF.Atoms.Dictionary.EntryCollection list = dictionary.Content;

			list.Add(new Obmevel.PDF.Atoms.Name("Type"), new Obmevel.PDF.Atoms.Name("Pages"));

			// Entries from _dictionary follow /Type and come before /Kids and /Count, as in the
			// layout above.
			for (int i = 0, isize = this._dictionary.Content.Size; i < isize; i++)
			{
				Obmevel.PDF.Atoms.Dictionary.Entry entry = new Obmevel.PDF.Atoms.Dictionary.Entry
				(
					this._dictionary.Content[i]
				);

				list.Add(entry);
			}

			Obmevel.PDF.Atoms.Array array = new Obmevel.PDF.Atoms.Array();
			array.WrapBound = 16;

			// Every page is a direct kid of this node, so /Kids lists the pages in collection
			// order.
			for (int i = 0, isize = this._content.Size; i < isize; i++)
			{
				array.Content.Add(new Obmevel.PDF.Atoms.Reference(this._content[i]));
			}

			list.Add(new Obmevel.PDF.Atoms.Name("Kids"), array);
			// /Count equals the number of kids written. With no pages it is 0 and /Kids is an
			// empty array.
			list.Add(new Obmevel.PDF.Atoms.Name("Count"), new Obmevel.PDF.Atoms.Integer(this._content.Size));

			dictionary.Write(stream);
		}

		#endregion
	}
}
