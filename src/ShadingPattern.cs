#region Import directives

using System;

using Obmevel.PDF.Utils;

#endregion

// Obmevel.PDF.ShadingPattern - Obmevel PDF library

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.ShadingPattern&lt;/CODE> object.
	/// </summary>
	public class ShadingPattern : Pattern
	{
		/// <summary>
		/// The shading used by this pattern.
		/// </summary>
		private Shading				_shading;

		/// <summary>
		/// Initializes a new instance of the &lt;CODE>Obmevel.PDF.ShadingPattern&lt;/CODE> class.
		/// </summary>
		public ShadingPattern()
			: this(0)
		{}
		/// <summary>
		/// Initializes a new instance of the &lt;CODE>Obmevel.PDF.ShadingPattern&lt;/CODE> class
		/// with the specified index.
		/// </summary>
		/// <param name="index">
		/// The index of this pattern.
		/// </param>
		public ShadingPattern(int index)
			: base()
		{
			// initialize fields
			this._index		= index;
			// Shading stays null until it is set. Init and WriteBody both allow that.
			this._shading	= null;

		}

		#region Public initialization methods

		/// <summary>
		/// Inits this shading pattern.
		/// </summary>
		public override void Init()
		{
			// no shading available
			if (this._shading == null) return;

			// initialize shading and add it to document
			this._shading.Document = this._document;
			// Document must be set before Init runs. The shading takes the same document and is
			// added to it as an object of its own.
			this._shading.Init();
			this._document.Add(this._shading);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the shading used by this pattern.
		/// </summary>
		public Shading Shading
		{
			get
			{
				return this._shading;
			}

			set
			{
				this._shading = value;
			}
		}

		#endregion

		#region Protected methods - write support

		/// <summary>
		/// Writes this &lt;CODE>Obmevel.PDF.ShadingPattern&lt;/CODE> instance
		/// to the underlying &lt;CODE>Obmevel.PDF.DocumentWriter&lt;/CODE> instance.
		/// </summary>
		/// <param name="stream">A &lt;CODE>Obmevel.PDF.Utils.IOutputStream&lt;/CODE> object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Obmevel.PDF.Atoms.Dictionary dictionary = new Obmevel.PDF.Atoms.Dictionary();
			dictionary.WrapBound = 1;
			Obmevel.PDF.Atoms.Dictionary.EntryCollection list = dictionary.Content;

			list.Add(new Obmevel.PDF.Atoms.Name("Type"), new Obmevel.PDF.Atoms.Name("Pattern"));
			// PatternType 2 marks a shading pattern, not a tiling one.
			list.Add(new Obmevel.PDF.Atoms.Name("PatternType"), new Obmevel.PDF.Atoms.Integer(2));

			// The six values go in the a b c d e f order of a PDF matrix. Reordering them changes
			// the transform.
			Obmevel.PDF.Atoms.Array matrix = new Obmevel.PDF.Atoms.Array();
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.XScale));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.Rotate));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.Skew));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.YScale));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.XPos));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.YPos));

			list.Add(new Obmevel.PDF.Atoms.Name("Matrix"), matrix);
			
			// With no shading the /Shading entry is left out, just as Init skips it.
			if (this._shading != null)
			{
				list.Add(new Obmevel.PDF.Atoms.Name("Shading"), new Obmevel.PDF.Atoms.Reference(this._shading));
			}

			dictionary.Write(stream);
		}

		#endregion
	}
}
