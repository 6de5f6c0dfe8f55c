using System;
using System.Collections.Generic;

namespace Galsavel.Framework.AI
{
	/// <summary>
	/// Base of every behaviour tree node. A node starts out Visiting; Traverse runs it and keeps
	/// its result until it is reset.
	/// </summary>
	public class BaseNode
	{
		private List<BaseNode> children = new List<BaseNode>();

		public BaseNode()
		{
			State = NodeState.Visiting;
		}

		public virtual NodeState Run()
		{
			return NodeState.Success;
		}

		public NodeState Traverse(TimeSpan time)
		{
			CurrentTime = time;
			State = Run();

			return State;
		}

		/// <summary>
		/// Makes the node and its children ready to be visited again. Without force, a node that is
		/// still Running is left in place.
		/// </summary>
		public virtual void Reset(bool forced = false)
		{
			foreach (var child in children)
				child.Reset(forced);

			if (forced || State != NodeState.Running)
				State = NodeState.Visiting;
		}

		public void SetOwner(IAIOwner owner)
		{
			Owner = owner;

			foreach (var child in children)
				child.SetOwner(owner);
		}

		public NodeState State { get; protected set; }

		public IAIOwner Owner { get; private set; }

		protected TimeSpan CurrentTime { get; private set; }

		public List<BaseNode> Children
		{
			get { return children; }
		}
	}
}
