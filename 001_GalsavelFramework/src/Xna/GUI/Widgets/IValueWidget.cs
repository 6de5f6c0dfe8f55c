namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// A control whose value can be set from outside, as OptionsMenu does with each option's
	/// control.
	/// </summary>
	public interface IValueWidget
	{
		void SetValue(object value);
	}
}
