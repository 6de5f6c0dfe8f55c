using System;
using System.Linq;
using System.Threading;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Audio;
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.GUI.Widgets;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Example
{
	/// <summary>
	/// The game: a 320x240 window whose first mode is the title screen.
	/// </summary>
	class ExampleGame : GameManager
	{
		public ExampleGame() : base(320, 240) { }

		protected override void ActivateDefaultMode()
		{
			SwitchMode(new TitleMode(this));
		}
	}

	/// <summary>
	/// A title screen: a label, the logo and a button in the GUI; Space plays a beep.
	/// </summary>
	class TitleMode : GameMode
	{
		private readonly SoundManager sounds = new SoundManager();
		private Sound beep;
		private SFXInstance playing;
		private Label label;

		public TitleMode(GameManager manager) : base(manager) { }

		public override void LoadContent(TimeSpan totalGameTime)
		{
			// Content/fonts/example.png + example.nfo, Content/logo.png, Content/beep.wav
			Font font = Font.Load(Content, "example", "fonts/example");
			SourceTexture logo = Content.LoadTexture("logo");
			beep = Content.LoadSound(sounds, "beep");
			Console.WriteLine("loaded: font '{0}' {1} pt, logo {2}x{3}, sound '{4}' {5} ms",
				font.Name, font.DefaultSize, logo.Width, logo.Height, beep.Name, beep.Duration.TotalMilliseconds);

			manager.InitializeGUI(font);
			label = new Label("Press Space", font, 10, 10, false, false);
			var play = new ButtonWidget("Play", font, 10, 60);
			play.OnClick += sender =>
			{
				Console.WriteLine("clicked: button \"{0}\"", play.Text);
				label.Text = "Clicked Play";
			};
			GUI.Add(label);
			GUI.Add(new ImageWidget(logo, 200, 10));
			GUI.Add(play);
		}

		public override void BindKeys()
		{
			base.BindKeys();
			inputHandler.Bind(Keys.Space, 0, KeyboardEvent.TAP_DOWN, Beep, false, false, "beep");
		}

		private void Beep(TimeSpan totalGameTime, InputCombination input, object info, Enum eventType)
		{
			playing = beep.Play();
			Console.WriteLine("key: {0} {1} -> \"{2}\": played sound '{3}', state {4}",
				Keys.Space, eventType, info, beep.Name, playing.Instance.State);
		}

		public override void Update(TimeSpan totalGameTime)
		{
			// A mode pumps its own input and GUI; the GUI takes the mouse first.
			GUI.Update(totalGameTime);
			inputHandler.Keyboard.HandleEvents(totalGameTime, 0, IsActive);
			inputHandler.Mouse.HandleEvents(totalGameTime, 0, IsActive, GUI.HasMouseFocus);

			if (playing != null && playing.Instance.State == SoundState.Stopped)
			{
				Console.WriteLine("sound '{0}': {1}", beep.Name, playing.Instance.State);
				playing = null;
			}
		}

		public override void Draw(TimeSpan totalGameTime)
		{
			GraphicsDevice.Clear(Color.Black);
			base.Draw(totalGameTime);
			GUI.Render();
		}
	}

	static class Program
	{
		static void Main()
		{
			// The stand-in's input devices report what the example sets.
			Keyboard.SetState(new KeyboardState());
			Mouse.SetState(new MouseState());

			using (var game = new ExampleGame())
			{
				Frames(game, 1); // starts the game; its first update switches to the title mode
				PrintDrawn(game);

				// Hover the button (its hover fade lasts a moment), then press and release on it.
				SetMouse(20, 70, ButtonState.Released);
				Frames(game, 20);
				SetMouse(20, 70, ButtonState.Pressed);
				Frames(game, 1);
				SetMouse(20, 70, ButtonState.Released);
				Frames(game, 1);

				// Tap Space.
				Keyboard.SetState(new KeyboardState(Keys.Space));
				Frames(game, 1);
				Keyboard.SetState(new KeyboardState());
				Frames(game, 1);
				PrintDrawn(game);

				// Let the beep play out (the stand-in plays sounds by the wall clock).
				Thread.Sleep(300);
				Frames(game, 1);

				game.Exit();
				Console.WriteLine("exited");
			}
		}

		static void Frames(Game game, int count)
		{
			for (int i = 0; i < count; i++)
				game.Tick();
		}

		static void SetMouse(int x, int y, ButtonState left)
		{
			Mouse.SetState(new MouseState(x, y, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
		}

		/// <summary>
		/// What the last frame drew, read back from the stand-in's recorded sprite batches (each
		/// widget draws in its own batch). The example font has one 8 pixel cell per character
		/// from ' ', so a glyph's source x gives its character; a space draws nothing.
		/// </summary>
		static void PrintDrawn(ExampleGame game)
		{
			Texture2D fontTexture = game.Content.Load<Texture2D>("fonts/example");
			Texture2D logo = game.Content.Load<Texture2D>("logo");
			var batches = game.GraphicsDevice.PresentedSpriteBatches;
			var draws = batches.SelectMany(b => b.Draws).ToList();
			var texts = batches.Select(b => new string(b.Draws.Where(d => d.Texture == fontTexture)
				.Select(d => (char)(' ' + d.SourceRectangle.Value.X / 8)).ToArray())).Where(t => t.Length > 0);
			Console.WriteLine("drawn: {0} sprites in {1} batches: logo {2}x, {3} glyphs: \"{4}\"", draws.Count, batches.Count,
				draws.Count(d => d.Texture == logo), draws.Count(d => d.Texture == fontTexture), string.Join("\", \"", texts));
		}
	}
}
