/*
 * Enumerates path command kinds: move, line, curve, close, and Default.
 */
namespace Obmevel.PDF.Layout.Shape.Commands
{
	public enum CommandType
	{
		Default,
		MoveTo,
		LineTo,
		CurveTo,
		ClosePath
	}
}
