/*
 * Defines configurable game settings. Each setting has a key, display text, an optional list of
 * choices, rounding precision and a change event, and is specialised here into linked fullscreen
 * and resolution settings. Setting Value either fires OnChange at once or, when ApplyOnly is set,
 * marks the option changed so that Apply fires it later. FullscreenOption tells a linked
 * ResolutionOption to rebuild its choice list whenever its value is set. The ResolutionOption then
 * picks a resolution that fits the new list and raises its own list-changed event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galsavel.Framework.Easing;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public abstract class GameOption
	{
		public event OptionChangedHandler OnChange;

		public string Key { get; protected set; }
		public string Text { get; set; }
		public bool ApplyOnly { get; set; }
		public bool ConfirmTimer { get; set; }
		/// <summary>
		/// Only stores nothing here; it sets the changed flag, then notifies immediately unless
		/// ApplyOnly defers notification to Apply.
		/// </summary>
		public virtual object Value { get => null; set
			{
				changed = true;
				if(!ApplyOnly && OnChange != null)
					OnChange(this);
			}
		}
		public string Category { get; set; }
		/// <summary>
		/// Fires OnChange only for deferred options with a pending change, and clears the flag in
		/// every case. It returns true only when a handler run was due.
		/// </summary>
		public bool Apply()
		{
			bool applied = false;
			if(ApplyOnly && changed)
			{
				if(OnChange != null)
					OnChange(this);
				applied = true;
			}
			changed = false;
			return applied;
		}

		public virtual System.Type Type => null;
		public virtual object Min => null;
		public virtual object Max => null;
		public virtual IEnumerable<object> Options => null;

		private int precision;
		public int Precision { get => precision; set => precision = value; }

		private string description;
		public string Description { get => description; set => description = value; }

		private bool changed;
		internal bool Changed { get => changed; set => changed = value; }

		private IEasing ease;
		public IEasing Ease { get => ease; set => ease = value; }
	}

	public class GameOption<T> : GameOption
	{
		protected T val;
		protected T min;
		protected T max;

		protected List<T> options;

		/// <summary>
		/// These overloads all chain into the full constructor. When no text is given, an empty
		/// string is passed and replaced by the key.
		/// </summary>
		public GameOption(string key, List<T> options = null, string description = null, int? precision = null, string category = null)
			: this(key, "", null, options, description, precision, category) { }

		public GameOption(string key, OptionChangedHandler onChange, List<T> options = null, string description = null, int? precision = null, string category = null)
			: this(key, "", default(T), onChange, options, description, precision, category) { }

		public GameOption(string key, T defaultValue, OptionChangedHandler onChange, List<T> options = null, string description = null, int? precision = null, string category = null)
			: this(key, "", defaultValue, onChange, default(T), default(T), options, description, precision, category) { }

		public GameOption(string key, T defaultValue, OptionChangedHandler onChange, T minValue, T maxValue, List<T> options = null, string description = null, int? precision = null, string category = null)
			: this(key, "", defaultValue, onChange, minValue, maxValue, options, description, precision, category) { }

		public GameOption(string key, string text, OptionChangedHandler onChange, List<T> options = null, string description = null, int? precision = null, string category = null)
			: this(key, text, default(T), onChange, options, description, precision, category) { }

		public GameOption(string key, string text, T defaultValue, OptionChangedHandler onChange, List<T> options = null, string description = null, int? precision = null, string category = null)
			: this(key, text, defaultValue, onChange, default(T), default(T), options, description, precision, category) { }

		public GameOption(string key, string text, T defaultValue, OptionChangedHandler onChange, T minValue, T maxValue, List<T> options = null, string description = null, int? precision = null, string category = null)
		{
			Key = key;
			if(String.IsNullOrEmpty(text))
				Text = key;
			else
				Text = text;
			Category = category;

			this.options = options;
			// Precision is fixed before Value is assigned below, so the initial value is already
			// rounded with it. Float and double default to 2 digits; all other types default to 0.
			if(precision == null)
			{
				if(typeof(T) == typeof(Double) || typeof(T) == typeof(float))
					Precision = 2;
				else
					Precision = 0;
			}
			else
				Precision = precision.Value;

			// A null or default value falls back to the first choice when choices exist. For
			// example, default(int) 0 with options {5,10} starts at 5.
			if(defaultValue == null || defaultValue.Equals(default(T)))
			{
				if(this.options != null && this.options.Count > 0)
					Value = this.options[0];
				else
					Value = defaultValue;
			}
			else
				Value = defaultValue;

			min = minValue;
			max = maxValue;
			// Handlers are attached only after the initial Value assignment, so they are not
			// called during construction.
			if(onChange != null)
				OnChange += onChange;
			Description = description;
		}

		public override object Value
		{
			get => val;
			set {
				// The incoming object must be a T or the cast throws.
				val = (T)value;

				// Rounds to Precision digits. For example, 0.456f with precision 2 is stored as
				// 0.46f.
				if(typeof(T) == typeof(float))
					val = (T)(object)(float)Math.Round((float)(object)val, Precision);
				else if(typeof(T) == typeof(Double))
					val = (T)(object)Math.Round((Double)(object)val, Precision);
				else if(typeof(T) == typeof(string) && options != null)
				{
					var found = false;
					var valString = value == null
						? ""
						: ((string)(object)val).ToLowerInvariant().Trim();
					foreach(var o in options)
					{
						if(((string)(object)o).ToLowerInvariant().Trim() == valString)
						{
							found = true;
							break;
						}
					}
					if(!found)
						throw new FormatException("Value was not of a format contained in GameOption's options.");
				}

				// Passes on the unrounded object; the base setter ignores it and only handles the
				// change flag and notification.
				base.Value = value;
			}
		}
		public override System.Type Type => typeof(T);
		public override object Min => min;
		public override object Max => max;
		public override IEnumerable<object> Options => options.Select(o => (object)o);

	}

	public class FullscreenOption : GameOption<bool>
	{
		private ResolutionOption resolutionOption;

		/// <summary>
		/// Link a ResolutionOption through the ResolutionOption property to have its choice list
		/// follow this option.
		/// </summary>
		public FullscreenOption(string key, string text, bool defaultValue, OptionChangedHandler onChange, string description = null, string category = null)
			: base(key, text, defaultValue, onChange, null, description, null, category) { }

		public override object Value {
			get => base.Value;
			set
			{
				// The resolution list is rebuilt after the base notification has run. During base
				// construction no ResolutionOption is linked yet, so nothing is rebuilt then.
				base.Value = value;
				if(resolutionOption != null)
					resolutionOption.DisplayModes(val);
			}
		}

		public ResolutionOption ResolutionOption { get => resolutionOption; set => resolutionOption = value; }
	}

	public class ResolutionOption : GameOption<string>
	{
		private FullscreenOption fullscreenOption;
		private Microsoft.Xna.Framework.Point desktopResolution;
		private Microsoft.Xna.Framework.Point defaultResolution;
		private HashSet<string> fullscreenDisplayModes;
		private HashSet<string> windowedDisplayModes;
		/// <summary>
		/// Shared candidate sizes for windowed mode. Only those no larger than the desktop in both
		/// dimensions are offered.
		/// </summary>
		private static HashSet<Microsoft.Xna.Framework.Point> standardDisplayModes = new HashSet<Microsoft.Xna.Framework.Point>() {
			new Microsoft.Xna.Framework.Point(640, 480),
			new Microsoft.Xna.Framework.Point(800, 600),
			new Microsoft.Xna.Framework.Point(1024, 600),
			new Microsoft.Xna.Framework.Point(1024, 768),
			new Microsoft.Xna.Framework.Point(1152, 864),
			new Microsoft.Xna.Framework.Point(1280, 720),
			new Microsoft.Xna.Framework.Point(1280, 768),
			new Microsoft.Xna.Framework.Point(1280, 800),
			new Microsoft.Xna.Framework.Point(1280, 960),
			new Microsoft.Xna.Framework.Point(1280, 1024),
			new Microsoft.Xna.Framework.Point(1360, 768),
			new Microsoft.Xna.Framework.Point(1366, 768),
			new Microsoft.Xna.Framework.Point(1400, 1050),
			new Microsoft.Xna.Framework.Point(1440, 900),
			new Microsoft.Xna.Framework.Point(1600, 900),
			new Microsoft.Xna.Framework.Point(1600, 1200),
			new Microsoft.Xna.Framework.Point(1680, 1050),
			new Microsoft.Xna.Framework.Point(1920, 1080),
			new Microsoft.Xna.Framework.Point(1920, 1200),
			new Microsoft.Xna.Framework.Point(2048, 1152),
			new Microsoft.Xna.Framework.Point(2560, 1440),
			new Microsoft.Xna.Framework.Point(2560, 1600),
		};

		/// <summary>
		/// Fullscreen choices are the adapter's supported modes; windowed choices are the standard
		/// modes that fit the desktop, plus the default resolution. The list for the given
		/// fullscreen state is built at once; onChange is attached afterwards, so it is not called
		/// during construction.
		/// </summary>
		public ResolutionOption(string key, string text, Microsoft.Xna.Framework.Point defaultResolution, bool fullscreen, OptionChangedHandler onChange, string description = null, string category = null)
			: base(key, text, defaultResolution.X + "x" + defaultResolution.Y, null, null, description, null, category)
		{
			// The base constructor has already stored the default string. No choice list existed
			// then, so it was not validated.
			this.defaultResolution = defaultResolution;
			Microsoft.Xna.Framework.Graphics.GraphicsAdapter adapter = Microsoft.Xna.Framework.Graphics.GraphicsAdapter.DefaultAdapter;
			this.desktopResolution = new Microsoft.Xna.Framework.Point(adapter.CurrentDisplayMode.Width, adapter.CurrentDisplayMode.Height);

			this.fullscreenDisplayModes = new HashSet<string>();
			// Only modes reported for the Color surface format become fullscreen choices; the
			// HashSet drops duplicate sizes.
			foreach(Microsoft.Xna.Framework.Graphics.DisplayMode mode in adapter.SupportedDisplayModes[Microsoft.Xna.Framework.Graphics.SurfaceFormat.Color])
				this.fullscreenDisplayModes.Add(ModeToString(new Microsoft.Xna.Framework.Point(mode.Width, mode.Height)));

			this.windowedDisplayModes = new HashSet<string>();
			foreach(var mode in standardDisplayModes)
				if(mode.X <= this.desktopResolution.X && mode.Y <= this.desktopResolution.Y)
					this.windowedDisplayModes.Add(ModeToString(mode));
			this.windowedDisplayModes.Add(ModeToString(defaultResolution));

			this.DisplayModes(fullscreen);

			if(onChange != null)
				OnChange += onChange;
		}

		private ResolutionOptionsChangeHandler resolutionOptionsChanged;
		public event ResolutionOptionsChangeHandler OnResolutionOptionsChanged
		{
			add { resolutionOptionsChanged += value; }
			remove { resolutionOptionsChanged -= value; }
		}

		/// <summary>
		/// Rebuilds the choice list for the given fullscreen state, keeps the current value valid
		/// in fullscreen, and then raises OnResolutionOptionsChanged.
		/// </summary>
		public void DisplayModes(bool fullscreen)
		{
			Microsoft.Xna.Framework.Point current;
			if(StringExtensions.IsNullOrEmpty(val))
				current = defaultResolution;
			else
				current = ParseMode(val);

			string nev;
			Microsoft.Xna.Framework.Point nevp;
			if(fullscreen)
			{
				// Starts from the smallest fullscreen mode, ordered by width then height. That
				// mode is kept if nothing else fits.
				nev = fullscreenDisplayModes.OrderBy(m => ParseMode(m).X).ThenBy(m => ParseMode(m).Y).FirstOrDefault();
				nevp = ParseMode(nev);
				// When the current value is not a fullscreen mode, the largest fitting mode is
				// chosen. It must not exceed the current size in either dimension and must beat
				// the best so far in one dimension without losing in the other. For example,
				// current 1366x768 with modes 800x600, 1280x720 and 1280x1024 picks 1280x720.
				if(!fullscreenDisplayModes.Contains(val))
				{
					foreach(var m in fullscreenDisplayModes)
					{
						var mp = ParseMode(m);
						if(mp.X <= current.X && mp.Y <= current.Y)
						{
							if((mp.X > nevp.X && mp.Y >= nevp.Y) || (mp.Y > nevp.Y && mp.X >= nevp.X))
							{
								nev = m;
								nevp = mp;
							}
						}
					}
				}
				else
					nev = val;
				// Assigned after options is swapped, so the string check runs against the
				// fullscreen list that nev comes from.
				options = fullscreenDisplayModes.OrderBy(m => ParseMode(m).X).ThenBy(m => ParseMode(m).Y).ToList();
				// This assignment goes through the full setter, so it fires OnChange unless
				// ApplyOnly.
				Value = nev;
			}
			else
				options = windowedDisplayModes.OrderBy(m => ParseMode(m).X).ThenBy(m => ParseMode(m).Y).ToList();

			// When no value is set, it falls back to the default resolution string.
			if(StringExtensions.IsNullOrEmpty(val))
				Value = ModeToString(defaultResolution);

			if(resolutionOptionsChanged != null)
				resolutionOptionsChanged(this);
		}

		protected string ModeToString(Microsoft.Xna.Framework.Point size)
		{
			return size.X + "x" + size.Y;
		}

		/// <summary>
		/// Expects "WIDTHxHEIGHT"; "1920x1080" gives (1920, 1080). Text without an 'x' or with
		/// non-numeric parts throws.
		/// </summary>
		protected Microsoft.Xna.Framework.Point ParseMode(string mode)
		{
			var sep = mode.Split('x');
			return new Microsoft.Xna.Framework.Point(Convert.ToInt32(sep[0]), Convert.ToInt32(sep[1]));
		}

		/// <summary>
		/// The new size joins the windowed set but shows in the choice list only after the next
		/// DisplayModes(false) call. Repeated sizes are ignored.
		/// </summary>
		public void AddWindowedDisplayMode(int width, int height)
		{
			windowedDisplayModes.Add(width + "x" + height);
		}

		public FullscreenOption FullscreenOption { get => fullscreenOption; set => fullscreenOption = value; }
		/// <summary>
		/// Width and Height parse the current value on each read.
		/// </summary>
		public int Width { get { return ParseMode(val).X; } }
		public int Height { get { return ParseMode(val).Y; } }
	}

	/// <summary>
	/// The handler receives the option that changed, so one handler can serve several options via
	/// Key.
	/// </summary>
	public delegate void OptionChangedHandler(GameOption option);
	public delegate void ResolutionOptionsChangeHandler(ResolutionOption resolutionOption);
}
