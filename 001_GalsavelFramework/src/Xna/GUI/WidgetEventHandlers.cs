/*
 * Delegate types for the events of any Widget; each gets the widget that raised it as sender, and
 * the mouse ones also get x and y.
 */
using Microsoft.Xna.Framework;
using Galsavel.Framework.Xna.Input;

namespace Galsavel.Framework.Xna.GUI
{
	// The types of the events declared at the end of Widget, in the order they are declared there.

	public delegate void FocusEventHandler(Widget sender);
	public delegate void LostFocusEventHandler(Widget sender);
	public delegate void ClickEventHandler(Widget sender);
	public delegate void DoubleClickEventHandler(Widget sender);

	public delegate void MouseOverEventHandler(Widget sender, int x, int y);
	public delegate void MouseOutEventHandler(Widget sender, int x, int y);
	public delegate void MouseDownEventHandler(Widget sender, int x, int y, MouseButton button);
	public delegate void MouseUpEventHandler(Widget sender, int x, int y, MouseButton button);
	/// <summary>
	/// Gets alphaX and alphaY besides x and y, and the state of each of the three buttons as a
	/// bool.
	/// </summary>
	public delegate void MouseMoveEventHandler(Widget sender, int x, int y, int alphaX, int alphaY, bool leftButton, bool middleButton, bool rightButton);
	public delegate void MouseScrollEventHandler(Widget sender, int x, int y, double units);

	/// <summary>
	/// submitEventInfo is an object, so a handler must cast it to whatever its sender passes.
	/// </summary>
	public delegate void SubmitEventHandler(Widget sender, object submitEventInfo);
	/// <summary>
	/// cancel is passed by ref, so a handler's change is seen by the raising code after the call;
	/// the same holds for hide and show.
	/// </summary>
	public delegate void CloseEventHandler(Widget sender, ref bool cancel);
	public delegate void HideEventHandler(Widget sender, ref bool cancel);
	public delegate void ShowEventHandler(Widget sender, ref bool cancel);
	public delegate void UnloadEventHandler(Widget sender);

	public delegate void BeginDragEventHandler(Widget sender);
	public delegate void DragEventHandler(Widget sender, int x, int y, int alphaX, int alphaY);
	public delegate void DropEventHandler(Widget sender);

	public delegate void LockEventHandler(Widget sender, bool newState);
	public delegate void ResizeEventHandler(Widget sender, Point newSize, Point oldSize);

	public delegate void ShowToolTipHandler(Widget sender, ToolTip toolTip);
}
