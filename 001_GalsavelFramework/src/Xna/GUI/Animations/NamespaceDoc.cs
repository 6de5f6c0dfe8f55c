namespace Galsavel.Framework.Xna.GUI.Animations
{
	/// <summary>
	/// GUIManager imports this namespace, but nothing in the framework lives in it; this marker is
	/// all it holds.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
