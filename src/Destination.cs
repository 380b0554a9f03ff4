using Obmevel.PDF.Atoms;

namespace Obmevel.PDF
{
	/// <summary>An explicit destination [page /XYZ left top zoom]: a point of a page, given from the top-left corner.</summary>
	public class Destination : Atom
	{
		private Page _page;
		private float _left;
		private float _top;
		private float _zoom;

		public Destination(Page page, float x, float y) : this(page, x, y, 0.0f)
		{
		}

		/// <summary>A zoom of 0 keeps the viewer's zoom.</summary>
		public Destination(Page page, float x, float y, float zoom)
		{
			_page = page;
			// Mapped to PDF space once, here, using the height of the page's arena at this moment.
			_left = page.Graphics.TranslateX(x);
			_top = page.Graphics.TranslateY(y);
			_zoom = zoom;
		}

		public override void Write(Obmevel.PDF.Utils.IOutputStream stream)
		{
			Array array = new Array();
			array.Content.Add(new Reference(_page));
			array.Content.Add(new Name("XYZ"));
			array.Content.Add(new Real(_left));
			array.Content.Add(new Real(_top));
			array.Content.Add(new Real(_zoom));
			array.Write(stream);
		}
	}
}
