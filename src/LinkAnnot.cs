/*
 * Builds the PDF dictionary for a link annotation from its colour, rectangle, border width and
 * optional action, and writes it to the output stream in a single WriteBody pass.
 */
using Obmevel.PDF.Atoms;

namespace Obmevel.PDF
{
	public class LinkAnnot : Annot
	{
		private System.Drawing.Color _color;
		private System.Drawing.RectangleF _rect;
		private float _borderWidth;
		private Action _action;

		public System.Drawing.Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		public System.Drawing.RectangleF Rect
		{
			get { return _rect; }
			set { _rect = value; }
		}

		public float BorderWidth
		{
			get { return _borderWidth; }
			set { _borderWidth = value; }
		}

		public Action Action
		{
			get { return _action; }
			set { _action = value; }
		}

		protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
		{
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			Dictionary.EntryCollection dictContent = dict.Content;
			dictContent.Add(new Name("Type"), new Name("Annot"));
			dictContent.Add(new Name("Subtype"), new Name("Link"));
			{
				Atoms.Array array = new Atoms.Array();
				// Each channel is scaled from 0–255 to the 0–1 range, so a red of 128 gives about
				// 0.502; the alpha channel is not written.
				float r = _color.R / 255.0f;
				float g = _color.G / 255.0f;
				float b = _color.B / 255.0f;
				array.Content.Add(new Real(r));
				array.Content.Add(new Real(g));
				array.Content.Add(new Real(b));
				dictContent.Add(new Name("C"), array);
			}
			dictContent.Add(new Name("Rect"), new Atoms.Rectangle(_rect));
			{
				// Under the PDF standard the three Border values are horizontal corner radius,
				// vertical corner radius and width, so only the width varies here.
				Atoms.Array array = new Atoms.Array();
				array.Content.Add(new Real(0.0f));
				array.Content.Add(new Real(0.0f));
				array.Content.Add(new Real(_borderWidth));
				dictContent.Add(new Name("Border"), array);
			}
			dictContent.Add(new Name("H"), new Name("N"));
			// The action goes out as an indirect reference, and /A is left out entirely when no
			// action is set.
			if (_action != null)
				dictContent.Add(new Name("A"), new Reference(_action));
			dict.Write(stream);
		}
	}
}
