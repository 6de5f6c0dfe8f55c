namespace Galsavel.Framework.AI
{
	/// <summary>
	/// Result of a node's traversal. Visiting marks a node that has not run since its last reset.
	/// </summary>
	public enum NodeState
	{
		Visiting,
		Running,
		Success,
		Failed
	}
}
