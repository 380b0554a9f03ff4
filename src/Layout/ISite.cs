using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents a container that places elements in its own coordinate system.
	/// </summary>
	public interface ISite
	{
		PointF SiteToView(float x, float y);
		PointF SiteToView(PointF position);
		PointF ViewToSite(float x, float y);
		PointF ViewToSite(PointF position);
	}
}
