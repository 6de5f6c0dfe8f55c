using System;
using System.Globalization;
using System.Xml.Linq;
using Galsavel.Framework.Xml;
using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Either a keyboard key or a mouse button. Equal by value; Empty (no key, no button) is the
	/// default value.
	/// </summary>
	public struct ButtonOrKey : IEquatable<ButtonOrKey>, IXSerializable<ButtonOrKey>
	{
		private Keys key;
		private MouseButton button;

		public ButtonOrKey(Keys key)
		{
			this.key = key;
			this.button = MouseButton.None;
		}

		public ButtonOrKey(MouseButton button)
		{
			this.key = Keys.None;
			this.button = button;
		}

		public static ButtonOrKey Empty
		{
			get { return new ButtonOrKey(); }
		}

		public Keys Key
		{
			get { return key; }
		}

		public MouseButton Button
		{
			get { return button; }
		}

		public bool IsEmpty
		{
			get { return key == Keys.None && button == MouseButton.None; }
		}

		/// <summary>
		/// Display text: short gives "LMB" instead of "Left Mouse Button", device puts "Mouse "
		/// or "Key " in front.
		/// </summary>
		public string ToString(bool shortName, bool device)
		{
			if (IsEmpty)
				return "";

			string text;
			if (button != MouseButton.None)
			{
				switch (button)
				{
					case MouseButton.LMB: text = shortName ? "LMB" : "Left Mouse Button"; break;
					case MouseButton.RMB: text = shortName ? "RMB" : "Right Mouse Button"; break;
					default: text = shortName ? "MMB" : "Middle Mouse Button"; break;
				}
				return device ? "Mouse " + text : text;
			}

			text = key.ToString();
			return device ? "Key " + text : text;
		}

		public override string ToString()
		{
			return ToString(true, false);
		}

		public bool Equals(ButtonOrKey other)
		{
			return key == other.key && button == other.button;
		}

		public override bool Equals(object obj)
		{
			return obj is ButtonOrKey && Equals((ButtonOrKey)obj);
		}

		public override int GetHashCode()
		{
			return ((int)key << 4) ^ (int)button;
		}

		public static bool operator ==(ButtonOrKey a, ButtonOrKey b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(ButtonOrKey a, ButtonOrKey b)
		{
			return !a.Equals(b);
		}

		public XElement ToXml(string name = null)
		{
			var xml = new XElement("ButtonOrKey",
				new XAttribute("key", key.ToString()),
				new XAttribute("button", ((int)button).ToString(CultureInfo.InvariantCulture)));

			if (!String.IsNullOrEmpty(name))
				xml.Add(new XAttribute("name", name));

			return xml;
		}

		/// <summary>
		/// Mutates this copy and returns it; attributes that are missing keep the old values.
		/// </summary>
		public ButtonOrKey FromXml(XElement xml)
		{
			if (xml.Attribute("key") != null)
				key = (Keys)Enum.Parse(typeof(Keys), xml.Attribute("key").Value);

			if (xml.Attribute("button") != null)
				button = (MouseButton)Int32.Parse(xml.Attribute("button").Value, CultureInfo.InvariantCulture);

			return this;
		}

		public object FillFromXml(XElement xml)
		{
			return this.FromXml(xml);
		}
	}
}
