// Obmevel.PDF.Template - Obmevel PDF library

#region Import directives

using System;

using Obmevel.PDF.Utils;
using Obmevel.PDF.Atoms;

#endregion

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.Template&lt;/CODE> object.
	/// </summary>
	public class Template : Arena
	{
		#region Private fields

		/// <summary>
		/// Numeric suffix for the name that ResourceName builds. It stays 0 until Index is set, so
		/// every template left at the default is named T0.
		/// </summary>
		private int					_index;
		/// <summary>
		/// Written as /Matrix in the order XScale, Rotate, Skew, YScale, XPos, YPos. It starts as
		/// the identity 1 0 0 1 0 0, so the form is placed without transformation.
		/// </summary>
		private Matrix				_matrix;

		#endregion
		#region Public constructors

		/// <summary>
		/// Initializes a new instance of the &lt;CODE>Obmevel.PDF.Template&lt;/CODE> class
		/// with the specified width and height.
		/// </summary>
		/// <param name="width">The width of this template.</param>
		/// <param name="height">The height of this template.</param>
		public Template(float width, float height)
			: base()
		{
			// initialize fields
			this._width				= width;
			// Width and height later become the /BBox from the origin. For example, new
			// Template(200, 100) gives a box from (0, 0) to (200, 100).
			this._height			= height;

			this._graphics			= new Graphics(this);

			this._index				= 0;
			this._matrix			= new Matrix(1, 0, 0, 1, 0, 0);
		}

		#endregion
		#region Public properties

		/// <summary>
		/// Gets or sets the index of this template.
		/// </summary>
		public int Index
		{
			get
			{
				return this._index;
			}

			set
			{
				this._index = value;
			}
		}
		
		/// <summary>
		/// Gets a &lt;CODE>Obmevel.PDF.Utils.Matrix&lt;/CODE> object specifying the transformation
		/// of this template.
		/// </summary>
		public Matrix Matrix
		{
			get
			{
				return this._matrix;
			}
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Gets the resource name of the template.
		/// </summary>
		/// <returns>The resource name of the template.</returns>
		public string ResourceName()
		{
			// Templates are keyed under the XObject resources by this name, so index 3 gives T3.
			// Two templates with the same index in one resource list would produce the same key.
			return "T" + this._index.ToString();
		}

		#endregion

		#region Public notify methods

		/// <summary>
		/// Only the stream is rebound here, and it takes whatever _document holds at that moment.
		/// The template's document therefore has to be set before this runs, or the stream receives
		/// null.
		/// </summary>
		public override void AddNotify()
		{
			// bind the stream to the owning document
			this._stream.Document = this._document;
		}

		#endregion

		#region Protected methods - write support

		/// <summary>
		/// Writes this &lt;CODE>Obmevel.PDF.Template&lt;/CODE> instance
		/// to the underlying &lt;CODE>Obmevel.PDF.DocumentWriter&lt;/CODE> instance. &lt;BR />
		/// 
		/// Object structure: &lt;BR />
		/// &lt;PRE>
		/// n 0 obj
		///    &lt;&lt;
		///       /Type /XObject
		///       /Subtype /Form
		///       /FormType 1
		///       /BBox [x1 y1 x2 y2]
		///       /Matrix [a b c d e f]
		///       /Resources &lt;&lt;
		///          [the stream resource objects]
		///       >> (Optional)
		///       /Length n
		///       [content of stream dictionary]
		///       /Filter [...] (Optional)
		///    >>
		/// stream
		///       [contents of the stream]
		/// endstream
		/// endobj
		/// &lt;/PRE>
		/// </summary>
		/// <param name="stream">A &lt;CODE>Obmevel.PDF.Utils.IOutputStream&lt;/CODE> object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Obmevel.PDF.Atoms.Dictionary dictionary = new Obmevel.PDF.Atoms.Dictionary();
			dictionary.WrapBound = 1;
			Obmevel.PDF.Atoms.Dictionary.EntryCollection list = dictionary.Content;

			list.Add(new Obmevel.PDF.Atoms.Name("Type"), new Obmevel.PDF.Atoms.Name("XObject"));
			list.Add(new Obmevel.PDF.Atoms.Name("Subtype"), new Obmevel.PDF.Atoms.Name("Form"));
			list.Add(new Obmevel.PDF.Atoms.Name("FormType"), new Obmevel.PDF.Atoms.Integer(1));
			// The bounding box always starts at 0, 0, so content drawn at negative coordinates
			// falls outside it.
			list.Add(new Obmevel.PDF.Atoms.Name("BBox"), new Obmevel.PDF.Atoms.Rectangle(0, 0, this._width, this._height));

			// The six values follow PDF's a b c d e f order. With the default identity, this
			// writes [1 0 0 1 0 0].
			Obmevel.PDF.Atoms.Array matrix = new Obmevel.PDF.Atoms.Array();
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.XScale));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.Rotate));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.Skew));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.YScale));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.XPos));
			matrix.Content.Add(new Obmevel.PDF.Atoms.Real(this._matrix.YPos));

			list.Add(new Obmevel.PDF.Atoms.Name("Matrix"), matrix);

			// Each count is read once and used both for the test below and as the loop bound for
			// its section.
			int countFonts = this._fonts.Size;
			int countImages = this._images.Size;
			int countTemplates = this._templates.Size;
			int countGraphicsStates = this._egStates.Size;
			int countPatterns = this._patterns.Size;
				
			// /Resources, including its ProcSet, is written only when at least one of the five
			// lists is non-empty. A template with no fonts, images, templates, graphics states or
			// patterns gets neither key.
			if
			(
				countFonts > 0 ||
				countImages > 0 || countTemplates > 0 ||
				countGraphicsStates > 0 ||
				countPatterns > 0
			)
			{
				Obmevel.PDF.Atoms.Dictionary resources = new Obmevel.PDF.Atoms.Dictionary();
				resources.WrapBound = 1;

				// ProcSet names come from the _procset bit flags in the fixed order PDF, Text,
				// ImageB, ImageC, ImageI. If any resource exists but no bit is set, the array is
				// still added, just empty.
				Obmevel.PDF.Atoms.Array procSet = new Obmevel.PDF.Atoms.Array();

				// required
				if ((this._procset & StreamProcset.PDF) == StreamProcset.PDF)
				{
					procSet.Content.Add(new Obmevel.PDF.Atoms.Name("PDF"));
				}

				if ((this._procset & StreamProcset.Text) == StreamProcset.Text)
				{
					procSet.Content.Add(new Obmevel.PDF.Atoms.Name("Text"));
				}

				if ((this._procset & StreamProcset.ImageB) == StreamProcset.ImageB)
				{
					procSet.Content.Add(new Obmevel.PDF.Atoms.Name("ImageB"));
				}

				if ((this._procset & StreamProcset.ImageC) == StreamProcset.ImageC)
				{
					procSet.Content.Add(new Obmevel.PDF.Atoms.Name("ImageC"));
				}

				if ((this._procset & StreamProcset.ImageI) == StreamProcset.ImageI)
				{
					procSet.Content.Add(new Obmevel.PDF.Atoms.Name("ImageI"));
				}
				
				resources.Content.Add(new Obmevel.PDF.Atoms.Name("ProcSet"), procSet);

				if (countFonts > 0)
				{
					Obmevel.PDF.Atoms.Dictionary fonts = new Obmevel.PDF.Atoms.Dictionary();
					fonts.WrapBound = 16;

					// Each font adds one entry per font reference, keyed by ResourceName(k). A
					// font with two references adds entries for k = 0 and k = 1, each pointing to
					// its own FontReference object.
					for (int j = 0; j < countFonts; j++)
					{
						Obmevel.PDF.Font theFont = this._fonts[j];
						
						for (int k = 0, kLimit = theFont.References.Size; k < kLimit; k++)
						{
							Obmevel.PDF.FontReference theFontReference = theFont.References[k];

							fonts.Content.Add
							(
								new Obmevel.PDF.Atoms.Name
								(
									theFont.ResourceName(k)
								),
								new Obmevel.PDF.Atoms.Reference
								(
									theFontReference
								)
							);
						}
					}

					resources.Content.Add(new Obmevel.PDF.Atoms.Name("Font"), fonts);
				}

				// Images and templates share one XObject dictionary, with all images added before
				// all templates, so names from the two kinds must not collide.
				if (countImages > 0 || countTemplates > 0)
				{
					Obmevel.PDF.Atoms.Dictionary xobjects = new Obmevel.PDF.Atoms.Dictionary();
					xobjects.WrapBound = 16;

					for (int j = 0; j < countImages; j++)
					{
						Obmevel.PDF.Image theImage = this._images[j];

						xobjects.Content.Add
						(
							new Obmevel.PDF.Atoms.Name
							(
								theImage.ResourceName()
							),
							new Obmevel.PDF.Atoms.Reference
							(
								theImage
							)
						);
					}

					for (int j = 0; j < countTemplates; j++)
					{
						Obmevel.PDF.Template theTemplate = this._templates[j];

						xobjects.Content.Add
						(
							new Obmevel.PDF.Atoms.Name
							(
								theTemplate.ResourceName()
							),
							new Obmevel.PDF.Atoms.Reference
							(
								theTemplate
							)
						);
					}

					resources.Content.Add(new Obmevel.PDF.Atoms.Name("XObject"), xobjects);
				}

				if (countGraphicsStates > 0)
				{
					Obmevel.PDF.Atoms.Dictionary egStates = new Obmevel.PDF.Atoms.Dictionary();
					egStates.WrapBound = 16;

					// Each graphics state is listed under its own ResourceName and referenced as a
					// separate object.
					for (int j = 0; j < countGraphicsStates; j++)
					{
						Obmevel.PDF.ExtGState theExtGState = this._egStates[j];

						egStates.Content.Add
						(
							new Obmevel.PDF.Atoms.Name
							(
								theExtGState.ResourceName()
							),
							new Obmevel.PDF.Atoms.Reference
							(
								theExtGState
							)
						);
					}

					resources.Content.Add(new Obmevel.PDF.Atoms.Name("ExtGState"), egStates);
				}

				if (countPatterns > 0)
				{
					Obmevel.PDF.Atoms.Dictionary patterns = new Obmevel.PDF.Atoms.Dictionary();
					patterns.WrapBound = 16;
					
					// Patterns are keyed as P plus their index, following Pattern.ResourceName, so
					// pattern 2 appears as P2.
					for (int j = 0; j < countPatterns; j++)
					{
						Obmevel.PDF.Pattern thePattern = this._patterns[j];

						patterns.Content.Add
						(
							new Obmevel.PDF.Atoms.Name
							(
								thePattern.ResourceName()
							),
							new Obmevel.PDF.Atoms.Reference
							(
								thePattern
							)
						);
					}

					resources.Content.Add(new Obmevel.PDF.Atoms.Name("Pattern"), patterns);
				}

				list.Add(new Obmevel.PDF.Atoms.Name("Resources"), resources);
			}
			// else no resources

			// + 1 for 13
			list.Add(new Obmevel.PDF.Atoms.Name("Length"), new Obmevel.PDF.Atoms.Long(this._stream.Content.Size + 1));

			// stream part
			for (int i = 0, isize = this._stream.Dictionary.Content.Size; i < isize; i++)
			{
				// The stream dictionary's entries follow /Length and precede /Filter. The written
				// key order is therefore: fixed form keys, Resources, Length, stream entries,
				// Filter.
				Obmevel.PDF.Atoms.Dictionary.Entry entry = new Obmevel.PDF.Atoms.Dictionary.Entry
				(
					this._stream.Dictionary.Content[i]
				);

				list.Add(entry);
			}

			// ASCII85Decode is listed before FlateDecode because PDF decodes filters in the listed
			// order, while Stream.ApplyFilters encodes with Flate first and ASCII85 second.
			if (this._stream.Filters != StreamFilter.NoFilter)
			{
				Obmevel.PDF.Atoms.Array filters = new Obmevel.PDF.Atoms.Array();
				filters.Shrink = true;

				if ((this._stream.Filters & StreamFilter.ASCII85Decode) == StreamFilter.ASCII85Decode)
				{
					filters.Content.Add(new Obmevel.PDF.Atoms.Name("ASCII85Decode"));
				}

				if ((this._stream.Filters & StreamFilter.FlateDecode) == StreamFilter.FlateDecode)
				{
					filters.Content.Add(new Obmevel.PDF.Atoms.Name("FlateDecode"));
				}

				list.Add(new Obmevel.PDF.Atoms.Name("Filter"), filters);
			}

			dictionary.Write(stream);

			// A line feed ends the dictionary, and CR LF after the stream keyword marks where the
			// raw bytes begin.
			stream.Write((byte) 10);
			stream.Write("stream");
			stream.Write((byte) 13);
			stream.Write((byte) 10);
			
			Encryptor encryptor = stream.Encryptor;
			// With an encryptor, the CR byte is appended to the content before encryption and is
			// encrypted with it. Without one, the CR is written in clear afterwards. Either way,
			// 500 content bytes produce 501 bytes, matching the Length of 501 computed earlier
			// from Size + 1.
			if (encryptor != null)
			{
				// correct ASCII85 data
				this._stream.Content.Write((byte) 13);

				Obmevel.Utils.Encryption.RC4Encryptor rc4 = encryptor.RC4Encryptor;
				// Only the first Size bytes of Buffer are passed, not its full array. Because RC4
				// is a stream cipher, the result has that same length.
				byte[] encrypted = rc4.Encrypt(this._stream.Content.Buffer, this._stream.Content.Size, encryptor.Key, Encryptor.KeyLength);
				stream.WriteUnchecked(encrypted);
			}
			else
			{
				// Unencrypted content is written as is, followed by the CR byte that /Length
				// already counted.
				stream.WriteUnchecked(this._stream.Content);
				stream.Write((byte) 13);
			}

			// The endstream keyword follows the trailing CR directly, so the data ends exactly at
			// the counted length.
			stream.Write("endstream");
		}

		#endregion
	}
}
