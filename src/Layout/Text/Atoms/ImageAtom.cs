using System.Drawing;
using Obmevel.PDF.Utils;
using Obmevel.PDF.Layout.Text;

namespace Obmevel.PDF.Layout.Text.Atoms
{
	/// <summary>
	/// Represents an image atom.
	/// </summary>
	public class ImageAtom : Atom
	{
		#region Private Fields
		private System.Drawing.Image _internalImage;
		private float _width;
		private float _height;
		private ImageAlignment _alignment;
		private ImageCompressor _compressor;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public ImageAtom()
			: this(null, 0, 0, ImageAlignment.Bottom, null, null)
		{
		}

		/// <summary>
		/// Constructs an instance with the specified internalImage, width, height, alignment, compressor, anchor.
		/// </summary>
		public ImageAtom(System.Drawing.Image internalImage, float width, float height, ImageAlignment alignment, ImageCompressor compressor, Hyperlink hyperlink)
		{
			// Type is set to Image so that code reading an atom's Type can cast it to ImageAtom.
			// The parameterless constructor gives a null image, a zero size and bottom alignment.
			_type = AtomType.Image;
			_internalImage = internalImage;
			// Width and height are stored apart from InternalImage's own dimensions and may differ
			// from them.
			_width = width;
			_height = height;
			_alignment = alignment;
			_hyperlink = hyperlink;
			_compressor = compressor;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the internal image.
		/// </summary>
		public System.Drawing.Image InternalImage
		{
			get
			{
				return _internalImage;
			}
			set
			{
				_internalImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the atom.
		/// </summary>
		public float Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the atom.
		/// </summary>
		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the atom.
		/// </summary>
		public ImageAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				_alignment = value;
			}
		}

		/// <summary>
		/// Gets or sets the image compressor of the atom.
		/// </summary>
		public ImageCompressor Compressor
		{
			get
			{
				return _compressor;
			}
			set
			{
				_compressor = value;
			}
		}
		#endregion
	}
}
