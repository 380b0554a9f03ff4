#region Import directives

using System;
using System.IO;

using Obmevel.PDF.Utils;

#endregion

namespace Obmevel.PDF
{
	/// <summary>
	/// Represents a &lt;CODE>Obmevel.PDF.Stream&lt;/CODE> object. &lt;BR />
	/// The content can be encoded with the FlateDecode and ASCII85Decode filters.
	/// </summary>
	public class Stream : Object
	{
		#region Protected members

		/// <summary>
		/// Fields which are used internally by this instance.
		/// </summary>
		#region Protected fields
		protected OutputStream		_content;
		
		protected StreamFilter		_filters;

		#endregion

		#endregion
		#region Public constructors
		
		/// <summary>
		/// Initializes a new instance of the &lt;CODE>Obmevel.PDF.Stream&lt;/CODE> class.
		/// </summary>
		public Stream()
			: base()
		{
			// initialize fields
			this._content		= new OutputStream();
			// There are no filters by default, so the content is written as is.
			this._filters		= StreamFilter.NoFilter;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the &lt;CODE>Obmevel.PDF.Utils.OutputStream&lt;/CODE> object containing
		/// the content of this &lt;CODE>Obmevel.PDF.Stream&lt;/CODE> instance.
		/// </summary>
		public OutputStream Content
		{
			get
			{
				return this._content;
			}
		}

		/// <summary>
		/// Gets or sets the filters applied on content of this
		/// &lt;CODE>Obmevel.PDF.Stream&lt;/CODE> instance.
		/// </summary>
		public StreamFilter Filters
		{
			get
			{
				return this._filters;
			}

			set
			{
				this._filters = value;
			}
		}

		#endregion

		#region Public methods

		 /// <summary>
		 /// Applies filters defined by this Obmevel.PDF.Stream object.
		 /// </summary>
		public void ApplyFilters()
		{
			if ((this._filters & StreamFilter.FlateDecode) == StreamFilter.FlateDecode)
			{
				// Content under 50 bytes skips Flate and the flag is cleared, so /Filter never
				// names an encoding that was not applied.
				if (this._content.Size < 50)
				{
					this._filters &= ~StreamFilter.FlateDecode;
				}
				else
				{
					// Both encoders come from _document, so the stream must belong to a document
					// before filters are applied.
					this._content = this._document.FlateEncoder.Encode(this._content);
				}
			}

			if ((this._filters & StreamFilter.ASCII85Decode) == StreamFilter.ASCII85Decode)
			{
				// encode
				this._content.Write((byte) 13);
				// Flate runs before ASCII85, so the ASCII85 text wraps the compressed bytes.
				this._content = this._document.ASCII85Encoder.Encode(this._content);
			}
		}

		#endregion

		#region Protected methods - write support

		/// <summary>
		/// Writes this &lt;CODE>Obmevel.PDF.Stream&lt;/CODE> instance
		/// to the underlying &lt;CODE>Obmevel.PDF.DocumentWriter&lt;/CODE> instance. &lt;BR />
		/// 
		/// Object structure: &lt;BR />
		/// &lt;PRE>
		/// n 0 obj
		///    &lt;&lt;
		///       /Length n
		///       [content of _dictionary]
		///       /Filter [...] (Optional)
		///    >>
		/// stream
		///       [data of stream]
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

			// + 1 for 13
			list.Add(new Obmevel.PDF.Atoms.Name("Length"), new Obmevel.PDF.Atoms.Long(this._content.Size + 1));

			for (int i = 0, isize = this._dictionary.Content.Size; i < isize; i++)
			{
				Obmevel.PDF.Atoms.Dictionary.Entry entry = new Obmevel.PDF.Atoms.Dictionary.Entry
				(
					this._dictionary.Content[i]
				);

				list.Add(entry);
			}

			// ApplyFilters must run before this, so /Filter and /Length describe the encoded
			// content.
			if (this._filters != StreamFilter.NoFilter)
			{
				Obmevel.PDF.Atoms.Array filters = new Obmevel.PDF.Atoms.Array();
				filters.Shrink = true;

				// Decoders run in array order, so ASCII85Decode comes first to undo the last
				// encoding applied.
				if ((this._filters & StreamFilter.ASCII85Decode) == StreamFilter.ASCII85Decode)
				{
					filters.Content.Add(new Obmevel.PDF.Atoms.Name("ASCII85Decode"));
				}

				if ((this._filters & StreamFilter.FlateDecode) == StreamFilter.FlateDecode)
				{
					filters.Content.Add(new Obmevel.PDF.Atoms.Name("FlateDecode"));
				}

				list.Add(new Obmevel.PDF.Atoms.Name("Filter"), filters);
			}

			dictionary.Write(stream);

			stream.Write((byte) 10);
			stream.Write("stream");
			// The stream keyword must be followed by an end-of-line; CR LF is used here.
			stream.Write((byte) 13);
			stream.Write((byte) 10);

			Encryptor encryptor = stream.Encryptor;
			// Both paths put one CR after the data, which matches the Length of Size plus 1. With
			// encryption the CR is appended before encrypting, so it is encrypted too.
			if (encryptor != null)
			{
				// correct ASCII85 data
				this._content.Write((byte) 13);

				Obmevel.Utils.Encryption.RC4Encryptor rc4 = encryptor.RC4Encryptor;
				byte[] encrypted = rc4.Encrypt(this._content.Buffer, this._content.Size, encryptor.Key, Encryptor.KeyLength);
				stream.WriteUnchecked(encrypted);
			}
			else
			{
				stream.WriteUnchecked(this._content);
				stream.Write((byte) 13);
			}

			// The content is released right after this, so a Stream can be written only once and
			// Content is null afterwards.
			stream.Write("endstream");

			// free memory
			this._content = null;
		}

		#endregion
	}
}
