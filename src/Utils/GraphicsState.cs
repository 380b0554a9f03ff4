namespace Obmevel.PDF.Utils
{
	/// <summary>The drawing state that Graphics tracks and that SaveState keeps.</summary>
	public class GraphicsState
	{
	}
}
