namespace Galsavel.Framework.AI
{
	/// <summary>
	/// Leaf node with no effect of its own; it always succeeds so a parent sequence can continue.
	/// </summary>
	public class NodeAction : BaseNode
	{
		public override NodeState Run()
		{
			// Return Success so our parent can keep going
			return NodeState.Success;
		}
	}
}
