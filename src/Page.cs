/*
 * Describes one PDF page on top of the drawing surface it inherits. The constructor sets size,
 * rotation, a Graphics for drawing, an annotation collection owned by the page and a content list
 * that starts with the inherited stream. The helper methods place annotations through the Graphics
 * coordinate translation. WriteBody gathers the inherited font, image, template, graphics-state
 * and pattern lists into /Resources, then references the content streams and annotations.
 */
using Obmevel.PDF.Atoms;

namespace Obmevel.PDF
{
	public class Page : Arena
	{
		private Pages _parent;
		private PageRotate _rotate;
		private AnnotCollection _annots;
		private ObjectCollection _contents;

		/// <summary>
		/// 612 by 792 units is 8.5 by 11 inches at the PDF default of 72 units per inch.
		/// </summary>
		public Page() : this(612.0f, 792.0f, PageRotate.Angle0)
		{
		}

		public Page(float width, float height) : this(width, height, PageRotate.Angle0)
		{
		}

		public Page(float width, float height, PageRotate angle)
		{
			_width = width;
			_height = height;
			_graphics = new Graphics(this);

			_parent = null;
			_rotate = angle;

			_annots = new AnnotCollection();
			_annots.Owner = this;

			_contents = new ObjectCollection();
			// The inherited stream is placed first, so /Contents lists it before any stream added
			// later.
			_contents.Add(_stream);
		}

		public Pages Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public PageRotate Rotate
		{
			get { return _rotate; }
		}

		public AnnotCollection Annots
		{
			get { return _annots; }
		}

		public Obmevel.PDF.ObjectCollection Contents
		{
			get { return _contents; }
		}

		public override void AddNotify()
		{
			// Registers the page's inherited stream with the document; the page's /Contents array
			// refers to that stream by Reference.
			_document.Add(_stream);
		}

		public PopupAnnot AddPopupAnnot(float x, float y, float width, float height, bool opened)
		{
			PopupAnnot annot = new PopupAnnot();
			// The rectangle's Y is translated from y + height, the edge opposite y, while width
			// and height pass through unchanged.
			annot.Rect = new System.Drawing.RectangleF(_graphics.TranslateX(x), _graphics.TranslateY(y + height), width, height);
			annot.Opened = opened;
			_annots.Add(annot);
			return annot;
		}

		public TextAnnot AddTextAnnot(float x, float y, string title, string text, System.Drawing.Color color)
		{
			TextAnnot annot = new TextAnnot();
			annot.Color = color;
			// Text annotations get a fixed 32 by 32 box, translated the same way from y + 32.
			annot.Rect = new System.Drawing.RectangleF(_graphics.TranslateX(x), _graphics.TranslateY(y + 32.0f), 32.0f, 32.0f);
			annot.Title = title;
			annot.Text = text;
			_annots.Add(annot);
			return annot;
		}

		public FreeTextAnnot AddFreeTextAnnot(float x, float y, float width, float height, float borderWidth, string text, System.Drawing.Color backColor, System.Drawing.Color textColor, float textSize)
		{
			FreeTextAnnot annot = new FreeTextAnnot();
			annot.Rect = new System.Drawing.RectangleF(_graphics.TranslateX(x), _graphics.TranslateY(y + height), width, height);
			annot.Text = text;
			annot.BackColor = backColor;
			annot.TextColor = textColor;
			annot.TextSize = textSize;
			annot.BorderWidth = borderWidth;
			_annots.Add(annot);
			return annot;
		}

		protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
		{
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			Dictionary.EntryCollection dictContent = dict.Content;
			dictContent.Add(new Name("Type"), new Name("Page"));

			if (_parent != null)
				dictContent.Add(new Name("Parent"), new Reference(_parent));

			dictContent.Add(new Name("MediaBox"), new Atoms.Rectangle(0.0f, 0.0f, _width, _height));

			// A value outside the four listed angles writes no /Rotate entry.
			switch (_rotate)
			{
				case PageRotate.Angle0: dictContent.Add(new Name("Rotate"), new Atoms.Integer(0)); break;
				case PageRotate.Angle90: dictContent.Add(new Name("Rotate"), new Atoms.Integer(90)); break;
				case PageRotate.Angle180: dictContent.Add(new Name("Rotate"), new Atoms.Integer(180)); break;
				case PageRotate.Angle270: dictContent.Add(new Name("Rotate"), new Atoms.Integer(270)); break;
			}

			int fontCount = _fonts.Size;
			int imageCount = _images.Size;
			int templateCount = _templates.Size;
			int egStateCount = _egStates.Size;
			int patternCount = _patterns.Size;

			// /Resources, including /ProcSet, is emitted only when at least one resource list is
			// non-empty; a page with none gets no /Resources at all.
			if (fontCount > 0 || imageCount > 0 || templateCount > 0 || egStateCount > 0 || patternCount > 0)
			{
				Dictionary rd = new Dictionary();
				rd.WrapBound = 1;

				{
					Atoms.Array array = new Atoms.Array();
					// Each flag set in _procset adds its name, in fixed order from PDF to ImageI.
					if ((_procset & StreamProcset.PDF) == StreamProcset.PDF)
						array.Content.Add(new Name("PDF"));
					if ((_procset & StreamProcset.Text) == StreamProcset.Text)
						array.Content.Add(new Name("Text"));
					if ((_procset & StreamProcset.ImageB) == StreamProcset.ImageB)
						array.Content.Add(new Name("ImageB"));
					if ((_procset & StreamProcset.ImageC) == StreamProcset.ImageC)
						array.Content.Add(new Name("ImageC"));
					if ((_procset & StreamProcset.ImageI) == StreamProcset.ImageI)
						array.Content.Add(new Name("ImageI"));
					rd.Content.Add(new Name("ProcSet"), array);
				}

				if (fontCount > 0)
				{
					Dictionary fd = new Dictionary();
					fd.WrapBound = 16;
					for (int i = 0; i < fontCount; i++)
					{
						Font font = _fonts[i];
						// A font can hold several references, each written under its own name from
						// ResourceName(j), so one font may fill several /Font entries.
						for (int j = 0, jend = font.References.Size; j < jend; j++)
						{
							FontReference fr = font.References[j];
							fd.Content.Add(new Name(font.ResourceName(j)), new Reference(fr));
						}
					}
					rd.Content.Add(new Name("Font"), fd);
				}

				// Images and templates share one /XObject dictionary, with the images listed
				// first.
				if (imageCount > 0 || templateCount > 0)
				{
					Dictionary xd = new Dictionary();
					xd.WrapBound = 16;
					for (int i = 0; i < imageCount; i++)
					{
						Image image = _images[i];
						xd.Content.Add(new Name(image.ResourceName()), new Reference(image));
					}
					for (int i = 0; i < templateCount; i++)
					{
						Template template = _templates[i];
						xd.Content.Add(new Name(template.ResourceName()), new Reference(template));
					}
					rd.Content.Add(new Name("XObject"), xd);
				}

				if (egStateCount > 0)
				{
					Dictionary sd = new Dictionary();
					sd.WrapBound = 16;
					for (int i = 0; i < egStateCount; i++)
					{
						ExtGState eg = _egStates[i];
						sd.Content.Add(new Name(eg.ResourceName()), new Reference(eg));
					}
					rd.Content.Add(new Name("ExtGState"), sd);
				}

				if (patternCount > 0)
				{
					Dictionary pd = new Dictionary();
					pd.WrapBound = 16;
					for (int i = 0; i < patternCount; i++)
					{
						Pattern pt = _patterns[i];
						pd.Content.Add(new Name(pt.ResourceName()), new Reference(pt));
					}
					rd.Content.Add(new Name("Pattern"), pd);
				}

				dictContent.Add(new Name("Resources"), rd);
			}

			int contentCount = _contents.Size;
			// The constructor adds the stream, so this holds unless Contents has been emptied
			// through its public methods.
			if (contentCount > 0)
			{
				Atoms.Array array = new Atoms.Array();
				array.Shrink = true;
				for (int i = 0; i < contentCount; i++)
				{
					array.Content.Add(new Reference(_contents[i]));
				}
				dictContent.Add(new Name("Contents"), array);
			}

			// Each annotation is referenced indirectly, in collection order.
			int annotCount = _annots.Size;
			if (annotCount > 0)
			{
				Atoms.Array array = new Atoms.Array();
				for (int i = 0; i < annotCount; i++)
				{
					array.Content.Add(new Reference(_annots[i]));
				}
				dictContent.Add(new Name("Annots"), array);
			}

			dict.Write(stream);
		}
	}
}
