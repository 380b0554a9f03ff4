using System;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
	/// <summary>A PDF document: the objects it holds and how it is saved.</summary>
	public class Document
	{
		private ObjectCollection _objects;
		private Catalog _catalog;
		private Pages _pages;
		private Info _info;
		private Outline _outlines;
		private DocumentOption _options;
		private Encrypt _encrypt;
		private Obmevel.Utils.IO.FileBuffer _tempBuffer;
		private FlateEncoder _flateEncoder;
		private ASCII85Encoder _ascii85Encoder;
		private ExtGStateCollection _extGStates;
		private int _patternCount;
		private int _templateCount;
		private FontCollection _fonts;
		private ImageCollection _images;

		public Document()
		{
			_objects = new ObjectCollection();
			_options = DocumentOption.None;
			_encrypt = null;
			_tempBuffer = null;
			_flateEncoder = new FlateEncoder();
			_ascii85Encoder = new ASCII85Encoder();
			_extGStates = new ExtGStateCollection();
			_patternCount = 0;
			_templateCount = 0;
			_fonts = new FontCollection();
			_images = new ImageCollection();

			_catalog = new Catalog();
			Add(_catalog);
			_pages = new Pages();
			Add(_pages);
			_catalog.Pages = _pages;
			_info = new Info();
			Add(_info);
			_outlines = new Outline();
			Add(_outlines);
			_catalog.Outlines = _outlines;
		}

		public Catalog Catalog
		{
			get { return _catalog; }
		}

		public Pages Pages
		{
			get { return _pages; }
		}

		public Info Info
		{
			get { return _info; }
		}

		/// <summary>The root of the bookmarks.</summary>
		public Outline Outlines
		{
			get { return _outlines; }
		}

		public DocumentOption Options
		{
			get { return _options; }
			set
			{
				_options = value;
				if ((_options & DocumentOption.TempFile) == DocumentOption.TempFile && _tempBuffer == null)
				{
					_tempBuffer = new Obmevel.Utils.IO.FileBuffer();
				}
			}
		}

		/// <summary>Security settings; null saves the document unencrypted.</summary>
		public Encrypt Encrypt
		{
			get { return _encrypt; }
			set { _encrypt = value; }
		}

		/// <summary>Where image data waits until the save; null keeps it in memory.</summary>
		public Obmevel.Utils.IO.FileBuffer TempBuffer
		{
			get { return _tempBuffer; }
		}

		public FlateEncoder FlateEncoder
		{
			get { return _flateEncoder; }
		}

		public ASCII85Encoder ASCII85Encoder
		{
			get { return _ascii85Encoder; }
		}

		/// <summary>Numbers an object and makes it part of the document.</summary>
		public void Add(Object o)
		{
			_objects.Add(o);
			o.Number = _objects.Size;
			o.Document = this;
			Template template = o as Template;
			if (template != null && template.Index == 0)
			{
				template.Index = ++_templateCount;
			}
			o.AddNotify();
		}

		/// <summary>The document's font for this face and style (one instance each), made at the first request.</summary>
		public Obmevel.PDF.Font Font(System.Drawing.Font font, bool embed)
		{
			Obmevel.PDF.Font found = FindFont(font.FontFamily.Name, font.Style, false, embed);
			return found != null ? found : AddFont(new TrueTypeFont(_fonts.Size + 1, font), embed);
		}

		/// <summary>As Font(System.Drawing.Font, bool); null when no file of the LocalFont's family is found.</summary>
		public Obmevel.PDF.Font Font(LocalFont font, bool embed)
		{
			Obmevel.PDF.Font found = FindFont(font.Name, font.Style, true, embed);
			return found != null ? found : AddFont(new TrueTypeFont(_fonts.Size + 1, font), embed);
		}

		private Obmevel.PDF.Font FindFont(string name, System.Drawing.FontStyle style, bool local, bool embed)
		{
			style &= System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
			for (int i = 0; i < _fonts.Size; i++)
			{
				Obmevel.PDF.Font font = _fonts[i];
				if ((font.LocalFont != null) == local && font.Style == style && string.Equals(font.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					if (embed && !font.Embeded)
					{
						font.Embed();
					}
					return font;
				}
			}
			return null;
		}

		private Obmevel.PDF.Font AddFont(TrueTypeFont font, bool embed)
		{
			// the font is no PDF object of its own: Init adds its descriptor and references
			font.Document = this;
			font.Init();
			if (font.Corrupted)
			{
				return null;
			}
			if (embed)
			{
				font.Embed();
			}
			_fonts.Add(font);
			return font;
		}

		/// <summary>The image object for a System.Drawing image; with cached, the one made before for it and this compressor type.</summary>
		public Obmevel.PDF.Image Image(System.Drawing.Image image, ImageCompressor compressor, bool cached)
		{
			// as Image.Init: no compressor is Flate RGB
			if (compressor == null)
			{
				compressor = new FlateRGBImageCompressor();
			}
			for (int i = 0; cached && i < _images.Size; i++)
			{
				if (_images[i].InternalImage == image && _images[i].Compressor.GetType() == compressor.GetType())
				{
					return _images[i];
				}
			}
			Obmevel.PDF.Image result = new Obmevel.PDF.Image(_images.Size + 1);
			result.InternalImage = image;
			result.Compressor = compressor;
			Add(result);
			result.Init();
			_images.Add(result);
			if (image != null && System.Drawing.Image.IsAlphaPixelFormat(image.PixelFormat))
			{
				int[] pixels = ImageCompressor.Pixels(image);
				bool transparent = false;
				for (int i = 0; i < pixels.Length; i++)
				{
					int alpha = (pixels[i] >> 24) & 0xFF;
					transparent |= alpha < 255;
					// white (mask sample 1) is masked out
					pixels[i] = alpha < 128 ? -1 : unchecked((int)0xFF000000);
				}
				if (transparent)
				{
					System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, image.Width, image.Height),
						System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
					bitmap.UnlockBits(data);
					Obmevel.PDF.Image mask = new Obmevel.PDF.Image(result.Index);
					mask.InternalImage = bitmap;
					mask.Compressor = new FlateBWImageCompressor();
					mask.IsMask = true;
					Add(mask);
					mask.Init();
					result.Mask = mask;
					result.Transparent = true;
				}
			}
			return result;
		}

		/// <summary>The opacity parameters for the state's pen and brush alpha, one per pair.</summary>
		public Obmevel.PDF.ExtGState ExtGState(GraphicsState state)
		{
			float strokeOpacity = state.StrokeAlpha / 255f;
			float nonstrokeOpacity = state.FillAlpha / 255f;
			for (int i = 0; i < _extGStates.Size; i++)
			{
				Obmevel.PDF.ExtGState cached = _extGStates[i];
				if (cached.StrokeOpacity == strokeOpacity && cached.NonstrokeOpacity == nonstrokeOpacity)
				{
					return cached;
				}
			}
			Obmevel.PDF.ExtGState extGState = new Obmevel.PDF.ExtGState(_extGStates.Size + 1);
			extGState.StrokeOpacity = strokeOpacity;
			extGState.NonstrokeOpacity = nonstrokeOpacity;
			_extGStates.Add(extGState);
			Add(extGState);
			return extGState;
		}

		/// <summary>A shading pattern for a LinearGradientBrush, in the brush's coordinates; null for other brushes.</summary>
		public Obmevel.PDF.Pattern Pattern(System.Drawing.Brush brush)
		{
			System.Drawing.Drawing2D.LinearGradientBrush gradient = brush as System.Drawing.Drawing2D.LinearGradientBrush;
			if (gradient == null)
			{
				return null;
			}
			LinearGradientFunction function = new LinearGradientFunction();
			System.Drawing.Drawing2D.ColorBlend blend = null;
			try
			{
				blend = gradient.InterpolationColors;
			}
			catch (ArgumentException)
			{
				// no interpolation colours set
			}
			if (blend != null && blend.Colors.Length > 1)
			{
				function.Colors = blend.Colors;
				function.Positions = blend.Positions;
			}
			else
			{
				function.Colors = gradient.LinearColors;
				function.Positions = new float[] { 0f, 1f };
			}
			// the gradient runs across the brush rectangle, as the brush transform places it
			System.Drawing.RectangleF rectangle = gradient.Rectangle;
			System.Drawing.PointF[] points = new System.Drawing.PointF[]
			{
				new System.Drawing.PointF(rectangle.Left, rectangle.Top + rectangle.Height / 2),
				new System.Drawing.PointF(rectangle.Right, rectangle.Top + rectangle.Height / 2)
			};
			gradient.Transform.TransformPoints(points);
			AxialShading shading = new AxialShading();
			shading.Coords = new System.Drawing.RectangleF(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
			shading.Function = function;
			ShadingPattern pattern = new ShadingPattern(++_patternCount);
			pattern.Shading = shading;
			pattern.Document = this;
			pattern.Init();
			Add(pattern);
			return pattern;
		}

		public void Save(string path)
		{
			using (System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				Save(file);
			}
		}

		public void Save(System.IO.Stream target)
		{
			if (_catalog.ViewerPreferences != null && _catalog.ViewerPreferences.Document == null)
			{
				Add(_catalog.ViewerPreferences);
			}
			if (_catalog.Metadata != null && _catalog.Metadata.Document == null)
			{
				Add(_catalog.Metadata);
			}
			Encryptor encryptor = null;
			if (_encrypt != null)
			{
				encryptor = new Encryptor();
				_encrypt.CreateKeys(encryptor);
				if (_encrypt.Document == null)
				{
					Add(_encrypt);
				}
			}

			// embedding follows the option as it stands now, as the filters do
			for (int i = 0; (_options & DocumentOption.EmbedFonts) == DocumentOption.EmbedFonts && i < _fonts.Size; i++)
			{
				if (!_fonts[i].Embeded)
				{
					_fonts[i].Embed();
				}
			}

			StreamFilter filters = StreamFilter.NoFilter;
			if ((_options & DocumentOption.Compress) == DocumentOption.Compress)
				filters |= StreamFilter.FlateDecode;
			if ((_options & DocumentOption.Encode) == DocumentOption.Encode)
				filters |= StreamFilter.ASCII85Decode;

			int count = _objects.Size;
			for (int i = 0; i < count; i++)
			{
				Object o = _objects[i];
				Stream stream = o is Template ? ((Template)o).Stream : o as Stream;
				if (stream != null)
				{
					stream.Filters = filters;
					stream.ApplyFilters();
				}
			}

			DocumentWriter writer = new DocumentWriter(target);
			writer.Write("%PDF-1.4");
			writer.Write((byte)10);
			writer.WriteUnchecked(new byte[] { (byte)'%', 0xE2, 0xE3, 0xCF, 0xD3, 10 });
			long[] offsets = new long[count];
			for (int i = 0; i < count; i++)
			{
				Object o = _objects[i];
				offsets[i] = writer.Offset;
				if (encryptor != null)
				{
					encryptor.SetObject(o.Number, o.Generation);
				}
				writer.Encryptor = encryptor;
				o.Write(writer);
				writer.Flush();
			}
			writer.Encryptor = null;

			long xref = writer.Offset;
			writer.Write("xref");
			writer.Write((byte)10);
			writer.Write("0 ");
			writer.Write(count + 1);
			writer.Write((byte)10);
			writer.Write("0000000000 65535 f\r\n");
			for (int i = 0; i < count; i++)
			{
				writer.Write(offsets[i].ToString("0000000000"));
				writer.Write(" 00000 n\r\n");
			}
			Atoms.Dictionary trailer = new Atoms.Dictionary();
			trailer.WrapBound = 1;
			trailer.Content.Add(new Atoms.Name("Size"), new Atoms.Integer(count + 1));
			trailer.Content.Add(new Atoms.Name("Root"), new Atoms.Reference(_catalog));
			trailer.Content.Add(new Atoms.Name("Info"), new Atoms.Reference(_info));
			if (_encrypt != null)
			{
				trailer.Content.Add(new Atoms.Name("Encrypt"), new Atoms.Reference(_encrypt));
			}
			writer.Write("trailer");
			writer.Write((byte)10);
			trailer.Write(writer);
			writer.Write((byte)10);
			writer.Write("startxref");
			writer.Write((byte)10);
			writer.Write(xref);
			writer.Write((byte)10);
			writer.Write("%%EOF");
			writer.Write((byte)10);
			writer.Flush();
			// the images are written: the temporary file is done with
			if (_tempBuffer != null)
			{
				_tempBuffer.Dispose();
				_tempBuffer = null;
			}
		}
	}

	/// <summary>The output of Document.Save: buffers what is written and passes it on to the target,
	/// counting the bytes so that the cross-reference table gets each object's offset.</summary>
	public class DocumentWriter : OutputStream
	{
		private System.IO.Stream _target;
		private long _written;

		public DocumentWriter(System.IO.Stream target)
		{
			_target = target;
			_written = 0;
		}

		/// <summary>The offset of the next byte from the start of the file.</summary>
		public long Offset
		{
			get { return _written + Size; }
		}

		public void Flush()
		{
			_target.Write(Buffer, 0, Size);
			_written += Size;
			Clear();
		}
	}
}
