namespace Obmevel.PDF.Utils
{
	/// <summary>The drawing state that Graphics tracks and that SaveState keeps.</summary>
	public class GraphicsState
	{
		// text (issue 4): the current font and size, the char spacing set with Tc,
		// and the font resource and size last set with Tf
		public Obmevel.PDF.Font Font { get; set; }
		public float FontSize { get; set; }
		public float CharSpacing { get; set; }
		public string FontResource { get; set; }
		public float FontResourceSize { get; set; }
	}
}
