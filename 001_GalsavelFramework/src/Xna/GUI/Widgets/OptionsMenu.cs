/*
 * A settings panel that holds game options and keybinds, builds one row widget per entry, and
 * keeps those rows and the underlying values in step. Options are added with AddOption and
 * keybinds with AddKeybind. A category sends its rows to a per-category container, with tabs to
 * switch between them, and Reorder then stacks the rows vertically. Control events find their
 * option or keybind by removing a prefix from the row's name. Apply and OK run Apply on every
 * option, which may open a RevertTimerWindow. Hiding the panel restores the stored revert values,
 * and SaveToFile and LoadFromFile move the whole set to and from a Configuration XML tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Galsavel.Framework;
using Galsavel.Framework.IO;
using Galsavel.Framework.Xml;
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// Options menu widget.
    /// </summary>
    public class OptionsMenu : FrameWidget, IKeybinder
    {
        #region members
        
        /// <summary>
        /// Keyed by GameOption.Key; AddOption throws on a duplicate key because it uses
        /// Dictionary.Add.
        /// </summary>
        private Dictionary<string, GameOption> gameOptions;
        /// <summary>
        /// Keyed by the keybind's Function.ToString(), which is also the suffix of its row name.
        /// </summary>
        private Dictionary<string, Keybind> keybinds;
        /// <summary>
        /// Row widgets keyed by their name, which is optionPrefix or keybindPrefix followed by the
        /// key; lookups in SetOption, ChangeKeybind and the XML loader go through here.
        /// </summary>
        private Dictionary<string, Widget> widgets;
        /// <summary>
        /// Name given to the value control inside each option row, so it can be found through the
        /// row's NamedChildren.
        /// </summary>
        private string optionCtrlName = "controller";

        /// <summary>
        /// Total stacked height written by the last Reorder call on a container.
        /// </summary>
        private int optionsHeight;

        private ScrollButton buttonUp;
        private ScrollButton buttonDown;

        /// <summary>
        /// The container that is currently shown; AddOption and AddKeybind point it at a category
        /// container for a moment and then restore it.
        /// </summary>
        private Widget optionsContainer;

        private Padding padding;

        /// <summary>
        /// Category name to container; the first category reuses the container that is current when
        /// it is added, and later ones get new hidden containers.
        /// </summary>
        private Dictionary<string, Widget> containers;
        /// <summary>
        /// The container made in the constructor; Reorder places uncategorised rows here.
        /// </summary>
        private Widget defaultContainer;
        private Dictionary<string, TabControl> tabs;

        /// <summary>
        /// Row names are built as prefix + key, and every event handler strips the prefix length
        /// from source.Parent.Name to get the key back.
        /// </summary>
        private string optionPrefix = "option:", keybindPrefix = "keybind:";
        private SourceTexture checkOn;
        private SourceTexture checkOff;
        private SourceTexture sliderBase;
        private SourceTexture sliderBar;

        /// <summary>
        /// Set when a keybind control asks for input and cleared by BindKey or CancelBind; non-null
        /// means a capture is waiting.
        /// </summary>
        private KeybindControl activeKeybindControl;
        private KeybindHandler keybindRequestCallback;
        /// <summary>
        /// Enum type that keybind names are parsed with when loading from XML.
        /// </summary>
        private Type inputType;

        private bool allowDuplicateBinds;

        /// <summary>
        /// Option row height basis: the largest of line height, check mark height and slider base
        /// height, e.g. 18, 16 and 20 give 20.
        /// </summary>
        private int vSize;

        private bool fontBold, fontItalic;

        /// <summary>
        /// Cached reflection handle for the generic CreateListWidget, looked up on the first string
        /// option.
        /// </summary>
        private MethodInfo listWidgetMethod;

        private ButtonWidget applyButton, okButton;
        private RevertTimerWindow revertWindow;

        /// <summary>
        /// Option key to the value RevertChanges restores; only options that are both ApplyOnly and
        /// ConfirmTimer get an entry.
        /// </summary>
        private Dictionary<string, object> revertOptions;

        #endregion

        #region Constructors

        /// <summary>
        /// The order matters: okButton is placed first, Apply and the scroll buttons are placed
        /// from its position, and CreateOptionsContainer reads buttonUp.Width and okButton.Y, so it
        /// can only run after those exist.
        /// </summary>
        public OptionsMenu (Type inputType, Font font, Color color, SourceTexture scrollButtonTexture, SourceTexture checkOn, SourceTexture checkOff, SourceTexture sliderBase, SourceTexture sliderBar, KeybindHandler keybindRequestCallback, int x, int y, int width, int height, Padding? padding = null, bool fontBold = false, bool fontItalic = false)
            : base (color, x, y, width, height, 0.66f)
        {
            this.Font = font;
            this.FontSize = font.DefaultSize;

            if(padding == null) padding = new Padding(5);
            this.padding = padding.Value;
            this.SetPadding(padding.Value);

            this.widgets = new Dictionary<string, Widget>();
            this.revertOptions = new Dictionary<string, object>();

            // Rows get vSize + 2 pixels, so a 20-pixel slider gives 22-pixel option rows.
            this.vSize = Math.Max(Math.Max(font.GetLineSize(false, false), checkOn.Height), sliderBase.Height);
            this.checkOn = checkOn;
            this.checkOff = checkOff;
            this.sliderBar = sliderBar;
            this.sliderBase = sliderBase;

            this.activeKeybindControl = null;
            this.keybindRequestCallback = keybindRequestCallback;
            this.inputType = inputType;

            this.gameOptions = new Dictionary<string, GameOption>();
            this.keybinds = new Dictionary<string, Keybind>();

            // Apply is 1.5 times its text width and 1.5 times a line high; a 40-pixel label gives
            // a 60-pixel button.
            this.applyButton = new ButtonWidget("Apply", font, 0, 0, Calc.Round(Font.CalcWidth("Apply", font.DefaultSize, false, false, 0) * 1.5), Calc.Round(font.GetLineSize(false, false) * 1.5), true);
            this.okButton = new ButtonWidget("OK", font, 0, 0, applyButton.Width, applyButton.Height, true);

            // OK takes Apply's width so both buttons match.
            this.okButton.SetWidth(applyButton.Width);

            // OK sits in the bottom-right corner of the client area.
            this.okButton.SetPosition(this.clientArea.Width - okButton.Width, this.clientArea.Height - okButton.Height);
            // Apply sits to the left of OK, separated by the left padding, on the same row.
            this.applyButton.SetPosition(okButton.X - padding.Value.Left - applyButton.Width, okButton.Y);

            this.okButton.OnClick += okButton_OnClick;
            this.applyButton.OnClick += applyButton_OnClick;

            this.AddChild(this.buttonUp = new ScrollButton(scrollButtonTexture, clientArea.Width - scrollButtonTexture.Width, 0, ScrollButtonFacing.Up));
            // The down button is on the right edge, just above OK with the top padding between.
            this.AddChild(this.buttonDown = new ScrollButton(scrollButtonTexture, clientArea.Width - scrollButtonTexture.Width, okButton.Y - padding.Value.Top - scrollButtonTexture.Height, ScrollButtonFacing.Down));

            this.tabs = new Dictionary<string, TabControl>();

            this.containers = new Dictionary<string, Widget>();
            // The initial container also serves as the default container and, once a category is
            // added, as the first category's container.
            this.optionsContainer = this.CreateOptionsContainer();
            this.defaultContainer = this.optionsContainer;

            this.buttonUp.OnClick += buttonUp_OnClick;
            this.buttonDown.OnClick += buttonDown_OnClick;

            this.fontBold = fontBold;
            this.fontItalic = fontItalic;

            this.AddChild(this.applyButton);
            this.AddChild(this.okButton);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the current values of confirm-timer options the new revert points, then hides
        /// unless applyOnly. The revert points are stored before Hide, so the RevertChanges that
        /// Hidden runs restores these confirmed values and keeps them.
        /// </summary>
        internal void ConfirmChanges(bool applyOnly)
        {
            UnloadRevertWindow();

            foreach(GameOption option in gameOptions.Values)
            {
                if(option.ApplyOnly && option.ConfirmTimer)
                {
                    option.Changed = false;
                    this.revertOptions[option.Key] = option.Value;
                }
            }

            if(!applyOnly)
                this.Hide();
        }

        /// <summary>
        /// Every hide, including OK after confirmation, runs RevertChanges, so unconfirmed
        /// confirm-timer options go back to their stored values.
        /// </summary>
        protected override void Hidden(ref bool cancel)
        {
            base.Hidden(ref cancel);
            this.RevertChanges();
        }

        /// <summary>
        /// For each stored entry it sets the value (which also updates the row control), applies
        /// it, and clears Changed so the restored value does not count as pending.
        /// </summary>
        internal void RevertChanges()
        {
            UnloadRevertWindow();

            foreach(KeyValuePair<string, object> kvp in this.revertOptions)
            {
                this.SetOption(kvp.Key, kvp.Value);
                // Indexes gameOptions directly; RemoveOption drops an option from revertOptions
                // too, so every key here is still an option.
                this.gameOptions[kvp.Key].Apply();
                this.gameOptions[kvp.Key].Changed = false;
            }
        }

        /// <summary>
        /// Clearing the field matters: ConfirmingChanges and ApplyAll both test revertWindow for
        /// null.
        /// </summary>
        private void UnloadRevertWindow()
        {
            if(revertWindow != null) 
            {
                revertWindow.Unload();
                this.RemoveChild(revertWindow);
                revertWindow = null;
            }
        }

        /// <summary>
        /// Apply runs first in the condition, so every option is applied; the window is made at
        /// most once, for the first ConfirmTimer option whose Apply returns true.
        /// </summary>
        private void ApplyAll(bool applyOnly)
        {
            foreach(GameOption option in gameOptions.Values)
            {
                if(option.Apply() && option.ConfirmTimer && revertWindow == null)
                {
                    revertWindow = new RevertTimerWindow(this, applyOnly);
                    this.AddChild(revertWindow);
                }
            }
        }

        private void applyButton_OnClick(Widget source)
        {
            this.ApplyAll(true);
        }

        /// <summary>
        /// When a confirm window opened, the panel stays visible; the window was created with
        /// applyOnly false, so ConfirmChanges later hides it.
        /// </summary>
        private void okButton_OnClick(Widget source)
        {
            this.ApplyAll(false);
            if(revertWindow == null) this.Hide();
        }

        /// <summary>
        /// Lets code run the OK or Apply path without a click; the handlers ignore the null source.
        /// </summary>
        public void Apply(bool hide)
        {
            if(hide)
            {
                this.okButton_OnClick(null);
                return;
            }

            this.applyButton_OnClick(null);
        }

        /// <summary>
        /// Width is the client width minus the scroll button and the right padding; height reaches
        /// down to OK minus the bottom padding. Subclasses may return a different widget, but it is
        /// added as a child either way.
        /// </summary>
        protected virtual Widget CreateOptionsContainer(string category = null)
        {
            Widget res = new FrameWidget(category, Color.Black, 0, 0, clientArea.Width - this.buttonUp.Width - this.padding.Right, okButton.Y - padding.Bottom, 0.66f);
            this.AddChild(res);
            res.SetPadding(5);
            return res;
        }

        private void buttonUp_OnClick(Widget source)
        {
            // Positive units scroll toward the top, because Scroll subtracts them from the view's
            // Y.
            double? units = 1;
            this.Scroll(ref units);
        }

        private void buttonDown_OnClick(Widget source)
        {
            double? units = -1;
            this.Scroll(ref units);
        }

        /// <summary>
        /// Builds a row named keybindPrefix + function holding a label and two bind slots, each
        /// followed by a delete control. A duplicate function throws from Dictionary.Add before any
        /// widget is made.
        /// </summary>
        public void AddKeybind(Keybind kb)
        {
            keybinds.Add(kb.Function.ToString(), kb);

            Widget visibleContainer = this.optionsContainer;
            if(!string.IsNullOrEmpty(kb.Category))
            {
                this.AddCategory(kb.Category);
                this.optionsContainer = this.containers[kb.Category];
            }

            string name = kb.Function.ToString();
            Widget bindContainer = new Widget(this.keybindPrefix + name, 0, 0, 10, 10);
            Label optionLabel = new Label("label", kb.Text, this.Font, 0, 0, this.fontBold, this.fontItalic);

            // Row is the container's client width and two pixels taller than the label.
            bindContainer.SetSize(this.optionsContainer.ClientWidth, optionLabel.Height + 2);
            bindContainer.SetPadding(new Padding(5,1,10,1));
            bindContainer.AddChild(optionLabel);

            // Each slot takes a third of the row width less the row height. A 300-wide, 20-high
            // row with an 18-high label gives 80-wide slots: slot "0" at 100, delete at 180, slot
            // "1" at 198, delete at 278.
            int kbctrlWidth = bindContainer.Width / 3 - bindContainer.Height;
            // The control names "0" and "1" are the bind indexes that ChangeKeybind and
            // OptionsFromXml parse and look up.
            KeybindControl kbCtrl = new KeybindControl("0", this.Font, kbctrlWidth + bindContainer.Height, 0, kbctrlWidth, optionLabel.Height, this.fontBold, this.fontItalic);
            
            ButtonOrKey? bind;
            if((bind = kb.GetBind(0)) != null)
                kbCtrl.Bind(this.GetStringFromBind(bind.Value));

            KeybindDeleteControl delCtrl = new KeybindDeleteControl(kbCtrl, this.Font, kbCtrl.Right, 0, kbCtrl.Height, kbCtrl.Height, this.fontBold, this.fontItalic);
            delCtrl.OnClick += kbDelCtrl_OnClick;
            kbCtrl.OnRequestKeybind += kbCtrl_OnRequestKeybind;

            bindContainer.AddChild(kbCtrl);
            bindContainer.AddChild(delCtrl);

            // Read-only keybinds disable the slot and hide its delete control, so it cannot be
            // changed from the UI.
            if(kb.ReadOnly)
            {
                kbCtrl.Disable();
                delCtrl.SetVisible(false);
                kbCtrl.ToolTip.Text = "Cannot be rebound";
            }

            kbCtrl = new KeybindControl("1", this.Font, delCtrl.Right, 0, kbctrlWidth, optionLabel.Height, this.fontBold, this.fontItalic);
            if((bind = kb.GetBind(1)) != null)
                kbCtrl.Bind(this.GetStringFromBind(bind.Value));
            delCtrl = new KeybindDeleteControl(kbCtrl, this.Font, kbCtrl.Right, 0, kbCtrl.Height, kbCtrl.Height, this.fontBold, this.fontItalic);
            delCtrl.OnClick += kbDelCtrl_OnClick;
            kbCtrl.OnRequestKeybind += kbCtrl_OnRequestKeybind;
            bindContainer.AddChild(kbCtrl);
            bindContainer.AddChild(delCtrl);

            if(kb.ReadOnly)
            {
                kbCtrl.Disable();
                delCtrl.SetVisible(false);
                kbCtrl.ToolTip.Text = "Cannot be rebound";
            }

            this.optionsContainer.AddChild(bindContainer);
            
            this.widgets[bindContainer.Name] = bindContainer;
            // Restore the visible container that the category switch replaced.
            this.optionsContainer = visibleContainer;
        }

        /// <summary>
        /// Gets the function from the parent row's name and the slot index from the control's name,
        /// then updates both the keybind and the displayed text.
        /// </summary>
        protected virtual void ChangeKeybind(KeybindControl control, ButtonOrKey input)
        {
            string function = control.Parent.Name.Substring(this.keybindPrefix.Length);
            int index = Convert.ToInt32(control.Name, CultureInfo.InvariantCulture);
            this.keybinds[function].SetBind(index, input);
            control.Bind(this.GetStringFromBind(input));
        }

        /// <summary>
        /// Updates a slot by keybind and index; indexing widgets throws if the keybind has no row,
        /// and the display is only refreshed when the child is a KeybindControl.
        /// </summary>
        protected virtual void ChangeKeybind(Keybind kb, int index, ButtonOrKey input)
        {
            kb.SetBind(index, input);
            KeybindControl control;
            if((control = this.widgets[this.keybindPrefix + kb.Function.ToString()].NamedChildren[index.ToString(CultureInfo.InvariantCulture)] as KeybindControl) != null)
            {
                control.Bind(this.GetStringFromBind(input));
            }
        }

        /// <summary>
        /// Remembers which slot is waiting and hands this menu to the callback, which then supplies
        /// input with BindKey or drops it with CancelBind.
        /// </summary>
        private void kbCtrl_OnRequestKeybind(KeybindControl control)
        {
            this.activeKeybindControl = control;
            if(keybindRequestCallback != null) keybindRequestCallback(this);
        }

        /// <summary>
        /// Delete writes an Empty bind, which GetStringFromBind shows as blank.
        /// </summary>
        private void kbDelCtrl_OnClick(Widget source)
        {
            KeybindDeleteControl control;
            if((control = source as KeybindDeleteControl) != null)
            {
                this.ChangeKeybind(control.KeybindControl, ButtonOrKey.Empty);
            }
        }

        /// <summary>
        /// Does nothing unless a slot is waiting for input.
        /// </summary>
        public void BindKey(ButtonOrKey input)
        {
            if(this.activeKeybindControl == null)
                return;

            // Remove other key binds to prevent duplicates.
            if(!this.allowDuplicateBinds)
            {
                int i;
                foreach (Keybind kb in this.keybinds.Values)
                {
                    // Every keybind is checked, including the one being edited; the loop repeats
                    // because the same input can fill both slots of one keybind, and each pass
                    // empties the first slot still holding it.
                    if(kb.Binds.Contains(input))
                    {
                        while((i = kb.Binds.IndexOf(input)) >= 0)
                        {
                            this.ChangeKeybind(kb, i, ButtonOrKey.Empty);
                        }
                    }
                }
            }

            // Assigned after duplicates are removed, so the new bind is not itself cleared.
            this.ChangeKeybind(this.activeKeybindControl, input);

            this.activeKeybindControl.Unfocus();
            this.activeKeybindControl = null;
        }

        public void CancelBind()
        {
            if(this.activeKeybindControl == null)
                return;
            this.activeKeybindControl.CancelBind();
            this.activeKeybindControl = null;
        }

        /// <summary>
        /// Throws KeyNotFoundException if no keybind was added for the function.
        /// </summary>
        public ReadOnlyCollection<ButtonOrKey> GetBindings(Enum function)
        {
            return this.keybinds[function.ToString()].Binds;
        }

        protected string GetStringFromBind(ButtonOrKey bind)
        {
            // Empty binds show as blank text.
            if(bind.IsEmpty)
                return "";

            return bind.ToString(true, false);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name. After the value is set, the row
        /// control, if one exists and implements IValueWidget, is given option.Value as read back
        /// from the option.
        /// </summary>
        public void SetOption(string name, object value)
        {
            GameOption option = this.gameOptions[name];
            option.Value = value;

            string optionName = this.optionPrefix + name;
            if(this.widgets.ContainsKey(optionName) && this.widgets[optionName].NamedChildren.ContainsKey(this.optionCtrlName))
            {
                IValueWidget control;
                if((control = this.widgets[optionName].NamedChildren[this.optionCtrlName] as IValueWidget) != null)
                {
                    control.SetValue(option.Value);
                }
            }
        }

        /// <summary>
        /// Does nothing for an empty or known name. The first category takes the current container
        /// with no tab; a tab for every category is built only when a second one arrives, and the
        /// tabs are resized each time after that.
        /// </summary>
        private void AddCategory(string category)
        {
            if(this.containers.ContainsKey(category) || string.IsNullOrEmpty(category))
                return;

            if(this.containers.Count == 0)
            {
                this.containers[category] = this.optionsContainer;
                return;
            }

            this.containers[category] = this.CreateOptionsContainer(category);
            this.containers[category].Hide(false);

            // Tabs share the container width less one padding per gap: 400 wide, padding 5 and two
            // tabs give (400 - 15) / 2 = 192.
            int tabwidth = (this.optionsContainer.Width - (this.containers.Count + 1) * this.padding.Left) / this.containers.Count;
            int tabheight = Font.GetLineSize(false, false) * 2;

            TabControl prevTab = null;

            // Tabs are laid out left to right in the dictionary's key order, starting at the
            // padding corner and spaced by half of padding.X.
            foreach (string tabname in this.containers.Keys)
            {
                TabControl newTab;
                if(!this.tabs.ContainsKey(tabname))
                {
                    newTab = new TabControl(new Rectangle(0, 0, tabwidth,tabheight), tabname, this.Font, this.FontSize, 0.66f, Color.Black);
                    this.tabs[tabname] = newTab;
                    this.AddChild(newTab);
                    newTab.OnClick += tab_OnClick;
                }
                else
                {
                    newTab = this.tabs[tabname];
                    newTab.SetSize(tabwidth, tabheight);
                }

                if(prevTab == null)
                {
                    newTab.SetPosition(padding.Left, padding.Top);
                }
                else
                {
                    newTab.SetPosition(prevTab.Right + padding.X / 2, padding.Top);
                }

                prevTab = newTab;
            }

            Widget container;
            string tabName;
            foreach(var item in this.containers)
            {
                container = item.Value;
                tabName = item.Key;
                // Height is computed before the move, so the bottom stays fixed: Y 0, height 300
                // and tabs ending at 41 give Y 41 and height 259, and later calls leave it
                // unchanged.
                container.SetHeight(container.Bottom - prevTab.Bottom);
                container.SetY(prevTab.Bottom);
                // A tab is selected exactly when its container is visible, which after adding is
                // only the first.
                this.tabs[tabName].Selected = container.Visible;
            }
        }

        /// <summary>
        /// Tabs are created with their category name as text, so the text selects the container to
        /// show.
        /// </summary>
        private void tab_OnClick(Widget source)
        {
            TabControl tab;
            if((tab = source as TabControl) != null)
            {
                string name = tab.Text;
                if(this.containers.ContainsKey(name))
                {
                    this.optionsContainer.Hide(false);
                    this.optionsContainer = this.containers[name];
                    this.optionsContainer.Show(false);
                    foreach (TabControl t in this.tabs.Values)
                        t.Selected = t.Text == name;
                }
            }
        }

        /// <summary>
        /// Adds the option, then builds a row named optionPrefix + key with a label and one control
        /// chosen by option.Type: a check mark for bool, a slider for int, float or double, and a
        /// list for string. Any other type gets only the label.
        /// </summary>
        public void AddOption(GameOption option)
        {
            this.gameOptions.Add(option.Key, option);
            // Until a load or confirm, a confirm-timer option reverts to the value it is added
            // with.
            if(option.ApplyOnly && option.ConfirmTimer)
                this.revertOptions[option.Key] = option.Value;

            Widget visibleContainer = this.optionsContainer;
            if(!string.IsNullOrEmpty(option.Category))
            {
                this.AddCategory(option.Category);
                this.optionsContainer = this.containers[option.Category];
            }

            Widget optionContainer = new Widget(this.optionPrefix + option.Key, 0, 0, 10, 10);
            Label optionLabel = new Label("label", option.Text, this.Font, 0, 0, this.fontBold, this.fontItalic);

            optionContainer.SetSize(this.optionsContainer.ClientWidth, vSize + 2);
            optionContainer.SetPadding(new Padding(5,1,10,1));
            optionContainer.AddChild(optionLabel);
            // Centres the label vertically: a 22-high row and an 18-high label give Y 2.
            optionLabel.SetY((optionContainer.Height - optionLabel.Height) / 2);

            if(!string.IsNullOrEmpty(option.Description))
            {
                optionLabel.ToolTip.Text = option.Description;
                optionLabel.ToolTipEnabled = true;
            }

            if(option.Type == typeof(bool))
            {
                GameOption<bool> o;
                if((o = option as GameOption<bool>) != null)
                {
                    // The check mark is right-aligned by its on-image width.
                    CheckMark opCheck = new CheckMark(this.optionCtrlName, optionContainer.ClientWidth - this.checkOn.Width, 0, this.checkOff, this.checkOn, (bool)o.Value);
                    opCheck.OnCheck += check_OnCheck;
                    optionContainer.AddChild(opCheck);

                    if(!string.IsNullOrEmpty(option.Description))
                    {
                        opCheck.ToolTip.Text = option.Description;
                        opCheck.ToolTipEnabled = true;
                    }
                }
            }
            else if(option.Type == typeof(int) || option.Type == typeof(float) || option.Type == typeof(double))
            {
                // The slider works in double, so value and range are converted here and
                // slider_OnValueChanged converts back.
                double optionD, minD, maxD;
                if(option.Type == typeof(int))
                {
                    optionD = (int)option.Value;
                    minD = (int)option.Min;
                    maxD = (int)option.Max;
                }
                else if(option.Type == typeof(float))
                {
                    optionD = (float)option.Value;
                    minD = (float)option.Min;
                    maxD = (float)option.Max;
                }
                else
                {
                    optionD = (double)option.Value;
                    minD = (double)option.Min;
                    maxD = (double)option.Max;
                }

                Slider optionSlider = new Slider(this.optionCtrlName, this.Font, this.sliderBase, this.sliderBar, optionContainer.ClientWidth - sliderBase.Width, 0, this.sliderBase.Width,
                    minD, maxD, optionD, true, 0, this.fontBold, this.fontItalic);
                optionSlider.Ease = option.Ease;
                optionSlider.OnValueChanged += slider_OnValueChanged;
                optionSlider.LabelPrecision = option.Precision;
                optionContainer.AddChild(optionSlider);

                if(!string.IsNullOrEmpty(option.Description))
                {
                    optionSlider.ToolTip.Text = option.Description;
                    optionSlider.ToolTipEnabled = true;
                }
            }
            else if(option.Type == typeof(string))
            {
                // CreateListWidget is generic, so it is called through reflection; the MethodInfo
                // is only looked up once.
                if(this.listWidgetMethod == null)
                    this.listWidgetMethod = typeof(OptionsMenu).GetMethod("CreateListWidget", BindingFlags.NonPublic | BindingFlags.Instance);

                MethodInfo concreteListWidgetMethod = listWidgetMethod.MakeGenericMethod(option.Type);

                concreteListWidgetMethod.Invoke(this, new object[] { option, optionContainer, this.optionCtrlName });
            }

            // Resolution options can change their list later; the handler rebuilds the list widget
            // when that happens.
            ResolutionOption resOption = option as ResolutionOption;
            if (resOption != null)
            {
                resOption.OnResolutionOptionsChanged += resOption_OnResolutionOptionsChanged;
            }

            this.optionsContainer.AddChild(optionContainer);
            
            this.widgets[optionContainer.Name] = optionContainer;
            this.optionsContainer = visibleContainer;
        }

        /// <summary>
        /// Replaces the list entries with the option's current options cast to string, then selects
        /// the current value. SetOptions runs first so the value is chosen from the new entries.
        /// </summary>
        private void resOption_OnResolutionOptionsChanged(ResolutionOption option)
        {
            string optionName = this.optionPrefix + option.Key;
            if (this.widgets.ContainsKey(optionName) && this.widgets[optionName].NamedChildren.ContainsKey(this.optionCtrlName))
            {
                ListWidget<string> widget;
                // The widget should never be null, since we only add this handler to it when we create the widget.
                if ((widget = this.widgets[optionName].NamedChildren[this.optionCtrlName] as ListWidget<string>) != null)
                {
                    var opts = from o in option.Options
                               select (string)o;

                    string val = (string)option.Value;

                    widget.SetOptions(opts);
                    widget.SetValue(val);
                }
            }
        }

        /// <summary>
        /// Casts every option entry to T and puts the list in the right half of the row: a 300-wide
        /// client area gives a 150-wide list at X 150, as tall as the row's client area.
        /// </summary>
        private void CreateListWidget<T>(GameOption option, Widget container, string optionCtrlName)
        {
            List<T> options = new List<T>();

            foreach (object i in option.Options)
            {
                options.Add((T)i);
            }

            int maxWidth = Calc.Round(container.ClientWidth * 0.5f);

            ListWidget<T> opList = new ListWidget<T>(optionCtrlName, this.Font, container.ClientWidth - maxWidth, 0, maxWidth, container.ClientHeight, options);
            opList.SetValue(option.Value);
            opList.OnValueChanged += this.list_OnValueChanged<T>;
            container.AddChild(opList);

            if (!string.IsNullOrEmpty(option.Description))
            {
                opList.ToolTip.Text = option.Description;
                opList.ToolTipEnabled = true;
            }
        }
        
        /// <summary>
        /// Writes the selected entry straight to the option found from the row name.
        /// </summary>
        protected virtual void list_OnValueChanged<T>(Widget source, T newValue)
        {
            string option = source.Parent.Name.Substring(optionPrefix.Length);
            GameOption o = this.gameOptions[option];
            o.Value = newValue;
        }

        /// <summary>
        /// Converts the slider's double back to the option's type; int options store Calc.Round of
        /// the value.
        /// </summary>
        protected virtual void slider_OnValueChanged(Widget source, double newValue)
        {
            string option = source.Parent.Name.Substring(optionPrefix.Length);
            GameOption o = this.gameOptions[option];
            if(o.Type == typeof(int) || o.Type == typeof(float) || o.Type == typeof(double))
            {
                if(o.Type == typeof(int))
                    o.Value = Calc.Round(newValue);
                else if(o.Type == typeof(float))
                    o.Value = (float)newValue;
                else
                    o.Value = newValue;
            }
        }

        /// <summary>
        /// Only GameOption&lt;bool&gt; options are updated.
        /// </summary>
        protected virtual void check_OnCheck(Widget source, bool newValue)
        {
            string option = source.Parent.Name.Substring(optionPrefix.Length);
            GameOption<bool> o;
            if((o = this.gameOptions[option] as GameOption<bool>) != null)
            {
                o.Value = newValue;
            }
        }

        public void RemoveOption(GameOption option)
        {
            RemoveOption(option.Key);
        }

        /// <summary>
        /// Keybind rows are not touched here; only the option and its row are removed.
        /// </summary>
        public void RemoveOption(string key)
        {
            // The option's row goes too, since its control would look the removed option up.
            this.gameOptions.Remove(key);
            this.revertOptions.Remove(key);
            Widget row;
            if(this.widgets.TryGetValue(this.optionPrefix + key, out row))
            {
                row.Parent.RemoveChild(row);
                this.widgets.Remove(row.Name);
            }
        }

        /// <summary>
        /// With no categories only the default container is laid out; otherwise each category
        /// container is, and the first of these is also the default container.
        /// </summary>
        public void Reorder()
        {
            if(this.containers.Count == 0)
            {
                Reorder(this.defaultContainer, null);
            }
            foreach (KeyValuePair<string, Widget> kvp in this.containers)
                Reorder(kvp.Value, kvp.Key);
        }

        /// <summary>
        /// Stacks the matching option rows from Y 0 in gameOptions order, adds one line of space if
        /// there were any, and then stacks the keybind rows. Each matching row must be a named
        /// child of this container, or the lookup fails.
        /// </summary>
        private void Reorder(Widget container, string name)
        {
            int height = 0;
            Widget optionRow;
            foreach (GameOption option in this.gameOptions.Values)
            {
                if(option.Category == name || (container == this.defaultContainer && option.Category == null))
                {
                    optionRow = container.NamedChildren[this.optionPrefix + option.Key];
                    optionRow.SetPosition(optionRow.X, height);
                    height += optionRow.Height;
                }
            }

            // Two 22-high option rows and an 18-pixel line put the first keybind row at 62.
            if(height > 0) height += this.Font.GetLineSize(this.Font.DefaultSize, false, false);

            Widget bindRow;
            foreach (Keybind kb in this.keybinds.Values)
            {
                if(kb.Category == name || (container == this.defaultContainer && kb.Category == null))
                {
                    bindRow = container.NamedChildren[this.keybindPrefix + kb.Function.ToString()];
                    bindRow.SetPosition(bindRow.X, height);
                    height += bindRow.Height;
                }
            }

            this.optionsHeight = height;
        }

        /// <summary>
        /// Each unit moves the view 3.4 lines, e.g. 61.2 pixels with an 18-pixel line, before
        /// rounding. The result is held between 0 and the last child's bottom minus the client
        /// height, or 0 when the content fits. units must have a value, since .Value is read.
        /// </summary>
        public override void Scroll(ref double? units)
        {
            
            Point p = this.optionsContainer.View;
            p.Y -= Calc.Round(units.Value * this.Font.GetLineSize(this.Font.DefaultSize, false, false) * 3.4f);
            int maxBottom = this.optionsContainer.Children[this.optionsContainer.Children.Count - 1].Bottom;

            if(p.Y < 0) p.Y = 0;
            if(p.Y > Math.Max(maxBottom - this.optionsContainer.ClientHeight, 0)) p.Y = Math.Max(maxBottom - this.optionsContainer.ClientHeight, 0);
            
            this.optionsContainer.SetView(p);
        }

        /// <summary>
        /// Builds Configuration with Options and Keybinds children. Only bool, int, float, double
        /// and string options are written, and each is written only when its generic type matches.
        /// </summary>
        public XElement OptionsToXml()
        {
            XElement configurationNode = new XElement("Configuration");

            XElement optionNodes = new XElement("Options");
            XElement keybindNodes = new XElement("Keybinds");

            configurationNode.Add(optionNodes);
            configurationNode.Add(keybindNodes);

            GameOption<bool> om;
            GameOption<int> oi;
            GameOption<float> of;
            GameOption<double> od;
            foreach (GameOption o in this.gameOptions.Values)
            {
                if(o.Type == typeof(bool))
                {
                    if((om = o as GameOption<bool>) != null)
                        optionNodes.Add(IntegralToXml.ToXml((bool)om.Value, om.Key));
                }
                else if(o.Type == typeof(int))
                {
                    if((oi = o as GameOption<int>) != null)
                        optionNodes.Add(IntegralToXml.ToXml((int)oi.Value, oi.Key));
                }
                else if(o.Type == typeof(float))
                {
                    if((of = o as GameOption<float>) != null)
                        optionNodes.Add(IntegralToXml.ToXml((float)of.Value, of.Key));
                }
                else if(o.Type == typeof(double))
                {
                    if((od = o as GameOption<double>) != null)
                        optionNodes.Add(IntegralToXml.ToXml((double)od.Value, od.Key));
                }
                else if(o.Type == typeof(string))
                {
                    optionNodes.Add(IntegralToXml.ToXml((string)o.Value, o.Key, null));
                }
            }

            foreach (Keybind kb in this.keybinds.Values)
            {
                keybindNodes.Add(IEnumerableToXml.ToXml(kb.Binds, kb.Function.ToString()));
            }

            return configurationNode;
        }

        /// <summary>
        /// Looks for Configuration as a child of the given element and logs a warning if there
        /// isn't one. Option values are only written to their row controls here; the GameOption
        /// itself is not assigned directly.
        /// </summary>
        public void OptionsFromXml(XElement xmlDoc)
        {
            if(xmlDoc == null)
                return;
            string rootNodeName = "Configuration";
            XElement rootNode = xmlDoc.Element(rootNodeName);
            if(rootNode == null)
            {
                Dev.WriteLine(LogType.Warning, "Root node '{0}' not found in xml options file, configuration not read.", rootNodeName);
                return;
            }

            // With no Options element loading stops, so the Keybinds section is not read either.
            if(rootNode.Element("Options") == null)
                return;
            foreach (XElement node in rootNode.Element("Options").Elements())
            {
                string name = node.AttributeToString("name");

                // Nodes with no name or an unknown key are skipped.
                if(string.IsNullOrEmpty(name) || !this.gameOptions.ContainsKey(name)) continue;

                Type enumType = null;
                // Enum options pass their type so Parse can rebuild the enum value.
                if(this.gameOptions[name].Type.IsEnum)
                    enumType = this.gameOptions[name].Type;

                KeyValuePair<string, object>? op = null;
                try
                {
                    op = node.Parse(enumType);

                    var kvp = op.Value;

                    string optionName = this.optionPrefix + name;
                    if(this.widgets.ContainsKey(optionName) && this.widgets[optionName].NamedChildren.ContainsKey(this.optionCtrlName))
                    {
                        IValueWidget control;
                        if((control = this.widgets[optionName].NamedChildren[this.optionCtrlName] as IValueWidget) != null)
                        {
                            control.SetValue(kvp.Value);
                        }
                    }

                }
                catch(Exception e)
                {
                    // op is only set when Parse succeeded, so the log says which part failed: a
                    // value of the wrong type, or the parse itself.
                    if(op != null)
                        Dev.WriteLine(LogType.Error, "Exception of type '{0}' occurred while loading game option '{1}' of type '{2}' with value '{3}' where a value of type '{4}' was expected. Option ignored.",
                            e.GetType().ToString(), name, op.Value.Value.GetType().ToString(), op.Value.Value.ToString(), this.gameOptions[name].Type.ToString());
                    else
                        Dev.WriteLine(LogType.Error, "Exception of type '{0}' occurred while loading game option '{1}' with value '{2}' where a value of type '{3}' was expected. Option ignored.",
                            e.GetType().ToString(), name, node.Value.ToStringInvariant(), this.gameOptions[name].Type.ToString());
                    continue;
                }

            }

            if(rootNode.Element("Keybinds") == null) return;
            foreach (XElement node in rootNode.Element("Keybinds").Elements())
            {
                string name = node.AttributeToString("name");
                try
                {
                    object functionObj;
                    // Enum.Parse throws ArgumentException for names the enum doesn't have; the
                    // catch below logs it and skips the node.
                    if((functionObj = Enum.Parse(inputType, name)) is Enum)
                    {
                        Enum function = (Enum)functionObj;
                        if(keybinds.ContainsKey(function.ToString()))
                        {
                            Keybind kb = keybinds[name];
                            List<ButtonOrKey> newBinds = new List<ButtonOrKey>();
                            // The loaded list replaces all of the keybind's binds.
                            XElementToICollection.FromXml<ButtonOrKey>(newBinds, node);
                            kb.SetBinds(newBinds);

                            string kbName = this.keybindPrefix + name;
                            if(this.widgets.ContainsKey(kbName))
                            {
                                int i = 0;
                                string si;
                                foreach (var bind in newBinds)
                                {
                                    si = i.ToString(CultureInfo.InvariantCulture);
                                    if(this.widgets[kbName].NamedChildren.ContainsKey(si))
                                    {
                                        KeybindControl control;
                                        if((control = this.widgets[kbName].NamedChildren[si] as KeybindControl) != null)
                                        {
                                            control.Bind(GetStringFromBind(bind));
                                        }
                                    }
                                    i++;
                                }
                                // Slots past the end of the loaded list, up to the two that exist,
                                // are shown as blank.
                                while(i < 2)
                                {
                                    KeybindControl control;
                                    if((control = this.widgets[kbName].NamedChildren[i.ToString(CultureInfo.InvariantCulture)] as KeybindControl) != null)
                                    {
                                        control.Bind("");
                                    }
                                    i++;
                                }
                                
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Dev.WriteLine(LogType.Error, "Exception of type '{0}' occurred while loading keybind '{1}' of presumed type '{2}'. Keybind ignored.", ex.GetType().ToString(), name, this.inputType.ToString());
                }
            }
        }

        public void SaveToFile(string file)
        {
            XElement xOptions = OptionsToXml();
            XmlFile.SaveToFile(file, xOptions, null, true, true);
        }

        /// <summary>
        /// After loading, the revert points are reset to the loaded values and Changed is cleared,
        /// so a later hide keeps what was loaded.
        /// </summary>
        public void LoadFromFile(string file)
        {
            XElement xDoc = XmlFile.LoadFromFile(file, true);
            OptionsFromXml(xDoc);
            
            this.revertOptions.Clear();
            foreach(GameOption option in gameOptions.Values)
            {
                if(option.ApplyOnly && option.ConfirmTimer)
                {
                    option.Changed = false;
                    this.revertOptions[option.Key] = option.Value;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a new snapshot list each call, so it does not change as options are added or
        /// removed.
        /// </summary>
        public ReadOnlyCollection<GameOption> Options { get { return new ReadOnlyCollection<GameOption>(this.gameOptions.Values.ToList()); } }

        public bool AllowDuplicateBinds {
            get { return this.allowDuplicateBinds; }
            set { this.allowDuplicateBinds = value; }
        }

        /// <summary>
        /// True from the moment ApplyAll opens a confirm window until it is unloaded by confirm or
        /// revert.
        /// </summary>
        public bool ConfirmingChanges { get { return this.revertWindow != null; } }

        #endregion
    }
}
