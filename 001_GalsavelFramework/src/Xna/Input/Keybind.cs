using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// One bindable game function with its binds, one per slot (an unset slot holds Empty).
	/// </summary>
	public class Keybind
	{
		private List<ButtonOrKey> binds;
		private ReadOnlyCollection<ButtonOrKey> readOnlyBinds;

		public Keybind(Enum function, string text, string category = null, bool readOnly = false, params ButtonOrKey[] binds)
		{
			Function = function;
			Text = text;
			Category = category;
			ReadOnly = readOnly;
			this.binds = new List<ButtonOrKey>(binds);
			this.readOnlyBinds = new ReadOnlyCollection<ButtonOrKey>(this.binds);
		}

		public Enum Function { get; private set; }
		public string Text { get; private set; }
		public string Category { get; private set; }
		public bool ReadOnly { get; private set; }

		public ReadOnlyCollection<ButtonOrKey> Binds
		{
			get { return readOnlyBinds; }
		}

		/// <summary>
		/// The bind in the slot, or null when the slot was never set.
		/// </summary>
		public ButtonOrKey? GetBind(int index)
		{
			if (index < 0 || index >= binds.Count)
				return null;
			return binds[index];
		}

		/// <summary>
		/// Sets a slot; slots before it that were never set become Empty.
		/// </summary>
		public void SetBind(int index, ButtonOrKey input)
		{
			while (binds.Count <= index)
				binds.Add(ButtonOrKey.Empty);
			binds[index] = input;
		}

		public void SetBinds(List<ButtonOrKey> binds)
		{
			this.binds.Clear();
			this.binds.AddRange(binds);
		}
	}
}
