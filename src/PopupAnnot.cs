/*
 * Holds a popup annotation's rectangle, open state and optional parent annotation, and writes them
 * as a PDF annotation dictionary of subtype Popup. The parent is usually assigned by TextAnnot's
 * Popup setter, which also adds the popup to the text annotation's document, so the parent and
 * popup can refer to each other by reference.
 */
#region Import directives

using System;
using System.Drawing;

using Obmevel.PDF.Utils;

#endregion

// Obmevel.PDF.PopupAnnot - Obmevel PDF library

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.PopupAnnot&lt;/CODE> object.
	/// </summary>
	public class PopupAnnot : Annot
	{
		#region Private fields

		// Obmevel.PDF.Annot
		private Annot				_parent;
		
		// Obmevel.PDF.PopupAnnot
		private RectangleF			_rect;
		/// <summary>
		/// Not initialized here, so a new popup stays closed (false) until Opened is set.
		/// </summary>
		private bool				_opened;

		#endregion

		public Annot Parent
		{
			get
			{
				return this._parent;
			}

			set
			{
				this._parent = value;
			}
		}
		public RectangleF Rect
		{
			get
			{
				return this._rect;
			}

			set
			{
				this._rect = value;
			}
		}
		public bool Opened
		{
			get
			{
				return this._opened;
			}

			set
			{
				this._opened = value;
			}
		}

		#region Protected methods - write support

		/// <summary>
		/// Writes this &lt;CODE>Obmevel.PDF.PopupAnnot&lt;/CODE> instance
		/// to the underlying &lt;CODE>Obmevel.PDF.DocumentWriter&lt;/CODE> instance.
		/// </summary>
		/// <param name="stream">
		/// A &lt;CODE>Obmevel.PDF.Utils.IOutputStream&lt;/CODE> object.
		/// </param>
		protected override void WriteBody(IOutputStream stream)
		{
			Obmevel.PDF.Atoms.Dictionary dictionary = new Obmevel.PDF.Atoms.Dictionary();
			dictionary.WrapBound = 1;
			Obmevel.PDF.Atoms.Dictionary.EntryCollection list = dictionary.Content;

			list.Add(new Obmevel.PDF.Atoms.Name("Type"), new Obmevel.PDF.Atoms.Name("Annot"));
			list.Add(new Obmevel.PDF.Atoms.Name("Subtype"), new Obmevel.PDF.Atoms.Name("Popup"));
			// Writes the same fixed flag value 28 that TextAnnot uses.
			list.Add(new Obmevel.PDF.Atoms.Name("F"), new Obmevel.PDF.Atoms.Integer(28));
			
			// With no parent, the /Parent key is left out entirely rather than written as a null
			// reference.
			if (this._parent != null)
			{
				list.Add(new Obmevel.PDF.Atoms.Name("Parent"), new Obmevel.PDF.Atoms.Reference(this._parent));
			}

			// If Rect is never set, the default empty RectangleF is written as a rectangle at 0, 0
			// with zero size.
			list.Add(new Obmevel.PDF.Atoms.Name("Rect"), new Obmevel.PDF.Atoms.Rectangle(this._rect));
			list.Add(new Obmevel.PDF.Atoms.Name("Open"), new Obmevel.PDF.Atoms.Boolean(this._opened));

			dictionary.Write(stream);
		}

		#endregion
	}
}
