/*
 * The two actions a double-click on the tray icon can perform: toggle notification visibility or
 * reshow closed notifications.
 */
namespace JaldaNor
{
	public enum TrayActions
	{
		HideShow,
		ShowClosed,
	}
}
