using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#region Using Statements

using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.GUI.Widgets;
using Galsavel.Framework.Xna.Input;
using Galsavel.Framework.IO;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xml;
using System.Xml.Linq;
using KeyPress = Galsavel.Framework.Xna.GUI.KeyPress;

#endregion

namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// 
	/// </summary>
	public class Widget : IDisposable
	{
        /// <summary>
        /// Reference to GUIManager.
        /// </summary>
        private WeakReference guiManager;
        /// <summary>
        /// Reference to initial parent.
        /// </summary>
        private WeakReference parent;

        #region Properties

        /// <summary>
        /// Get name of Widget. Name is unique and is used in serialization as key in namedChildren dictionary held in parent Widgets.
        /// </summary>
        public String Name { get { return this.name; } }

        /// <summary>
        /// Gets the Widget window area.
        /// </summary>
        public Rectangle WindowArea { get { return this.windowArea; } }
        /// <summary>
        /// Gets the x coordinate of the Widget window area.
        /// </summary>
        public Int32 X { get { return this.windowArea.X; } }
        /// <summary>
        /// Gets the y coordinate of the Widget window area.
        /// </summary>
        public Int32 Y { get { return this.windowArea.Y; } }
        /// <summary>
        /// Gets the width of the Widget window area.
        /// </summary>
        public Int32 Width { get { return this.windowArea.Width; } }
        /// <summary>
        /// Gets the height of the Widget window area.
        /// </summary>
        public Int32 Height { get { return this.windowArea.Height; } }
        /// <summary>
        /// Gets the right coordinate of the window area of the Widget.
        /// </summary>
        public Int32 Right { get { return this.windowArea.Right; } }
        /// <summary>
        /// Gets the bottom coordinate of the window area of the Widget.
        /// </summary>
        public Int32 Bottom { get { return this.windowArea.Bottom; } }
        /// <summary>
        /// Gets the client width of the Widget.
        /// </summary>
        public Int32 ClientWidth { get { return this.clientArea.Width; } }
        /// <summary>
        /// Gets the client height of the Widget.
        /// </summary>
        public Int32 ClientHeight { get { return this.clientArea.Height; } }

        /// <summary>
        /// Gets a value indicating whether the Widget is enabled/.
        /// </summary>
        public Boolean IsEnabled { get { return !this.disabled; } }

        /// <summary>
        /// Gets a value indicating whether the Widget is disabled.
        /// </summary>
        public Boolean IsDisabled { get { return this.disabled; } }

        /// <summary>
        /// Gets a value indicating whether the Widget is visible
        /// </summary>
        public Boolean Visible { get { return this.visible; } }
        
        /// <summary>
        /// Gets the opacity of the Widget.
        /// </summary>
        public Single Opacity { get { return this.opacity; } }

        /// <summary>
        /// Gets the Widget's position.
        /// </summary>
        public Point Position { get { return new Point(this.X, this.Y); } }

        /// <summary>
        /// Gets the view offset of the Widget.
        /// </summary>
        public Point View { get { return this.view; } }

        /// <summary>
        /// Gets or sets a value indicating whether the Widget's children are clipped by its client area.
        /// </summary>
        public Boolean EnforceClipping
        {
            get { return this.enforceClipping; }
            set { this.enforceClipping = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Widget has focus.
        /// </summary>
        public Boolean HasFocus { get { return this.hasFocus; } set { hasFocus = value; } }
        /// <summary>
        /// Gets a value indicating whether the Widget can receive focus.
        /// </summary>
        public Boolean CanFocus { get { return this.canFocus; } }

        /// <summary>
        /// Gets a value indicating whether the Widget is locked.
        /// </summary>
        public Boolean Locked { get { return this.locked; } }

        /// <summary>
        /// Gets or sets a value indicating whether the Widget can be serialized.
        /// </summary>
        public Boolean Serializable { get { return this.serializable; } set { this.serializable = value; if (this.serializable && String.IsNullOrEmpty(this.name)) Dev.WriteLine(LogType.Warning, "Set Serializable property of Widget '{0}' to true, but Widget has no name and thus cannot be serialized.", this.ToString()); } }
        /// <summary>
        /// Gets or sets a value indicating whether X, Y, Width, and Height should be serialized.
        /// </summary>
        public Boolean SaveSizeAndPosition { get { return this.saveSizeAndPosition; } set { this.saveSizeAndPosition = value; } }

        /// <summary>
        /// Gets a collection of child Widgets.
        /// </summary>
        public List<Widget> Children { get { return this.children; } }
        /// <summary>
        /// Gets a dictionary of all child Widgets with non-empty names.
        /// </summary>
        public Dictionary<String, Widget> NamedChildren { get { return this.namedChildren; } }
        
        /// <summary>
        /// Get or set the context menu.
        /// </summary>
        public ContextMenu ContextMenu
        {
            get 
            { 
                return this.contextMenu; 
            }
            set
            {
                this.contextMenu = value;
                if (this.contextMenu != null)
                {
                    // The menu gets this widget's manager only if it has none of its own, and
                    // always takes this widget as parent.
                    if(this.contextMenu.GuiManager == null)
                        this.contextMenu.SetGuiManager(this.GuiManager);
                    this.contextMenu.SetParent(this);
                }
            }
        }

        /// <summary>
        /// Gets a reference to the GUIManager.
        /// </summary>
        public GUIManager GuiManager
        {
            get 
            {
                if (this.guiManager == null)
                    return null;
                else if (this.guiManager.IsAlive)
                    return (GUIManager)this.guiManager.Target;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets a reference to the Widget's parent.
        /// </summary>
        public Widget Parent
        {
            get
            {
                if (this.parent == null)
                    return null;
                else if (this.parent.IsAlive)
                    return (Widget)this.parent.Target;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets the Widget's font.
        /// </summary>
        public virtual Font Font
        {
            get { return font; }
            protected internal set { font = value; }
        }

        public virtual float FontSize
        {
            get { return fontSize; }
            set 
            {
                float oldSize = this.fontSize;
                fontSize = value;
                this.FontSizeChanged(oldSize, this.fontSize);
            }
        }

        private Color fontColor = Color.White;
        public virtual Color FontColor
        {
            get { return fontColor; }
            set
            {
                Color oldColor = this.fontColor;
                this.fontColor = value;
                this.FontColorChanged(oldColor, this.fontColor);
            }
        }

        /// <summary>
        /// Gets or sets the click-through setting of the Widget.
        /// </summary>
        public virtual Boolean ClickThrough { get { return this.clickThrough; } set { this.clickThrough = value; } }

        /// <summary>
        /// Gets or sets the reposition setting of the Widget.
        /// </summary>
        public virtual Boolean Repositionable { get { return this.repositionable; } set { this.repositionable = value; } }


        /// <summary>
        /// Gets the Widget's ToolTip if it has one, otherwise returns the parent's default ToolTip.
        /// </summary>
        public ToolTip ToolTip
        {
            get 
            { 
                if (this.toolTip != null) 
                    return this.toolTip;
                else if (this.GuiManager == null)
                {
                    // With no manager, a tooltip with no font and zero width is cached, and it is
                    // replaced once SetGuiManager runs.
                    this.toolTip = new ToolTip(null, "", ToolTip.DefaultStyle, 0, TimeSpan.Zero, null, null, 0.66f, 0, null);
                    return this.toolTip;
                }
                else
                {
                    this.toolTip = new ToolTip(GuiManager.DefaultFont, "", ToolTip.DefaultStyle, this.GuiManager.MaxToolTipWidth,this.GuiManager.DoubleClickTime, null, null, 0.66f, 0, null);
                    return this.toolTip;
                }
            }
        }
        /// <summary>
        /// Gets the Widget's final ToolTipWidget, used to display the widget's ToolTip.
        /// </summary>
        protected ToolTipWidget ToolTipWidget
        {
            get 
            {
                // A disposed tooltip widget is replaced by a new hidden one, attached to this
                // widget.
                if (this.toolTipWidget != null && !this.toolTipWidget.IsDisposed)
                    return this.toolTipWidget;

                this.toolTipWidget = new ToolTipWidget(this.ToolTip, 0, 0);
                this.toolTipWidget.SetGuiManager(this.GuiManager);
                this.toolTipWidget.SetVisible(false);
                this.toolTipWidget.SetParent(this);

                return this.toolTipWidget;
            }
        }

        /// <summary>
        /// Gets or sets whether to show tool-tips.
        /// </summary>
        public Boolean ToolTipEnabled { get { return this.toolTipEnabled; } set { this.toolTipEnabled = value; } }

        /// <summary>
        /// Gets or sets whether the widget is a modal dialog which disable's the parent.
        /// </summary>
        public Boolean Modal { get { return this.modal; } set { this.modal = value; } }

        /// <summary>
        /// Gets whether this widget has been disposed.
        /// </summary>
        public Boolean IsDisposed
        {
            get { return this.disposed; }
        }
        
        #endregion


        /// <summary>
		/// Initializes a new instance of the Widget class.
        /// </summary>
        /// <param name="name">Name of the Widget.</param>
        /// <param name="x">Initial x coordinate of the Widgets's window area.</param>
        /// <param name="y">Initial y coordinate of the Widget's window area.</param>
        /// <param name="width">Initial width of the Widget's window area.</param>
        /// <param name="height">Initial height of the Widget's window area.</param>
        public Widget(String name, Int32 x, Int32 y, Int32 width, Int32 height) : this(name, new Microsoft.Xna.Framework.Rectangle(x, y, width, height), new Padding(0)) { }
        /// <summary>
        /// Initializes a new instance of the Widget class.
        /// </summary>
        /// <param name="name">Name of the Widget.</param>
        /// <param name="x">Initial x coordinate of the Widgets's window area.</param>
        /// <param name="y">Initial y coordinate of the Widget's window area.</param>
        /// <param name="width">Initial width of the Widget's window area.</param>
        /// <param name="height">Initial height of the Widget's window area.</param>
        /// <param name="padding">Initial padding of the client area.</param>
		public Widget(String name, Int32 x, Int32 y, Int32 width, Int32 height, Padding padding) : this(name, new Microsoft.Xna.Framework.Rectangle(x, y, width, height), padding) { }
        /// <summary>
        /// Initializes a new instance of the Widget class.
        /// </summary>
        /// <param name="x">Initial x coordinate of the Widgets's window area.</param>
        /// <param name="y">Initial y coordinate of the Widget's window area.</param>
        /// <param name="width">Initial width of the Widget's window area.</param>
        /// <param name="height">Initial height of the Widget's window area.</param>
        public Widget(Int32 x, Int32 y, Int32 width, Int32 height) : this(new Microsoft.Xna.Framework.Rectangle(x, y, width, height), new Padding(0)) { }
        /// <summary>
        /// Initializes a new instance of the Widget class.
        /// </summary>
        /// <param name="x">Initial x coordinate of the Widgets's window area.</param>
        /// <param name="y">Initial y coordinate of the Widget's window area.</param>
        /// <param name="width">Initial width of the Widget's window area.</param>
        /// <param name="height">Initial height of the Widget's window area.</param>
        /// <param name="padding">Initial padding of the client area.</param>
        public Widget(Int32 x, Int32 y, Int32 width, Int32 height, Padding padding) : this(new Microsoft.Xna.Framework.Rectangle(x, y, width, height), padding) { }
        /// <summary>
        /// Initializes a new instance of the Widget class.
        /// </summary>
        /// <param name="windowArea">Initial Widget window area.</param>
		public Widget(Microsoft.Xna.Framework.Rectangle windowArea) : this("", windowArea, new Padding(0)) { }
        /// <summary>
        /// Initializes a new instance of the Widget class.
        /// </summary>
        /// <param name="windowArea">Initial Widget window area.</param>
        /// <param name="padding">Initial padding of the client area.</param>
        public Widget(Microsoft.Xna.Framework.Rectangle windowArea, Padding padding) : this("", windowArea, padding) { }
		/// <summary>
		/// Initializes a new instance of the Widget class.
		/// </summary>
        /// <param name="windowArea">Initial Widget window area.</param>
        /// <param name="padding">Initial padding of the client area.</param>
		public Widget(String name, Microsoft.Xna.Framework.Rectangle windowArea, Padding padding)
		{
            this.windowArea = windowArea;
            this.clientArea = Rectangle.Empty;
            this.SetPadding(padding);
            this.children = new List<Widget>();
            this.namedChildren = new Dictionary<string, Widget>();
            this.name = name;
            
            this.wasMouseOver = false;
            this.lastMouseState = Mouse.GetState();
            this.wasLeftMouseDown = false;
            this.visible = true;
            this.opacity = 1f;
            this.targetOpacity = this.opacity;
            this.fromOpacity = this.opacity;
            this.maxOpacity = this.opacity;
            this.fadeDuration = TimeSpan.FromSeconds(0.25);
            this.enforceClipping = false;
            this.canFocus = false;
            this.lastClickTime = TimeSpan.Zero;
            this.saveSizeAndPosition = false;

            this.toolTipEnabled = true;
        }

        #region Update, MouseInput, and Keypress
        /// <summary>
        /// Updates self and all children.
        /// </summary>
        /// <param name="currentTime">Current time</param>
        /// <param name="x">Relative x coordinate</param>
        /// <param name="y">Relative y coordinate</param>
        /// <param name="clipRect">Clipping Rectangle</param>
        /// <param name="handleMouse">Handle mouse controls</param>
        /// <param name="handleScroll">Handle scroll controls</param>
        /// <param name="handleHover">Handle hover controls</param>
        /// <param name="parentVisible">Whether the parent is visible</param>
        /// <returns>The currently foremost Widget</returns>
		public virtual Widget UpdateAll(TimeSpan currentTime, Int32 x, Int32 y, Microsoft.Xna.Framework.Rectangle clipRect, ref Boolean handleMouse, ref Boolean handleScroll, ref Boolean handleHover, Boolean parentVisible = true)
		{
            // lastTime is seeded on the first update so the first hover-time delta is zero instead
            // of the full time since start.
            if (!this.setLastTime)
            {
                this.setLastTime = true;
                this.lastTime = currentTime;
            }

            Microsoft.Xna.Framework.Rectangle thisClipRect = clipRect;
            Microsoft.Xna.Framework.Rectangle childClipRect = clipRect;
            // Children's mouse and clipping coordinates depend on this. With clipping off,
            // children receive the parent clip rectangle unchanged; with clipping on, they are
            // limited to this widget's client area, intersected with its window area.
            Microsoft.Xna.Framework.Rectangle windowRect = Microsoft.Xna.Framework.Rectangle.Intersect(clipRect, new Microsoft.Xna.Framework.Rectangle(x + this.windowArea.X, y + this.windowArea.Y, this.windowArea.Width, this.windowArea.Height));
            //Set the clrect of widget and all its children & their children
            //Used to get correct rects for calculating mouse collision
            if (this.enforceClipping)
            {
                thisClipRect = windowRect; //clipRect intersected with this widget's window area
                childClipRect = Microsoft.Xna.Framework.Rectangle.Intersect(thisClipRect, new Microsoft.Xna.Framework.Rectangle(x + this.clientArea.X, y + this.clientArea.Y, this.clientArea.Width, this.clientArea.Height));
            }
		    int i;
            Boolean thisHandleMouse;
		    // Children update from last to first, so the child added last, which is drawn on top,
		    // gets the first chance to take the mouse.
		    for (i = this.children.Count - 1; i >= 0; i--)
		    {
                //Prevent crash in event child is removed by parent's update
		        if (this.children.Count > i)
		        {
		            // When this widget is click-through or hidden, each child gets a throwaway
		            // mouse flag, so nothing inside it can take the mouse from widgets further
		            // back.
		            if (this.clickThrough || !this.visible)
		            {
		                thisHandleMouse = false;
		                this.children[i].UpdateAll(
		                    currentTime,
		                    x + this.clientArea.X - this.view.X,
		                    y + this.clientArea.Y - this.view.Y,
		                    childClipRect,
		                    ref thisHandleMouse,
		                    ref handleScroll,
                            ref handleHover,
		                    this.visible ? parentVisible : false);
		            }
		            else
		            {
		                this.children[i].UpdateAll(
		                    currentTime,
		                    x + this.clientArea.X - this.view.X,
		                    y + this.clientArea.Y - this.view.Y,
		                    childClipRect,
		                    ref handleMouse,
		                    ref handleScroll,
		                    ref handleHover,
		                    this.visible ? parentVisible : false);
		            }
		        }
		    }

            Point mouse = new Point();

            GUIManager guiManager = this.GuiManager;
            if (guiManager != null)
            {
                Microsoft.Xna.Framework.Input.MouseState gMouse = guiManager.Mouse;
                mouse.X = gMouse.X;
                mouse.Y = guiManager.Mouse.Y;
            }
            Point relativePos = new Point(mouse.X - x, mouse.Y - y);

            if (this.moving)
            {
                this.Move(currentTime);
            }
            else
            {
                // From here on the clip rectangle is in the same parent-relative coordinates as
                // relativePos.
                thisClipRect.X -= x;
                thisClipRect.Y -= y;

                if (!this.clickThrough && this.Visible)
                {
                    //dragging
                    if (this.dragging && this.GuiManager.DragWidget == this)
                    {
                        // The widget being dragged always handles input using a local flag, so the
                        // drag continues even after another widget has taken the mouse.
                        Boolean shouldHandleInput = true;
                        this.HandleMouseInput(relativePos, thisClipRect, ref shouldHandleInput, ref handleScroll, ref handleHover, parentVisible, currentTime);
                    }
                    else
                    {
                        Boolean shouldHandleHover = handleHover;
                        // A tooltip with no text, no title and no OnShowToolTip handler never
                        // counts as a hover target.
                        if (this.ToolTip.Text.IsNullOrEmpty() && this.ToolTip.Title.IsNullOrEmpty() && this.OnShowToolTip == null)
                            shouldHandleHover = false;

                        this.HandleMouseInput(relativePos, thisClipRect, ref handleMouse, ref handleScroll, ref handleHover, parentVisible, currentTime);

                        Boolean resetToolTip = false;
                        if (this.isMouseOver && shouldHandleHover)
                        {
                            // The tooltip only advances while nothing else has taken the mouse or
                            // the scroll and no drag is in progress; otherwise a tooltip already
                            // showing is hidden.
                            if (handleMouse && handleScroll && this.GuiManager.DragWidget == null && this.toolTipEnabled)
                            {
                                if (!this.ToolTipWidget.Visible)
                                {
                                    this.toolTipHoverTime += currentTime - this.lastTime;
                                    if (this.toolTipHoverTime >= this.ToolTip.Delay)
                                    {
                                        //Show tool-tip
                                        if (this.OnShowToolTip != null)
                                            this.OnShowToolTip(this, this.ToolTip);

                                        if (!this.GuiManager.Child.ContainsValue(this.ToolTipWidget))
                                            this.GuiManager.Add(this.ToolTipWidget);

                                        // OnShowToolTip may fill in the text; if it leaves both
                                        // text and title empty, the tooltip is reset instead of
                                        // shown.
                                        if (this.ToolTip.Text.IsNullOrEmpty() && this.ToolTip.Title.IsNullOrEmpty())
                                            resetToolTip = true;
                                        else
                                            this.ToolTipWidget.Show();
                                    }
                                }
                            }
                            else if (this.ToolTipWidget.Visible)
                                resetToolTip = true;
                        }
                        else
                            resetToolTip = true;
                        if (resetToolTip && this.ToolTipWidget.Visible)
                            this.ResetToolTip();
                    }
                }
            }

            if (this.fading)
                this.UpdateOpacity(currentTime);

            // A subclass can return an earlier time from Update to keep lastTime back; returning
            // null means the current time is used.
            TimeSpan? longerUpdateLastTime = this.Update(currentTime);
            if (longerUpdateLastTime == null)
                this.lastTime = currentTime;
            else
                this.lastTime = longerUpdateLastTime.Value;

            // A modal widget takes both mouse and scroll for this frame, so widgets further back
            // get no input.
            if (this.modal)
            {
                handleMouse = false;
                handleScroll = false;
                this.GuiManager.Modal = true;
            }
            
            // A non-null return means this widget or one of its children took the mouse this
            // frame.
            return handleMouse ? null : this;
		}

        /// <summary>
        /// Update method. Override this for classes that need to utilize time.
        /// </summary>
        /// <param name="currentTime">The time</param>
        /// <returns>Null if update doesn't matter, otherwise the time that Widget was updated.</returns>
        protected virtual TimeSpan? Update(TimeSpan currentTime)
        {
            return currentTime;
        }

        /// <summary>
        /// Used to set mouse-state, preventing input when loading elements from definition.
        /// </summary>
        /// <param name="state">Mouse state</param>
        protected void SetMouseState(Microsoft.Xna.Framework.Input.MouseState state)
        {
            this.lastMouseState = state;
            foreach (Widget w in this.Children)
                w.SetMouseState(state);
        }

        /// <summary>
        /// Handles mouse input.
        /// </summary>
        /// <param name="relativePos">Relative Position of mouse</param>
        /// <param name="clipRect">Clipping Rectangle</param>
        /// <param name="handleMouse">Handle mouse controls</param>
        /// <param name="handleScroll">Handle scroll controls</param>
        /// <param name="handleHover">Handle hover controls</param>
        /// <param name="parentVisible">Whether the parent is visible</param>
        /// <param name="currentTime">The current time</param>
        private void HandleMouseInput(Point relativePos, Microsoft.Xna.Framework.Rectangle clipRect, ref Boolean handleMouse, ref Boolean handleScroll, ref Boolean handleHover, Boolean parentVisible, TimeSpan currentTime)
        {
            Microsoft.Xna.Framework.Input.MouseState mouse = this.GuiManager.Mouse;
            Boolean left = false, leftPress = false, leftRelease = false;
            Boolean right = false, rightPress = false, rightRelease = false;
            Boolean middle = false, middlePress = false, middleRelease = false;
            int scrollDelta = 0;

            Point clientSpaceRelativePos = new Point(relativePos.X - this.clientArea.X, relativePos.Y - this.clientArea.Y);
            Boolean thatHandleHover = handleHover;
            Microsoft.Xna.Framework.Rectangle windowClip = Microsoft.Xna.Framework.Rectangle.Intersect(clipRect, this.WindowArea);
            Microsoft.Xna.Framework.Rectangle clientclip = Microsoft.Xna.Framework.Rectangle.Intersect(clipRect, this.clientArea);

            // While the game window is inactive, no button edges or scroll are seen, but
            // lastMouseState is still updated at the end, so no stale press is reported on return.
            if (this.GuiManager.Game.IsActive)
            {
                // Each button is in one of three states, exclusive: just pressed (left), held
                // (leftPress) or just released (leftRelease).
                if (mouse.LeftButton == ButtonState.Pressed && this.lastMouseState.LeftButton == ButtonState.Released)
                    left = true;
                else if (mouse.LeftButton == ButtonState.Pressed && this.lastMouseState.LeftButton == ButtonState.Pressed)
                    leftPress = true;
                else if (mouse.LeftButton == ButtonState.Released && this.lastMouseState.LeftButton == ButtonState.Pressed)
                    leftRelease = true;

                if (mouse.RightButton == ButtonState.Pressed && this.lastMouseState.RightButton == ButtonState.Released)
                    right = true;
                else if (mouse.RightButton == ButtonState.Pressed && this.lastMouseState.RightButton == ButtonState.Pressed)
                    rightPress = true;
                else if (mouse.RightButton == ButtonState.Released && this.lastMouseState.RightButton == ButtonState.Pressed)
                    rightRelease = true;

                if (mouse.MiddleButton == ButtonState.Pressed && this.lastMouseState.MiddleButton == ButtonState.Released)
                    middle = true;
                else if (mouse.MiddleButton == ButtonState.Pressed && this.lastMouseState.MiddleButton == ButtonState.Pressed)
                    middlePress = true;
                else if (mouse.MiddleButton == ButtonState.Released && this.lastMouseState.MiddleButton == ButtonState.Pressed)
                    middleRelease = true;

                if (mouse.ScrollWheelValue != this.lastMouseState.ScrollWheelValue)
                    scrollDelta = mouse.ScrollWheelValue - this.lastMouseState.ScrollWheelValue;
            }

            // A widget that is fading, in or out, ignores all mouse input until the fade ends.
            if (this.visible && parentVisible && !this.fading)
            {
                this.isMouseOver = windowClip.Contains(relativePos);
                if (this.isMouseOver && !this.clickThrough)
                    handleHover = false;

                //Handle mouse input
                if (handleMouse)
                {
                    Boolean outClick = false;
                    if (left || right || middle || leftRelease || rightRelease || middleRelease)
                    {
                        // The topmost enabled widget under a click or release takes the mouse;
                        // every other widget that sees the click treats it as a click outside
                        // itself.
                        if (this.isMouseOver && !this.disabled && !this.clickThrough)
                            handleMouse = false; //Prevents this widget's children from grabbing mouse.
                        else
                            outClick = true;
                    }
                    // A widget keeps getting events the frame after the mouse leaves it, so
                    // MouseOut fires, and throughout its own drag.
                    if (this.isMouseOver || this.wasMouseOver || (this.dragging && this.GuiManager.DragWidget == this))
                    {
                        if (!this.disabled)
                        {
                            //Mouse Over & Out
                            if (!this.wasMouseOver && thatHandleHover)
                            {
                                this.MouseOver(clientSpaceRelativePos.X, clientSpaceRelativePos.Y);
                                this.wasMouseOver = true;
                            }
                            else if(!this.isMouseOver || !thatHandleHover)
                            {
                                this.MouseOut(clientSpaceRelativePos.X, clientSpaceRelativePos.Y);
                                this.wasMouseOver = false;
                            }

                            this.MouseMove(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, this.GuiManager.MouseAlpha.X, this.GuiManager.MouseAlpha.Y, leftPress, middlePress, rightPress);

                            if (this.isMouseOver || (this.dragging && this.GuiManager.DragWidget == this))
                            {
                                //Mouse Buttons
                                if (left)
                                {
                                    if (this.isMouseOver)
                                    {
                                        this.MouseDown(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, MouseButton.LMB);
                                        // Double-click timing starts only on a new press inside
                                        // the client area; a double-click resets the timer so a
                                        // third click starts a new pair.
                                        if (!this.wasLeftMouseDown && clientclip.Contains(relativePos))
                                        { //check for double-click
                                            if (currentTime - this.lastClickTime <= this.GuiManager.DoubleClickTime)
                                            {
                                                this.lastClickTime = TimeSpan.Zero;
                                                this.DoubleClick();
                                            }
                                            else
                                                this.lastClickTime = currentTime;
                                        }
                                    }
                                }
                                else if (leftRelease)
                                {
                                    this.MouseUp(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, MouseButton.LMB);
                                    //Check new click method
                                    if (this.wasLeftMouseDown && clientclip.Contains(relativePos))
                                    {
                                        this.Click();
                                    }
                                }

                                if (this.isMouseOver)
                                {
                                    if (right)
                                        this.MouseDown(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, MouseButton.RMB);
                                    else if (rightRelease)
                                        this.MouseUp(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, MouseButton.RMB);

                                    if (middle)
                                        this.MouseDown(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, MouseButton.MMB);
                                    else if (middleRelease)
                                        this.MouseUp(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, MouseButton.MMB);
                                }
                            }
                        }
                    }

                    if (outClick)
                        this.OutsideClick();

                    // The press state is recorded only while this widget still has the mouse, so a
                    // press taken by a widget in front does not later count as a click here.
                    if (mouse.LeftButton == ButtonState.Released)
                        this.wasLeftMouseDown = false;
                    else if(mouse.LeftButton == ButtonState.Pressed)
                        this.wasLeftMouseDown = true;
                }
                else //When a widget in front has taken the mouse and the user clicks outside this widget
                { //out click
                    if (!windowClip.Contains(relativePos) && (left || right || middle || leftRelease || rightRelease || middleRelease))
                        this.OutsideClick();
                }

                //Scroll
                if (this.isMouseOver && handleScroll && scrollDelta != 0)
                {
                    // Scroll wheel values are turned into notches; 120 per notch is the standard
                    // wheel step, so a delta of -240 gives -2.
                    Double? units = scrollDelta / 120.0;

                    this.MouseScroll(clientSpaceRelativePos.X, clientSpaceRelativePos.Y, ref units);

                    // Scroll passes to widgets behind only when the handler sets units to null;
                    // the default Scroll does that.
                    if (units.HasValue)
                        handleScroll = false;
                }
            }
            else //Not visible
                this.wasLeftMouseDown = false;

            this.lastMouseState = mouse;
        }

        /// <summary>
        /// Handles mouse over events. Override this for better control of mouse over events. The OnMouseOver event is raised after this function execution.
        /// </summary>
        protected virtual void MouseOver(int x, int y)
        {
            if (this.OnMouseOver != null)
                this.OnMouseOver(this, x, y);
        }

        /// <summary>
        /// Handles mouse out events. Override this for better control of mouse out events. The OnMouseOut event is raised after this function execution.
        /// </summary>
        protected virtual void MouseOut(int x, int y)
        {
            if (this.OnMouseOut != null)
                this.OnMouseOut(this, x, y);
        }

        /// <summary>
        /// Handles mouse move events. Override this for better control of mouse moves. The OnMouseMove event is raised after this function execution.
        /// </summary>
        protected virtual void MouseMove(int x, int y, int alphaX, int alphaY, bool leftButton, bool middleButton, bool rightButton)
        {
            if (this.dragging)
                this.Drag(x, y, alphaX, alphaY, leftButton, middleButton, rightButton);

            if (this.OnMouseMove != null)
                this.OnMouseMove(this, x, y, alphaX, alphaY, leftButton, middleButton, rightButton);
        }
            
        /// <summary>
        /// Handles mouse down events. Override this for better control of mouse down events. The OnMouseDown event is raised after this function execution.
        /// </summary>
        protected virtual void MouseDown(int x, int y, MouseButton button)
        {
            if (this.OnMouseDown != null)
                this.OnMouseDown(this, x, y, button);

            //Start Drag
            if (this.draggable && button == MouseButton.LMB)
                this.StartDrag(x, y);
        }

        /// <summary>
        /// Handles mouse up events. Override this for better control of mouse up events. The OnMouseUp event is raised after this function execution.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="button"></param>
        protected virtual void MouseUp(int x, int y, MouseButton button)
        {
            //Context Menu
            if (button == MouseButton.RMB && this.contextMenu != null && x >= 0 && y >= 0 && x < this.windowArea.Width && y < this.windowArea.Height) 
            {
                this.contextMenu.SetFocus();
                this.contextMenu.Show();
            }

            if (this.OnMouseUp != null)
                this.OnMouseUp(this, x, y, button);

            //End Drag
            if (this.draggable && this.dragging && this.GuiManager.DragWidget == this && button == MouseButton.LMB)
                this.EndDrag();
        }

        /// <summary>
        /// Handles mouse scroll events. Override this for better control of mouse scrolling. The OnMouseScroll event is raised after this function execution.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="units"></param>
        protected virtual void MouseScroll(int x, int y, ref Double? units)
        {
            if (this.OnMouseScroll != null)
            {
                // The handler gets the original units while Scroll works on a copy, so whether
                // scroll passes on is taken from the units the caller gave, never from Scroll.
                Double? newUnits = units.Value;
                this.Scroll(ref newUnits);
                this.OnMouseScroll(this, x, y, units.Value);
            }
            else
                this.Scroll(ref units);
        }

        /// <summary>
        /// Handles click events. Override this method for better control of the way in which a widget handles click events. The OnClick event is raised after this function execution. 
        /// </summary>
        public virtual void Click()
        {
            this.SetFocus();

            if (this.OnClick != null)
                this.OnClick(this);
        }

        public virtual void DoubleClick()
        {
            this.SetFocus();

            if (this.OnDoubleClick != null)
                this.OnDoubleClick(this);
        }

        public virtual void OutsideClick()
        {
        }

        public virtual void Scroll(ref Double? units)
        {
            units = null;
        }

        /// <summary>
        /// Begins dragging. Override this method for better control of drag events. The OnBeginDrag event is raised after this function execution.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        protected internal virtual void StartDrag(int x, int y)
        {
            // A locked widget, or one already dragging, ignores new drag starts.
            if (this.locked || this.dragging)
                return;

            this.dragging = true;
            this.GuiManager.StartDrag(this);
            if (this.repositionable)
            {
                this.grabPos = new Point(x, y);
                this.repositioning = true;
            }
            if (this.OnBeginDrag != null)
                this.OnBeginDrag(this);
        }

        /// <summary>
        /// Handles drag events. Override this method for better control of the way in which a widget handles drags. The OnDrag event is raised after this function execution.
        /// </summary>
        protected internal virtual void Drag(int x, int y, int alphaX, int alphaY, bool leftButton, bool middleButton, bool rightButton)
        {
            if (this.repositioning)
            {
                // grabPos is where the mouse grabbed the widget in its own coordinates; moving by
                // the difference keeps that point under the cursor.
                this.SetPosition(this.X + x - this.grabPos.X, this.Y + y - this.grabPos.Y);
                Widget parent = this.Parent;

                // While being dragged, the widget is kept so that at least 16 pixels of it, or the
                // whole widget if it is smaller, stay inside the parent's client area, or inside
                // the screen when there is no parent.
                int ws = Math.Min(this.Width, 16); 
                int we = (parent == null ? this.GuiManager.ScreenWidth : parent.ClientWidth) - Math.Min(this.Width, 16);
                int hs = Math.Min(this.Height, 16); 
                int he = (parent == null ? this.GuiManager.ScreenHeight : parent.ClientHeight) - Math.Min(this.Height, 16);
                
                if (this.Right < ws) //Widget is off to the left side
                    this.SetX(ws - this.Width); //Push it right
                if (this.X > we) //Widget is off to the right side
                    this.SetX(we); //Push it left
                if (this.Bottom < hs) //Widget is off to the top
                    this.SetY(hs - this.Height); //Push it down
                if (this.Y > he) //Widget is off to the bottom
                    this.SetY(he); //Push it up
            }

            if (this.OnDrag != null)
                this.OnDrag(this, x, y, alphaX, alphaY);
        }

        /// <summary>
        /// Ends dragging. Override this method for better control of EndDrag events. The OnEndDrag event is raised after this function execution.
        /// </summary>
        protected internal virtual void EndDrag()
        {
            // OnDrop is raised only after a drag, not when hiding or closing ends none.
            Boolean wasDragging = this.dragging;
            this.dragging = false;
            if (this.GuiManager != null)
            if(this.GuiManager.DragWidget == this)
                this.GuiManager.EndDrag();
            this.repositioning = false;

            if (wasDragging && this.OnDrop != null)
                this.OnDrop(this);
        }

        /// <summary>
        /// Receives input and handles each character with KeyPress.
        /// </summary>
        /// <param name="buffer">Buffer of input</param>
        /// <returns></returns>
        public Boolean ReceiveInput(string buffer)
        {
            if (!this.hasFocus)
                return false;
            if (!this.visible)
                return false;

            Boolean result = false;
            // A null character is always sent first, so KeyPressed runs every frame the widget has
            // focus, even with no typed input; it is never passed to OnKeyPress.
            if (this.KeyPress('\0'))
                result = true;
            foreach (char c in buffer)
                if (this.KeyPress(c))
                    result = true;
            return result;
        }
        /// <summary>
        /// Handles one character of input. Customize KeyPressed function to overriding input, add KeyPress event to receive input.
        /// </summary>
        /// <param name="c">Character of input</param>
        /// <returns>True if input was taken, otherwise false.</returns>
        protected Boolean KeyPress(Char c)
        {
            if (c == '\0')
                return KeyPressed(c);
            Boolean thatReceived = false;
            Boolean result = false;
            if (this.hasFocus && this.OnKeyPress != null)
                result = this.OnKeyPress(this, c, out thatReceived);
            // When the OnKeyPress handler sets its out flag, the widget's own KeyPressed is
            // skipped; otherwise both run and either may report the input taken.
            if (!thatReceived)//thatReceived prevents the widget itself from handling the input
                return KeyPressed(c) | result;
            else
                return result;
        }

        /// <summary>
        /// Handles keypresses.
        /// </summary>
        /// <param name="c">Character of input</param>
        /// <returns>True if input was taken, otherwise false.</returns>
        protected virtual Boolean KeyPressed(Char c)
        {
            return false;
        }
        #endregion

        #region Positioning and Movement
        /// <summary>
        /// Move to a position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="style"></param>
        public void MoveTo(Point position, WidgetMoveStyle style)
        {
            this.MoveTo(position.X, position.Y, style);
        }
        /// <summary>
        /// Move to a position.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="style"></param>
        public void MoveTo(int x, int y, WidgetMoveStyle style)
        {
            switch (style)
            {
                case WidgetMoveStyle.LINEAR:
                    // LINEAR travels the straight-line distance; the two RECTANGLE styles below
                    // travel the sum of the X and Y distances through a corner point. RECTANGLEY
                    // moves along Y first, RECTANGLEX along X first.
                    this.distanceToTarget = Math.Sqrt(Math.Pow(Math.Abs(x - this.windowArea.X), 2) + Math.Pow(Math.Abs(y - this.windowArea.Y), 2));
                    break;

                case WidgetMoveStyle.RECTANGLEY:
                    this.distanceToTarget = Math.Abs(x - this.windowArea.X) + Math.Abs(y - this.windowArea.Y);
                    this.rectangleTarget1 = new Vector2(this.windowArea.X, y);
                    this.rectangleTarget2 = new Vector2(x, y);
                    this.rectangleOriginalLocation = new Vector2(this.windowArea.X, this.windowArea.Y);
                    break;
                case WidgetMoveStyle.RECTANGLEX:
                    this.distanceToTarget = Math.Abs(x - this.windowArea.X) + Math.Abs(y - this.windowArea.Y);
                    this.rectangleTarget1 = new Vector2(x, this.windowArea.Y);
                    this.rectangleTarget2 = new Vector2(x, y);
                    this.rectangleOriginalLocation = new Vector2(this.windowArea.X, this.windowArea.Y);
                    break;
            }

            // If the target is less than 0.01 away, the widget is placed there directly and no
            // animation starts.
            if (this.distanceToTarget < 0.01)
            { //Close enough
                this.moving = false;
                this.SetPosition(x, y);
                return;
            }

            this.movePosition = new Vector2(this.windowArea.X, this.windowArea.Y);
            this.moveTime = null;
            this.moved = 0;
            this.moving = true;
            this.moveStyle = style;
            this.moveSpeed = 0.0;
            this.moveTarget = new Vector2(x, y);
            // Acceleration is one hundredth of the total distance, so longer moves speed up
            // faster; a 300 pixel move gains 3 pixels per 16 ms step.
            this.acceleration = this.distanceToTarget / 100;
        }

        private void Move(TimeSpan currentTime)
        {
            if (!this.moving) return;

            switch (this.moveStyle)
            {
                case WidgetMoveStyle.LINEAR:
                    this.moved = this.MoveLinear(currentTime, this.moveTarget, this.distanceToTarget, this.moved);
                    break;
                case WidgetMoveStyle.RECTANGLEX:
                case WidgetMoveStyle.RECTANGLEY:
                    this.moved = this.MoveRectangular(currentTime);
                    break;
            }

            // Distances are compared after rounding, so the move ends once it is within about half
            // a pixel and the position is then snapped exactly to the target.
            if (Math.Abs(Math.Round(this.moved)) >= Math.Abs(Math.Round(this.distanceToTarget)))
            {
                this.moving = false;
                this.SetPosition((int)Math.Round(this.moveTarget.X), (int)Math.Round(this.moveTarget.Y));
            }
        }
        private Double MoveLinear(TimeSpan currentTime, Vector2 target, double distance, double distanceCovered)
        {
            TimeSpan threshold = TimeSpan.FromSeconds(0.016);

            // The first call only records the start time and reports zero distance, so a move
            // begins on the frame after MoveTo.
            if (!this.moveTime.HasValue)
            {
                this.moveTime = currentTime;
                return 0;
            }

            // Movement advances in fixed steps of 0.016 s, so the speed curve does not depend on
            // frame rate; time left over that is shorter than one step waits in moveTime for the
            // next frame.
            for (TimeSpan difference = currentTime - this.moveTime.Value; difference > threshold; difference -= threshold)
            {
                this.moveTime += threshold;

                // Speed grows during the first half of the distance and shrinks during the second
                // half, but it is never allowed to fall to 0.1 or below, so a move cannot stall
                // before it arrives.
                if (distanceCovered < distance / 2)
                    this.moveSpeed += this.acceleration;
                else if (this.moveSpeed - this.acceleration > 0.1)
                    this.moveSpeed -= this.acceleration;

                Vector2 normaliedDirectionVector = target - this.movePosition;

                if (normaliedDirectionVector != Vector2.Zero)
                {
                    normaliedDirectionVector.Normalize();
                    this.movePosition += normaliedDirectionVector * ((float)this.moveSpeed);
                    // The direction vector was normalized just above, so its length is 1 and the
                    // distance added each step equals moveSpeed.
                    float totalDist = normaliedDirectionVector.Length();

                    distanceCovered += totalDist * this.moveSpeed;
                }

                

            }
            this.SetPosition((int)Math.Round(this.movePosition.X), (int)Math.Round(this.movePosition.Y));

            return distanceCovered;
        }
        private Double MoveRectangular(TimeSpan currentTime)
        {
            Double distanceCovered;

            if (this.moveStyle == WidgetMoveStyle.RECTANGLEY)
            {
                // The first leg runs until moved covers the Y distance to the corner point;
                // distance already covered is worked out again from movePosition on each call.
                if (Math.Abs(this.moved) < Math.Abs(this.rectangleTarget1.Y - this.rectangleOriginalLocation.Y))
                    distanceCovered = this.MoveLinear(currentTime, this.rectangleTarget1, Math.Abs(this.rectangleTarget1.Y - this.rectangleOriginalLocation.Y), Math.Abs(this.rectangleTarget1.Y - this.rectangleOriginalLocation.Y) - Math.Abs(this.rectangleTarget1.Y - this.movePosition.Y));
                else
                {
                    distanceCovered = this.MoveLinear(currentTime, this.rectangleTarget2, Math.Abs(this.rectangleTarget2.X - this.rectangleOriginalLocation.X), Math.Abs(this.rectangleTarget2.X - this.rectangleOriginalLocation.X) - Math.Abs(this.rectangleTarget2.X - this.movePosition.X));
                    // During the second leg, the length of the first leg is added back so the
                    // value stays comparable with the total distanceToTarget.
                    distanceCovered += Math.Abs(this.rectangleTarget1.Y - this.rectangleOriginalLocation.Y);
                }

                // When the first leg is done, Y is snapped to the corner point so the second leg
                // starts on an exact pixel row.
                if (Math.Abs(Math.Round(distanceCovered)) >= Math.Abs(this.rectangleTarget1.Y - this.rectangleOriginalLocation.Y))
                    this.SetY((Int32)Math.Round(this.rectangleTarget1.Y));
            }
            else
            {
                if (Math.Abs(this.moved) < Math.Abs(this.rectangleTarget1.X - this.rectangleOriginalLocation.X))
                    distanceCovered = this.MoveLinear(currentTime, this.rectangleTarget1, Math.Abs(this.rectangleTarget1.X - this.rectangleOriginalLocation.X), Math.Abs(this.rectangleTarget1.X - this.rectangleOriginalLocation.X) - Math.Abs(this.rectangleTarget1.X - this.movePosition.X));
                else
                {
                    distanceCovered = this.MoveLinear(currentTime, this.rectangleTarget2, Math.Abs(this.rectangleTarget2.Y - this.rectangleOriginalLocation.Y), Math.Abs(this.rectangleTarget2.Y - this.rectangleOriginalLocation.Y) - Math.Abs(this.rectangleTarget2.Y - this.movePosition.Y));
                    distanceCovered += Math.Abs(this.rectangleTarget1.X - this.rectangleOriginalLocation.X);
                }

                if (Math.Abs(Math.Round(distanceCovered)) >= Math.Abs(this.rectangleTarget1.X - this.rectangleOriginalLocation.X))
                    this.SetX((Int32)Math.Round(this.rectangleTarget1.X));
            }

            return distanceCovered;
        }
        /// <summary>
        /// Sets the width of the Widget.
        /// </summary>
        /// <param name="width"></param>
        public void SetWidth(Int32 width)
        {
            this.SetSize(width, this.windowArea.Height);
        }
        /// <summary>
        /// Sets the height of the Widget.
        /// </summary>
        /// <param name="height"></param>
        public void SetHeight(Int32 height)
        {
            this.SetSize(this.windowArea.Width, height);
        }
        /// <summary>
        /// Sets the size of the Widget.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public virtual void SetSize(Int32 width, Int32 height)
        {
            Point oldSize = new Point(this.Width, this.Height);
            // The padding is measured again from the current areas and applied again, so the
            // client area grows or shrinks with the new size while its margins stay fixed.
            Padding relPad = new Padding(
                    this.clientArea.X - this.windowArea.X,
                    this.clientArea.Y - this.windowArea.Y,
                    this.windowArea.Right - this.clientArea.Right,
                    this.windowArea.Bottom - this.clientArea.Bottom);
            this.windowArea.Width = width;
            this.windowArea.Height = height;
            this.SetPadding(relPad);

            if (this.OnResize != null)
                this.OnResize(this, new Point(this.Width, this.Height), oldSize);
        }
        /// <summary>
        /// Sets the client area of the Widget.
        /// </summary>
        /// <param name="padding">Horizontal and Vertical Padding in Pixels.</param>
        public void SetPadding(Padding padding)
        {
            this.clientArea.X = this.windowArea.X + padding.Left;
            this.clientArea.Y = this.windowArea.Y + padding.Top;
            this.clientArea.Width = this.windowArea.Width - (padding.Left + padding.Right);
            this.clientArea.Height = this.windowArea.Height - (padding.Top + padding.Bottom);

        }
        /// <summary>
        /// Sets the client area of the Widget.
        /// </summary>
        /// <param name="padding">Horizontal Padding in Pixels.</param>
        public void SetPadding(Int32 padding)
        {
            this.SetPadding(new Padding(padding));
        }
        /// <summary>
        /// Sets the X position of the Widget.
        /// </summary>
        /// <param name="x"></param>
        public void SetX(Int32 x)
        {
            this.SetPosition(x, this.windowArea.Top);
        }
        /// <summary>
        /// Sets the Y position of the Widget.
        /// </summary>
        /// <param name="y"></param>
        public void SetY(Int32 y)
        {
            this.SetPosition(this.windowArea.Left, y);
        }
        /// <summary>
        /// Sets the positoin of the Widget.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public virtual void SetPosition(Int32 x, Int32 y)
        {
            // The client area moves with the window, keeping the same offset from it.
            Int32 diffX = this.clientArea.X - this.windowArea.X,
                  diffY = this.clientArea.Y - this.windowArea.Y;

            this.windowArea.X = x;
            this.windowArea.Y = y;

            this.clientArea.X = this.windowArea.X + diffX;
            this.clientArea.Y = this.windowArea.Y + diffY;
        }
        /// <summary>
        /// Sets the positoin of the Widget.
        /// </summary>
        /// <param name="position"></param>
        public void SetPosition(Point position)
        {
            this.SetPosition(position.X, position.Y);
        }
        /// <summary>
        /// Gets the screen area as it would be rendered.
        /// </summary>
        /// <returns></returns>
        public Microsoft.Xna.Framework.Rectangle GetScreenArea()
        {
            Microsoft.Xna.Framework.Rectangle screenArea;
            Widget parent = this.Parent;

            if (parent != null)
            {
                screenArea = parent.GetScreenArea();
                screenArea.X += parent.clientArea.X - parent.windowArea.X;
                screenArea.Y += parent.clientArea.Y - parent.windowArea.Y;
            }
            else
                screenArea = new Microsoft.Xna.Framework.Rectangle(0, 0, 0, 0);

            return new Microsoft.Xna.Framework.Rectangle(screenArea.X + this.windowArea.X, screenArea.Y + this.windowArea.Y, this.windowArea.Width, this.windowArea.Height);
        }
        /// <summary>
        /// Sets the view offset of the Widget.
        /// </summary>
        /// <param name="view"></param>
        public void SetView(Point view)
        {
            this.view = view;
        }

        /// <summary>
        /// Sets the window area of the Widget.
        /// </summary>
        /// <param name="rect">A rectangle defining new X, Y, Width, and Height properties.</param>
        public void SetWindowArea(Microsoft.Xna.Framework.Rectangle rect)
        {
            // Size is set before position, because SetSize keeps the current client offset and
            // SetPosition then carries it along.
            this.SetSize(rect.Width, rect.Height);
            this.SetPosition(rect.X, rect.Y);
        }
        #endregion

        #region Rendering
        /// <summary>
        /// Renders self and all children.
        /// </summary>
        /// <param name="batch">Sprite batch to draw with</param>
        /// <param name="x">Relative x coordinate</param>
        /// <param name="y">Relative y coordinate</param>
        /// <param name="clipRect">Clipping Rectangle</param>
        public void RenderAll(SpriteBatch batch, Int32 x, Int32 y, Microsoft.Xna.Framework.Rectangle clipRect)
        {
            // A hidden widget still draws while it fades out.
            if (!this.visible && !this.fading)
                return;

            Microsoft.Xna.Framework.Rectangle thisClipRect = clipRect;
            Microsoft.Xna.Framework.Rectangle windowRect = Microsoft.Xna.Framework.Rectangle.Intersect(clipRect, new Microsoft.Xna.Framework.Rectangle(x + this.windowArea.X, y + this.windowArea.Y, this.windowArea.Width, this.windowArea.Height));
            if (this.enforceClipping)
            {
                thisClipRect = windowRect;
                // With clipping on, the viewport is narrowed to the window rectangle and Render
                // gets coordinates relative to that viewport's origin.
                this.GuiManager.GraphicsDevice.SetViewport(new Viewport(thisClipRect));
            }

            if (windowRect.Width > 0 && windowRect.Height > 0)
            {
                this.BeginRender(batch);
                this.Render(batch, x + this.windowArea.X - thisClipRect.X, y + this.windowArea.Y - thisClipRect.Y);
                this.EndRender(batch);
            }

            if (this.enforceClipping)
            {
                // Children are clipped more tightly, to the client area, than this widget's own
                // drawing.
                thisClipRect = Microsoft.Xna.Framework.Rectangle.Intersect(thisClipRect, new Microsoft.Xna.Framework.Rectangle(x + this.clientArea.X, y + this.clientArea.Y, this.clientArea.Width, this.clientArea.Height));
                this.GuiManager.GraphicsDevice.SetViewport(new Viewport(thisClipRect));
            }

            this.RenderChildren(batch, x, y, thisClipRect);
        }

        /// <summary>
        /// Renders all children, restoring the viewport after each one.
        /// </summary>
        protected virtual void RenderChildren(SpriteBatch batch, Int32 x, Int32 y, Microsoft.Xna.Framework.Rectangle thisClipRect)
        {
            foreach (Widget w in this.children)
            {
                this.RenderChild(w, batch, x + this.clientArea.X - this.view.X, y + this.clientArea.Y - this.view.Y, thisClipRect);
                // A child with clipping on changes the viewport, so it is put back before the next
                // sibling is drawn.
                if (this.GuiManager.GraphicsDevice.Viewport.Bounds != thisClipRect)
                    this.GuiManager.GraphicsDevice.SetViewport(new Viewport(thisClipRect));
            }
        }

        /// <summary>
        /// Renders a single child.
        /// </summary>
        protected virtual void RenderChild(Widget widget, SpriteBatch batch, Int32 x, Int32 y, Microsoft.Xna.Framework.Rectangle clipRect)
        {
            widget.RenderAll(batch, x, y, clipRect);
        }

        /// <summary>
        /// Begins the sprite batch used to render this Widget.
        /// </summary>
        protected virtual void BeginRender(SpriteBatch batch)
        {
            // Each widget runs its own immediate-mode batch, so viewport changes between widgets
            // take effect.
            batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
        }

        /// <summary>
        /// Renders this Widget. Override this to draw the Widget.
        /// </summary>
        protected virtual void Render(SpriteBatch batch, Int32 x, Int32 y)
        {
        }

        /// <summary>
        /// Ends the sprite batch used to render this Widget.
        /// </summary>
        protected virtual void EndRender(SpriteBatch batch)
        {
            batch.End();
        }
        #endregion

        #region Enable/Disable
        /// <summary>
        /// Diables the Widget and all of its children.
        /// </summary>
        public void Disable()
        {
            this.disabled = true;
            this.Disabled();
            foreach (Widget w in this.children)
                w.Disable();
            // Disabling also drops this widget's focus; children lose theirs in their own Disable
            // calls.
            this.LostFocus();
        }

        /// <summary>
        /// Enables the Widget and all of its children.
        /// </summary>
        public void Enable()
        {
            this.disabled = false;
            this.Enabled();
            foreach (Widget w in this.children)
                w.Enable();
        }

        protected virtual void Disabled(){}
        protected virtual void Enabled(){}
        #endregion

        #region Opacity
        /// <summary>
        /// Sets the opacity of the Widget and all its children.
        /// </summary>
        /// <param name="opacity">The value.</param>
        protected void SetOpacity(Single opacity, Boolean fade = true)
        {
            this.maxOpacity = opacity;

            // A hidden widget only has its maximum opacity stored; Show fades to it later.
            if (fade && this.visible)
                this.FadeToOpacity(this.maxOpacity);
            else if(!fade)
                this.opacity = this.maxOpacity;
        }

        private void FadeToOpacity(Single opacity)
        {
            // Fading again to the same target does not restart a fade already under way.
            if (this.fading && this.targetOpacity == opacity)
                return;

            this.fromOpacity = this.opacity;
            this.targetOpacity = opacity;
            this.fading = true;
            this.fadeStartTime = null;
        }

        private void UpdateOpacity(TimeSpan currentTime)
        {
            // The first frame after a fade starts only records the start time, so elapsed time is
            // measured from the first update rather than from the call that began the fade.
            if (!this.fadeStartTime.HasValue)
            {
                this.fadeStartTime = currentTime;
                return;
            }

            // Fade time scales with the size of the opacity change: a 0.25 s duration fading from
            // 0.4 to 1.0 lasts 0.15 s. With no change the duration is zero, progress divides by
            // zero, and the completion test below ends the fade on its first timed frame.
            TimeSpan duration = TimeSpan.FromSeconds(this.fadeDuration.TotalSeconds * Math.Min(Math.Max(Math.Abs(this.targetOpacity - this.fromOpacity), 0f), 1f));
            TimeSpan elapsed = currentTime - this.fadeStartTime.Value;
            Single progress = Math.Min(Math.Max((Single)(elapsed.TotalSeconds / duration.TotalSeconds), 0f), 1f);
            this.opacity = this.targetOpacity * progress + this.fromOpacity * (1f - progress);

            // Completion snaps opacity to the exact target, so rounding in the interpolation never
            // leaves a finished fade slightly off its target.
            if ((currentTime - this.fadeStartTime.Value).TotalSeconds >= duration.TotalSeconds)
            {
                this.opacity = this.targetOpacity;
                this.fading = false;
            }
        }
        #endregion

        #region Hide & Show
        /// <summary>
        /// Sets the Visibility of the Widget.
        /// </summary>
        /// <param name="visible">True to show, false to hide.</param>
        public void SetVisible(Boolean visible)
        {
            // Visibility changes at once and cancels any fade; hiding also ends any drag.
            this.fading = false;
            if (visible)
                this.opacity = this.maxOpacity;
            else
                this.opacity = 0.0f;
            this.visible = visible;
            if (visible)
                this.ShowChildren(false);
            else
                this.HideChildren(false);
            if (!visible)
                this.EndDrag();
        }

        public virtual bool Hide()
        {
            return this.Hide(true);
        }

        public bool Hide(Boolean fade)
        {
            if (!this.Visible) return true;
            this.modal = false;
            Boolean cancel = false;
            this.Hidden(ref cancel);
            if (cancel)
                return false;

            this.ResetToolTip();
            if (fade)
            {
                // visible turns false at once, so input stops, while the fade-out keeps drawing
                // the widget until opacity reaches zero.
                this.visible = false;
                this.FadeToOpacity(0.0f);
            }
            else
                this.SetVisible(false);
            this.HideChildren(fade);
            this.EndDrag();
            return true;
        }

        public virtual bool Show()
        {
            return this.Show(true);
        }

        public virtual bool ShowDialog()
        {
            this.modal = true;
            if (this.GuiManager != null)
                this.GuiManager.Modal = true;
            return this.Show(true);
        }

        public bool Show(Boolean fade)
        {
            Boolean cancel = false;
            this.Shown(ref cancel);
            if (cancel) return false;

            // The mouse state is refreshed before showing, so a button held at this moment is not
            // reported as a new press.
            if (!this.visible && this.GuiManager != null)
                this.SetMouseState(this.GuiManager.Mouse);

            if (fade)
            {
                this.visible = true;
                FadeToOpacity(this.maxOpacity);
            }
            else
                this.SetVisible(true);
            this.ShowChildren(fade);
            return true;
        }

        protected void HideChildren(Boolean fade)
        {
            Boolean cancel = false;
            foreach (Widget w in this.children)
            {
                // Children that are already hidden are not asked about hiding, and any cancel they
                // set is ignored.
                if(w.Visible)
                    w.Hidden(ref cancel);
                if (fade && w.Visible)
                    w.FadeToOpacity(0.0f);
                else
                    w.opacity = 0.0f;
                // Descendants of a child that is already hidden have their opacity set at once
                // instead of faded.
                w.HideChildren(fade && w.Visible);
            }
        }

        protected void ShowChildren(Boolean fade)
        {
            foreach (Widget w in this.children)
            {
                if(w.Visible)
                {
                    if (fade)
                        w.FadeToOpacity(w.maxOpacity);
                    else
                        w.opacity = w.maxOpacity;
                    w.ShowChildren(fade);
                }
            }
        }

        protected virtual void Hidden(ref Boolean cancel)
        {
            if (this.OnHide != null)
                this.OnHide(this, ref cancel);
        }

        protected virtual void Shown(ref Boolean cancel)
        {
            if (this.OnShow != null)
                this.OnShow(this, ref cancel);
        }
        #endregion

        #region Focus
        /// <summary>
        /// Sets the focus to the Widget.
        /// </summary>
        public virtual void SetFocus()
        {
            // hasFocus is set before calling the manager, so that call cannot come back into this
            // method.
            if (this.hasFocus || !this.canFocus || this.disabled)
                return;
            this.hasFocus = true;

            this.GuiManager.SetFocus(this);

            if (!this.disabled && this.canFocus && this.OnFocus != null)
                this.OnFocus(this);
        }

        public virtual void LostFocus()
        {
            Boolean hadFocus = this.hasFocus;
            this.hasFocus = false;

            if (hadFocus && this.OnLostFocus != null)
                this.OnLostFocus(this);
            if (this.contextMenu != null)
                this.contextMenu.LostFocus();
        }

        public virtual void Unfocus()
        {
            if (this.hasFocus && GuiManager.FocussedWidget == this)
                GuiManager.SetFocus(null);
        }
        #endregion

        #region Lock
        /// <summary>
        /// Locks the Widget. This prevents movement by dragging with the LMB, and click events.
        /// </summary>
        public void Lock()
        {
            this.SetLocked(true);
        }
        /// <summary>
        /// Unlocks the Widget.
        /// </summary>
        public void Unlock()
        {
            this.SetLocked(false);
        }
        public virtual void SetLocked(Boolean newState)
        {
            this.locked = newState;
            if (this.OnLock != null)
                this.OnLock(this, newState);
        }
        #endregion

        #region FontSize
        protected virtual void FontSizeChanged(float fromSize, float toSize) { }
        #endregion

        #region FontColor
        protected virtual void FontColorChanged(Color fromColor, Color toColor) { }
        #endregion

        /// <summary>
        /// Resets this widget's tooltip, including children.
        /// </summary>
        public void ResetToolTip()
        {
            foreach (Widget w in this.children)
                w.ResetToolTip();

            // Reading ToolTipWidget creates it if needed, so the null test never stops here; only
            // a missing manager returns early.
            if (this.GuiManager == null || this.ToolTipWidget == null)
                return;

            if (this.GuiManager.Child.ContainsValue(this.ToolTipWidget))
                this.GuiManager.Remove(this.ToolTipWidget, false);
            this.ToolTipWidget.Hide(false);
            this.toolTipHoverTime = TimeSpan.Zero;
        }

        #region Child Management
        /// <summary>
        /// Adds a child widget to the Widget, if not already present.
        /// </summary>
        /// <param name="widget">The widget to add.</param>
        /// <returns>True if added successfully, otherwise false.</returns>
        public bool AddChild(Widget widget)
        {
            // A child with no font takes this widget's font, even when the add is then refused.
            if (widget.Font == null) widget.Font = this.Font;
            if (!this.children.Contains(widget))
            {
                // A child is refused if it is already present or if its non-empty name is already
                // in use; unnamed children are never checked for duplicates.
                if(String.IsNullOrEmpty(widget.Name) || !this.namedChildren.ContainsKey(widget.Name))
                {
                    // A child added to a hidden or disabled parent takes on that state right away.
                    if(!this.visible) widget.opacity = 0.0f;
                    if(this.disabled) widget.Disable();

                    widget.SetParent(this);

                    if (widget.GuiManager == null)
                        widget.SetGuiManager(this.GuiManager);
                    else if (widget.GuiManager != this.GuiManager)
                        throw new InvalidGuiManagerException(widget, GuiManager);

                    this.children.Add(widget);

                    if(!String.IsNullOrEmpty(widget.Name))
                        this.namedChildren.Add(widget.Name, widget);

                    return true;
                }
            }

            String message = String.Format("Tried to add duplicate child widget '{0}' to parent '{1}'.", widget.ToString(), this.ToString());
            Dev.WriteLine(LogType.Warning, message);
            return false;
        }
        /// <summary>
        /// Removes a child widget from the Widget, if already present.
        /// </summary>
        /// <param name="widget">The widget to remove.</param>
        /// <returns>True if removed successfully, otherwise false.</returns>
        public bool RemoveChild(Widget widget)
        {
            if (this.children.Contains(widget))
            {
                if (String.IsNullOrEmpty(widget.Name) || this.namedChildren.ContainsKey(widget.Name))
                {
                    widget.ResetToolTip();
                    widget.SetParent(null);

                    this.children.Remove(widget);

                    if (!String.IsNullOrEmpty(widget.Name))
                        this.namedChildren.Remove(widget.Name);

                    // Removing a child also disposes it, so it is not meant to be added anywhere
                    // again.
                    widget.Dispose();
                    return true;
                }
            }

            String message = String.Format("Tried to remove non-existing child widget '{0}' from parent '{1}'.", widget.ToString(), this.ToString());
            Dev.WriteLine(LogType.Warning, message);
            return false;
        }
        #endregion

        /// <summary>
        /// Sets the parent Widget.
        /// </summary>
        /// <param name="parent">The parent Widget.</param>
        public virtual void SetParent(Widget parent)
        {
            // Only a weak reference to the parent is held, so a child does not keep its parent
            // alive; Parent returns null once the parent has been collected.
            if (parent != null)
                this.parent = new WeakReference(parent);
            else
                this.parent = null;
        }
        
        /// <summary>
        /// Serializes the Widget to an xml element.
        /// </summary>
        public XElement ToXml()
        {
            if (!this.serializable)
                return null;

            XElement xml = new XElement("Widget",
                    new XAttribute("name", this.name),
                    new XAttribute("locked", this.locked)
                );

            this.ElementsToXml(xml);

            // Only named children can be written, since names are the keys used to match them back
            // up in FromXml.
            foreach (Widget w in this.namedChildren.Values)
            {
                if (w.Serializable)
                {
                    xml.Add(w.ToXml());
                }
            }

            return xml;
        }
        /// <summary>
        /// Serializes the properties of the Widget to an xml element.
        /// </summary>
        /// <param name="xml"></param>
        protected virtual void ElementsToXml(XElement xml)
        {
            XElement elementsXml = new XElement("WidgetElements");

            xml.Add(elementsXml);

            if (this.saveSizeAndPosition)
                elementsXml.Add(this.windowArea.ToXml("windowArea"));
                
        }
        /// <summary>
        /// Deserializes an xml element to a Widget.
        /// </summary>
        /// <param name="xml"></param>
        public void FromXml(XElement xml)
        {
            this.serializable = true;

            this.name = xml.AttributeToString("name");
            this.SetLocked(xml.AttributeToBool("locked", this.locked));

            this.ElementsFromXml(xml);

            foreach (XElement child in xml.Elements("Widget"))
            {
                String name = child.AttributeToString("name");
                // Xml children are applied only to existing named children; unknown names are
                // skipped and nothing is created.
                if(!String.IsNullOrEmpty(name) && this.namedChildren.ContainsKey(name))
                    this.namedChildren[name].FromXml(child);
            }
        }
        /// <summary>
        /// Deserializes an xml element of properties to the Widget.
        /// </summary>
        /// <param name="xml"></param>
        protected virtual void ElementsFromXml(XElement xml)
        {
            Microsoft.Xna.Framework.Rectangle? restoredRectangle = null;
            if (xml.Element("WidgetElements") != null && xml.Element("WidgetElements").HasElements)
            {
                foreach (XElement element in xml.Element("WidgetElements").Elements())
                {
                    KeyValuePair<String, object> entry = element.Parse(null);

                    switch (entry.Key)
                    {
                        case "windowArea":
                            if (this.saveSizeAndPosition)
                                restoredRectangle = (Microsoft.Xna.Framework.Rectangle)(Galsavel.Framework.Integration.Rect)entry.Value;
                            break;
                    }
                }
            }

            if (this.saveSizeAndPosition && restoredRectangle.HasValue)
            {
                // Position is restored before size, which keeps the client offset through SetSize.
                this.SetPosition(restoredRectangle.Value.X, restoredRectangle.Value.Y);
                this.SetSize(restoredRectangle.Value.Width, restoredRectangle.Value.Height);
            }
        }

        public virtual Boolean Close()
        {
            // closing is set before OnClose, so Unload called from a handler does not call Close a
            // second time.
            this.closing = true;
            Boolean cancel = false;
            if (this.OnClose != null)
                this.OnClose(this, ref cancel);
            if (cancel)
                this.closing = false;
            // Unload called from Close sees closing set and does not call Close again, and
            // unloading prevents the reverse loop.
            if (!this.unloading && this.closing)
                this.Unload();
            if (this.closing)
            {
                this.ResetToolTip();
                this.EndDrag();
                if (this.HasFocus)
                    this.GuiManager.SetFocus(null);
            }
            return this.closing;
        }

	    public virtual void Unload()
        {
            this.unloading = true;
            if (!this.closing)
                if(!this.Close()) return;

            if (this.OnUnload != null)
                this.OnUnload(this);
            foreach (Widget w in this.children)
                w.Unload();
            this.ResetToolTip();
            this.children.Clear();
            this.namedChildren.Clear();
        }

        public virtual void Dispose()
        {
            this.disposed = true;
        }

		/// <summary>
		/// Submits this widget. HANDLE THIS EVENT!!!
		/// </summary>
		/// <param name="submitEventInfo">Contains information on the submission. Cast to your type!</param>
		protected void Submit(object submitEventInfo)
		{
			if (this.OnSubmit != null)
				this.OnSubmit(this, submitEventInfo);
		}

        public override String ToString()
        {
            if (String.IsNullOrEmpty(this.name))
                return this.GetType().Name;
            else
                return this.GetType().Name + ":" + this.name;
        }

        /// <summary>
        /// Assigns a GUIManager for this widget and all child widgets, if not already assigned.
        /// </summary>
        /// <param name="manager"></param>
        public void SetGuiManager(GUIManager manager)
        {
            if (manager == null)
                return;

            // Only a weak reference to the manager is held; GuiManager returns null once the
            // manager has been collected.
            this.guiManager = new WeakReference(manager);

            //propagate to all children
            if (this.contextMenu != null && this.contextMenu.GuiManager == null)
                this.contextMenu.SetGuiManager(this.GuiManager);
            foreach (Widget w in this.children)
            {
                // Children that already have a manager keep it.
                if(w.GuiManager == null)
                    w.SetGuiManager(this.GuiManager);
            }
            
            //update tooltip
            if (this.toolTip != null)
            {
                ToolTip oldToolTip = this.toolTip;
                // The tooltip is rebuilt with the manager's width and timing; an unset font or
                // zero font size falls back to the manager's defaults.
                this.toolTip = new ToolTip(oldToolTip.Font == null ? manager.DefaultFont : oldToolTip.Font, oldToolTip.Text, oldToolTip.Style, manager.MaxToolTipWidth, manager.DoubleClickTime, oldToolTip.Title, oldToolTip.Color, oldToolTip.Opacity, oldToolTip.FontSize == 0.0f ? manager.DefaultFont.DefaultSize : oldToolTip.FontSize, oldToolTip.Padding);
                this.toolTip.TextBold = oldToolTip.TextBold;
                this.toolTip.TextItalic = oldToolTip.TextItalic;
                this.toolTip.TitleBold = oldToolTip.TitleBold;
                this.toolTip.TitleItalic = oldToolTip.TitleItalic;
            }
        }

        private String name;
        /// <summary>
        /// Gets reference to context menu.
        /// </summary>
        private ContextMenu contextMenu;
        protected Boolean disabled;
        protected Boolean visible;
        /// <summary>
        /// Prevents modification to the widget, such as dragging or responding to mouse clicks.
        /// </summary>
        private Boolean locked, unloading, closing, serializable;
        protected Boolean saveSizeAndPosition;
        /// <summary>
        /// Gets and sets whether the client area forces clipping of any sub widgets.
        /// </summary>
        private Boolean enforceClipping;
        private Boolean dragging;
        /// <summary>
        /// Gets or sets whether the widget can be dragged.
        /// </summary>
        protected Boolean draggable;
        /// <summary>
        /// Gets or sets whether the widget should pass through mouse input to widgets below it.
        /// </summary>
        protected Boolean clickThrough;
        private Boolean wasMouseOver;
        private Microsoft.Xna.Framework.Input.MouseState lastMouseState;
        private Boolean wasLeftMouseDown;
        protected Boolean isMouseOver;
        /// <summary>
        /// Prevents events that could cause an exception from occurring when widget in being disposed.
        /// </summary>
        private Boolean disposed;

        #region InternalArea
        /// <summary>
        /// Gets the Widget's WindowArea.
        /// </summary>
        protected Microsoft.Xna.Framework.Rectangle windowArea;
        /// <summary>
        /// The client area of the widget.
        /// </summary>
        protected Microsoft.Xna.Framework.Rectangle clientArea;
        /// <summary>
        /// The view offset of the widget.
        /// </summary>
        protected Point view;
        /// <summary>
        /// Gets whether the widget has focus. This is a toggle.
        /// </summary>
        private Boolean hasFocus;
        /// <summary>
        /// True if widget will receive focus.
        /// </summary>
        protected Boolean canFocus;
        #endregion

        #region MovingAndRepositioning
        /// <summary>
        /// Gets or sets whether the widget can be repositioned via dragging.
        /// </summary>
        private Boolean repositionable;
        /// <summary>
        /// Gets whether the widget is being repositioned.
        /// </summary>
        private Boolean repositioning;
        /// <summary>
        /// If this widget can be repositioned, this is where to reposition it relative to.
        /// </summary>
        private Point grabPos;

        /// <summary>
        /// Whether this widget is currently moving.
        /// </summary>
        private Boolean moving;
        /// <summary>
        /// The style of movement.
        /// </summary>
        private WidgetMoveStyle moveStyle;
        /// <summary>
        /// The total distance of the move.
        /// </summary>
        private double distanceToTarget;
        /// <summary>
        /// The distance this widget has currently moved.
        /// </summary>
        private double moved;
        /// <summary>
        /// The position that this widget is moving towards.
        /// </summary>
        private Vector2 moveTarget;
        /// <summary>
        /// The position in the first stage of a two-stage move.
        /// </summary>
        private Vector2 rectangleTarget1;
        /// <summary>
        /// The position in the second stage of a two-stage move.
        /// </summary>
        private Vector2 rectangleTarget2;
        /// <summary>
        /// The original location the widget started out at.
        /// </summary>
        private Vector2 rectangleOriginalLocation;
        /// <summary>
        /// The speed of which the widget is moving.
        /// </summary>
        private double moveSpeed;
        /// <summary>
        /// The last time a move occured.
        /// </summary>
        private TimeSpan? moveTime;
        /// <summary>
        /// The current moving position.
        /// </summary>
        private Vector2 movePosition;
        /// <summary>
        /// Movement acceleration.
        /// </summary>
        private double acceleration;

        #endregion

        #region OpacityAndFading
        /// <summary>
        /// Last click time.
        /// </summary>
        private TimeSpan lastClickTime;
        /// <summary>
        /// Max opacity of widget.
        /// </summary>
        private float maxOpacity;
        /// <summary>
        /// Target opacity when fading.
        /// </summary>
        private Single targetOpacity;
        /// <summary>
        /// Opacity to fade from.
        /// </summary>
        private Single fromOpacity;
        /// <summary>
        /// Current opacity to draw widget at.
        /// </summary>
        private Single opacity;
        /// <summary>
        /// Time frames begin from when fade started.
        /// </summary>
        private TimeSpan? fadeStartTime;
        /// <summary>
        /// Amount of time to fade for.
        /// </summary>
        protected TimeSpan fadeDuration;
        /// <summary>
        /// Are we currently fading?
        /// </summary>
        private Boolean fading;
        #endregion

        #region FontAndTextDrawingInfo
        /// <summary>
        /// Gets or sets the current font of this widget.
        /// </summary>
        private Font font;
        /// <summary>
        /// Gets or sets the font size of this Widget.
        /// </summary>
        protected Single fontSize;
        #endregion

        /// <summary>
        /// Contains information for ToolTipWidget.
        /// </summary>
        private ToolTip toolTip;
        /// <summary>
        /// ToolTip widget in charge of showing tool-tips.
        /// </summary>
        private ToolTipWidget toolTipWidget;
        /// <summary>
        /// The amount of time the mouse has hovered over widget, used to determine wait-time before showing tool-tip.
        /// </summary>
        private TimeSpan toolTipHoverTime;
        /// <summary>
        /// Whether to render tool-tips.
        /// </summary>
        private Boolean toolTipEnabled;

        /// <summary>
        /// The time of the last update.
        /// </summary>
        protected TimeSpan lastTime;
        /// <summary>
        /// Whether the last time has been set yet.
        /// </summary>
        private Boolean setLastTime;

        /// <summary>
        /// Is this a modal dialog? Disables parent.
        /// </summary>
        private Boolean modal;
        
        #region Child Management
        /// <summary>
        /// Gets a list of all child widgets.
        /// </summary>
        private List<Widget> children;
        /// <summary>
        /// Gets a dictionary of named child widgets.
        /// </summary>
        private Dictionary<String, Widget> namedChildren;
        #endregion

        #region Events

        public event FocusEventHandler OnFocus;
        public event LostFocusEventHandler OnLostFocus;
        public event ClickEventHandler OnClick;
        public event DoubleClickEventHandler OnDoubleClick;

        public event MouseOverEventHandler OnMouseOver;
        public event MouseOutEventHandler OnMouseOut;
        public event MouseDownEventHandler OnMouseDown;
        public event MouseUpEventHandler OnMouseUp;
        public event MouseMoveEventHandler OnMouseMove;
        public event MouseScrollEventHandler OnMouseScroll;

        public event KeyPress OnKeyPress;
        public event SubmitEventHandler OnSubmit;
        public event CloseEventHandler OnClose;
        public event HideEventHandler OnHide;
        public event ShowEventHandler OnShow;
        public event UnloadEventHandler OnUnload;

        public event BeginDragEventHandler OnBeginDrag;
        public event DragEventHandler OnDrag;
        public event DropEventHandler OnDrop;

        public event LockEventHandler OnLock;
        public event ResizeEventHandler OnResize;

        public event ShowToolTipHandler OnShowToolTip;
        #endregion
    }
}
