/*
 * Lets a tile view raise mouse-over notifications that carry the sender and the
 * TileViewItemControl involved.
 */
namespace Beehive.Views.BackstageViews.BrowserView.Controls {
	public delegate void MouseOverEvent(object i_Sender, TileViewItemControl i_Object);

	public interface ITileViewControlEvents {
		event MouseOverEvent OnMouseOverEvent;
	}
}
