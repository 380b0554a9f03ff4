/*
 * Holds a text annotation's color, rectangle, title, contents, modification date and optional
 * popup, and writes them as a PDF annotation dictionary of subtype Text. Assigning Popup links the
 * popup back to this annotation and, if this annotation already belongs to a document, adds the
 * popup to that document. Title, contents, date and popup are written only when present.
 */
#region Import directives

using System;
using System.Drawing;

using Obmevel.PDF.Utils;

#endregion

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.TextAnnot&lt;/CODE> object.
	/// </summary>
	public class TextAnnot : Annot
	{
		#region Private fields

		// Obmevel.PDF.TextAnnot
		private Color				_color;
		private RectangleF			_rect;
		private string				_title;
		private string				_text;
		private Obmevel.PDF.Atoms.Date	_date;
		/// <summary>
		/// Setting this through the Popup property is what fills in the popup's Parent. Assigning
		/// the field directly would skip that link.
		/// </summary>
		private PopupAnnot			_popup;

		#endregion

		public Color Color
		{
			get
			{
				return this._color;
			}

			set
			{
				this._color = value;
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
		public string Title
		{
			get
			{
				return this._title;
			}

			set
			{
				this._title = value;
			}
		}
		public string Text
		{
			get
			{
				return this._text;
			}

			set
			{
				this._text = value;
			}
		}
		public Obmevel.PDF.Atoms.Date Date
		{
			get
			{
				return this._date;
			}

			set
			{
				this._date = value;
			}
		}
		public PopupAnnot Popup
		{
			get
			{
				return this._popup;
			}

			set
			{
				this._popup = value;

				// Assigning null only clears the field. A popup that was attached earlier keeps
				// this annotation as its Parent.
				if (this._popup != null)
				{
					this._popup.Parent = this;
					// The popup is added only when this annotation already has a document and the
					// popup has none. A popup set before this annotation joins a document is not
					// added here.
					if (this._document != null && this._popup.Document == null)
						this._document.Add(this._popup);
				}
			}
		}

		#region Protected methods - write support

		/// <summary>
		/// Writes this &lt;CODE>Obmevel.PDF.TextAnnot&lt;/CODE> instance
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
			list.Add(new Obmevel.PDF.Atoms.Name("Subtype"), new Obmevel.PDF.Atoms.Name("Text"));

			list.Add(new Obmevel.PDF.Atoms.Name("F"), new Obmevel.PDF.Atoms.Integer(28));

			Obmevel.PDF.Atoms.Array color = new Obmevel.PDF.Atoms.Array();

			// Each channel is scaled from 0–255 to 0–1, and alpha is ignored. For example, R 255,
			// G 128, B 0 becomes 1.0, about 0.502, and 0.0.
			float r = this._color.R / 255.0f;
			float g = this._color.G / 255.0f;
			float b	= this._color.B / 255.0f;

			color.Content.Add(new Obmevel.PDF.Atoms.Real(r));
			color.Content.Add(new Obmevel.PDF.Atoms.Real(g));
			color.Content.Add(new Obmevel.PDF.Atoms.Real(b));
			
			list.Add(new Obmevel.PDF.Atoms.Name("C"), color);
			list.Add(new Obmevel.PDF.Atoms.Name("Rect"), new Obmevel.PDF.Atoms.Rectangle(this._rect));

			// A null or empty title leaves out /T rather than writing an empty string. /Contents
			// below is handled the same way.
			if (this._title != null && this._title.Length > 0)
			{
				list.Add(new Obmevel.PDF.Atoms.Name("T"), new Obmevel.PDF.Atoms.String(this._title));
			}

			if (this._text != null && this._text.Length > 0)
			{
				list.Add(new Obmevel.PDF.Atoms.Name("Contents"), new Obmevel.PDF.Atoms.String(this._text));
			}

			if (this._date != null)
			{
				// The date is already a PDF atom, so it is added as the /M value directly without
				// conversion.
				list.Add(new Obmevel.PDF.Atoms.Name("M"), this._date);
			}

			if (this._popup != null)
			{
				list.Add(new Obmevel.PDF.Atoms.Name("Popup"), new Obmevel.PDF.Atoms.Reference(this._popup));
			}

			dictionary.Write(stream);
		}

		#endregion
	}
}
