using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Galsavel.Framework.Xna.GUI.Widgets;
using Galsavel.Framework.Xna.Input;
using Galsavel.Framework.Xna.Fonts;
using System.Xml.Linq;
using Galsavel.Framework.IO;

namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// Owns the top-level widgets: update order is last-added first, render order is first-added
	/// first, so the newest widget is drawn on top and gets input first.
	/// </summary>
	public class GUIManager : IDisposable
	{
		private SpriteBatch spriteBatch;
		private TimeSpan lastTime;
		private Font defaultFont;
		private Point cursorSize = new Point(12, 20);

		private List<Widget> children;
		private Dictionary<string, Widget> namedChildren;
		private Widget focus;

		private MouseState mouseState;
		private MouseState lastMouseState;
		private GameManager game;

		private Widget dragWidget;

		private ITextInput textInput;
		private GetClipboardDataDelegate getClipboardData;

		private ToolTipWidget curToolTip;
		private int maxToolTipWidth;

		private Viewport viewport;

		private bool hasMouseFocus;
		private bool modal;

		/// <summary>
		/// Creates a new GUI manager.
		/// </summary>
		/// <param name="manager">Game manager to register gui manager for.</param>
		/// <param name="defaultFont">Default font to render gui with.</param>
		public GUIManager(GameManager manager, Font defaultFont)
		{
			this.game = manager;
			this.defaultFont = defaultFont;

			this.children = new List<Widget>();
			this.namedChildren = new Dictionary<string, Widget>();

			spriteBatch = new SpriteBatch(manager.GraphicsDevice);
			dragWidget = null;
		}

		/// <summary>
		/// Update GUI manager.
		/// </summary>
		/// <param name="currentTime">Current time.</param>
		/// <returns>Return true if any GUI element used input.</returns>
		public bool Update(TimeSpan currentTime, MouseState? mouse = null)
		{
			this.modal = false;

			// Reset mouse focus
			hasMouseFocus = false;
			
			// Update mouse position
			if (mouse == null)
			{
				this.mouseState = Microsoft.Xna.Framework.Input.Mouse.GetState();
				// Mouse coordinates are made relative to the GUI viewport; a supplied state is
				// used as given, without this offset.
				this.mouseState = this.mouseState.SetPosition(this.mouseState.X - this.viewport.X, this.mouseState.Y - this.viewport.Y);
			}
			else
				this.mouseState = mouse.Value;

			bool mouseAvalaible = true;
			bool dragAvalaible = true;
			bool delegateInput = true;

			// If we're dragging, set mouseAvalaible to false, so stuff
			// that gets updated after this doesn't hover over and stuff.
			if (dragWidget != null)
				mouseAvalaible = false;

			// Update layers.
			for (int i = children.Count - 1; i >= 0; i--)
			{
				children[i].UpdateAll(
					currentTime, 0, 0,
					viewport.Bounds, ref mouseAvalaible, ref dragAvalaible, ref delegateInput, true);
			}

			lastTime = currentTime;

			// A fresh click on any button that no widget consumed clears focus.
			if (mouseAvalaible && ((mouseState.LeftButton == ButtonState.Pressed && lastMouseState.LeftButton == ButtonState.Released) ||
				(mouseState.RightButton == ButtonState.Pressed && lastMouseState.RightButton == ButtonState.Released) ||
				(mouseState.MiddleButton == ButtonState.Pressed && lastMouseState.MiddleButton == ButtonState.Released)))
				SetFocus(null);

			// Make sure current tooltip is still visible.
			if (curToolTip != null)
			{
				Widget w = curToolTip.Parent;

				if (w == null || !w.Visible)
					Remove(curToolTip, true);
			}
			
			// If the mouse isnt avalaible, the user has mouse focus (over gui sheet).
			lastMouseState = mouseState;
			// The GUI counts as holding the mouse if any widget consumed mouse, drag or text input
			// this frame.
			hasMouseFocus = (!mouseAvalaible || !dragAvalaible || !delegateInput);
			return DelegateInput();
		}

		/// <summary>
		/// Draw GUI.
		/// </summary>
		public void Render()
		{
			Rectangle originalBounds = viewport.Bounds;

			int x = viewport.X;
			int y = viewport.Y;

			for (int i = 0; i < children.Count; i++)
			{
				// Widgets may change the viewport for clipping, so it is reset before each
				// top-level widget.
				if (GraphicsDevice.Viewport.Bounds != originalBounds)
					GraphicsDevice.SetViewport(viewport);

				children[i].RenderAll(spriteBatch, x, y, originalBounds);
			}

			GraphicsDevice.SetViewport(viewport);
		}

		/// <summary>
		/// Adds a widget to the gui.
		/// </summary>
		/// <param name="widget">Widget to add.</param>
		/// <returns>Whether the widget addition was successful.</returns>
		public bool Add(Widget widget)
		{
			// Rejects a widget already added or one whose name is already taken; unnamed widgets
			// only need to avoid the first case.
			if (!children.Contains(widget) && (String.IsNullOrEmpty(widget.Name)
				|| !namedChildren.ContainsKey(widget.Name)))
			{

				if (widget.GuiManager == null)
					widget.SetGuiManager(this);

				else if (widget.GuiManager != this)
					throw new InvalidGuiManagerException(widget, this);

				this.children.Add(widget);
				
				if (!String.IsNullOrEmpty(widget.Name))
					namedChildren.Add(widget.Name, widget);

				if (widget.Font == null)
					widget.Font = this.DefaultFont;

				widget.OnUnload += WidgetUnloaded;
				// A newly added widget always takes focus, ending any active drag on another
				// widget.
				SetFocus(widget);

				ToolTipWidget w = widget as ToolTipWidget;

				if (w != null)
				{
					// Only one tooltip is kept; adding a new one removes and disposes the previous
					// one.
					if (curToolTip != null && w != curToolTip)
						Remove(curToolTip, true);

					curToolTip = w;
				}

				return true;
			}

			// The second format argument has no placeholder and is ignored.
			string str = String.Format("Tried to add duplicate widget '{0}' to GUI.", widget.ToString(), ToString());
			Widget parent = widget.Parent;

			if (parent != null)
				str += String.Format(" Parent was '{0}'.", parent.ToString());

			Dev.WriteLine(LogType.Warning, str);
			return false;
		}

		/// <summary>
		/// Removes a widget from the gui.
		/// </summary>
		/// <param name="widget">Widget to remove.</param>
		/// <param name="dispose">Whether to call Dispose() or not.</param>
		/// <returns>Whether the widget exists within the GUI.</returns>
		public bool Remove(Widget widget, bool dispose = true)
		{
			if (children.Contains(widget) && (String.IsNullOrEmpty(widget.Name)
				|| namedChildren.ContainsKey(widget.Name)))
			{
				// Ends the drag before removal so the drag state does not hold on to a removed
				// widget.
				if (dragWidget != null && dragWidget == widget)
					widget.EndDrag();

				children.Remove(widget);
				widget.OnUnload -= WidgetUnloaded;

				if (!String.IsNullOrEmpty(widget.Name))
					namedChildren.Remove(widget.Name);

				// A removed widget no longer holds the focus, so no later input or focus change
				// reaches it. LostFocus is not called: a menu hides itself in it, and its Hidden
				// is what removes it here.
				if (widget == focus)
				{
					widget.HasFocus = false;
					focus = null;
				}

				if (dispose)
					TryDispose(widget);

				if (widget == curToolTip)
					curToolTip = null;

				return true;
			}

			string str = String.Format("Tried to remove non-existing widget '{0}' from GUI.", widget.ToString(), ToString());
			Widget parent = widget.Parent;

			if (parent != null)
				str += String.Format(" Parent was '{0}'.", parent.ToString());

			Dev.WriteLine(LogType.Warning, str);
			return false;
		}

		private void TryDispose(Widget widget)
		{
			// Disposes children depth-first before the widget itself.
			foreach (Widget w in widget.Children)
				TryDispose(w);

			(widget as IDisposable).Dispose();
		}

		/// <summary>
		/// Clears the gui.
		/// </summary>
		/// <param name="unload">Whether to call unload on all child widgets, or not.</param>
		public void Clear(bool unload = false)
		{
			// Backwards, because Remove and Unload may remove entries from children while
			// iterating.
			for (int i = children.Count - 1; i >= 0; i--)
			{
				if (unload)
					children[i].Unload();
				else
					Remove(children[i]);
			}

			children.Clear();
			namedChildren.Clear();
			this.focus = null;
		}

		private void WidgetUnloaded(Widget widget)
		{
			Remove(widget);
		}

		/// <summary>
		/// Sets the GUI focus to a specified widget.
		/// </summary>
		/// <param name="widget">Widget to set focus to.</param>
		public void SetFocus(Widget widget)
		{
			if (focus != null && focus != widget)
				focus.LostFocus();

			// Changing focus ends any drag in progress, even when the dragged widget is not the
			// focused one.
			if (dragWidget != null && focus != widget)
				dragWidget.EndDrag();

			focus = widget;
		}

		/// <summary>
		/// Start dragging a widget.
		/// </summary>
		/// <param name="widget">Widget to drag.</param>
		public void StartDrag(Widget widget)
		{
			dragWidget = widget;
		}

		/// <summary>
		/// Stop dragging a widget.
		/// </summary>
		public void EndDrag()
		{
			dragWidget = null;
		}

		private bool DelegateInput()
		{
			if (textInput == null)
				return false;

			// The buffer is cleared even when nothing has focus, so typed text never carries over
			// to a later focus.
			string buffer = this.textInput.Buffer;
			this.textInput.ClearBuffer();

			if (focus == null)
				return false;

			return focus.ReceiveInput(buffer);
		}

		/// <summary>
		/// Get text from clipboard.
		/// </summary>
		/// <returns>Clipboard data.</returns>
		public string GetClipboardData()
		{
			return getClipboardData != null ? getClipboardData() as string : null;
		}

		public void Dispose()
		{
			this.Clear();
			spriteBatch.Dispose();

			if (TextInput != null)
				TextInput.Dispose();
		}

		public void Resize(Viewport viewport)
		{
			this.viewport = viewport;
		}

		public XElement ToXml()
		{
			XElement xml = new XElement("GUI");

			// Only named, serializable widgets are saved, because FromXml matches them by name.
			foreach (Widget w in namedChildren.Values)
				if (w.Serializable)
					xml.Add(w.ToXml());

			return xml;
		}

		public void FromXml(XElement xmlDoc)
		{
			// Expects a parent element that contains the "GUI" element, not the "GUI" element
			// itself.
			if (xmlDoc == null || xmlDoc.Element("GUI") == null)
				return;

			string name;

			foreach (XElement xml in xmlDoc.Element("GUI").Elements("Widget"))
			{
				name = xml.AttributeToString("name");

				// Saved entries whose names match no current widget are skipped silently.
				if (!String.IsNullOrEmpty(name) && namedChildren.ContainsKey(name))
					namedChildren[name].FromXml(xml);
			}
		}

		public Dictionary<string, Widget> Child
		{
			get { return namedChildren; }
		}
		
		public int ScreenWidth
		{
			get { return viewport.Width; }
		}
		
		public int ScreenHeight
		{
			get { return viewport.Height; }
		}

		public Point ScreenSize
		{
			get { return new Point(viewport.Width, viewport.Height); }
		}

		public GameManager Game
		{
			get { return game; }
		}

		public GraphicsDevice GraphicsDevice
		{
			get { return game.GraphicsDevice; }
		}

		public MouseState Mouse
		{
			get { return mouseState; }
		}

		/// <summary>
		/// Mouse movement since the previous Update, in pixels.
		/// </summary>
		public Point MouseAlpha
		{
			get { return new Point(mouseState.X - lastMouseState.X, mouseState.Y - lastMouseState.Y); }
		}

		public Point CursorSize
		{
			get { return cursorSize; }
			set { cursorSize = value; }
		}

		public TimeSpan DoubleClickTime
		{
			get { return Game.DoubleClickTime; }
		}

		public Font DefaultFont
		{
			get { return defaultFont; }
		}

		public Widget DragWidget
		{
			get { return dragWidget; }
		}

		public Widget FocussedWidget
		{
			get { return focus; }
		}

		public ITextInput TextInput
		{
			get { return this.textInput; }
			set { this.textInput = value; }
		}

		public GetClipboardDataDelegate GetClipboardDataDelegate
		{
			get { return getClipboardData; }
			set { this.getClipboardData = value; }
		}

		public Viewport Viewport
		{
			get { return viewport; }
		}

		public int MaxToolTipWidth
		{
			get { return maxToolTipWidth; }
			set { maxToolTipWidth = value; }
		}

		public bool HasMouseFocus
		{
			get { return hasMouseFocus; }
		}

		public bool Modal
		{
			get { return modal; }
			set { modal = value; }
		}
	}
}
