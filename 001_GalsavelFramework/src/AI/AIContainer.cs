using System;


namespace Galsavel.Framework.AI
{
	/// <summary>
	/// AI group that uses behavior trees.  The owner object is available
	/// to all nodes under it.
	/// </summary>
	public class AIContainer
	{
		private BaseNode baseNode;
		private IAIOwner owner;

		public AIContainer(IAIOwner owner, BaseNode baseNode = null)
		{
			this.owner = owner;
			this.BaseNode = baseNode;
		}

		/// <summary>
		/// Traverses the node tree once, then resets it.
		/// </summary>
		public NodeState Tick(TimeSpan time)
		{
			NodeState state = NodeState.Success;

			if (baseNode != null)
			{
				// Each tick traverses the tree once and then resets it; Reset without force leaves
				// nodes that are still Running in place.
				state = baseNode.Traverse(time);
				baseNode.Reset();
			}

			return state;
		}


		/// <summary>
		/// Clear the AI, resetting any BaseNode to be visited again.
		/// </summary>
		/// <param name="forced">Override the state even if it's not done.</param>
		public void Reset( bool forced = false)
		{
			if (baseNode != null)
				baseNode.Reset(forced);
		}


		private void SetBaseNode(BaseNode node)
		{
			// The old root is detached from the owner before the new root takes it, so only the
			// current tree sees the owner.
			if (baseNode != null)
				baseNode.SetOwner(null);

            baseNode = node;

			if (baseNode != null)
				baseNode.SetOwner(owner);
		}


		/// <summary>
		/// The base node to use for all AI code.  Will recurse through any sub-nodes,
		/// running a single frame with the node objects.
		/// </summary>
		public BaseNode BaseNode
		{
			get
			{
				return baseNode;
			}
			set
			{
				SetBaseNode(value);
			}
		}

		public bool Done
		{
			get
			{
				// An empty container counts as done and successful.
				return 
					baseNode == null || 
					baseNode.State != NodeState.Running;
			}
		}

		public NodeState State
		{
			get
			{
				if (baseNode == null)
					return NodeState.Success;

				return baseNode.State;
			}
		}

		public IAIOwner Owner
		{
			get
			{
				return owner;
			}
		}
	}
}
