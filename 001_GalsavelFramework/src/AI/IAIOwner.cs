namespace Galsavel.Framework.AI
{
	/// <summary>
	/// Object that owns an AIContainer; its nodes draw their random numbers from it.
	/// </summary>
	public interface IAIOwner
	{
		System.Random Random { get; }
	}
}
