/*
 * Throttling decorator: within delay of the last accepted call it answers Failed or Success,
 * chosen by failOnDelay; otherwise it stamps lastRun with CurrentTime and returns Running.
 */
using System;
using Galsavel.Framework.AI;

namespace Galsavel.Framework.AI
{
	public class DecoratorDelay : NodeDecorator
	{
		public DecoratorDelay(TimeSpan delay, bool failOnDelay) : base()
		{
			this.failOnDelay = failOnDelay;
			this.delay = delay;
			lastRun = TimeSpan.Zero;
		}

		public override NodeState Decoration()
		{
			if(CurrentTime < lastRun + delay)
			{
				if(failOnDelay)
					return NodeState.Failed;
				return NodeState.Success;
			}
			lastRun = CurrentTime;
			return NodeState.Running;
		}

		bool failOnDelay;
		TimeSpan delay;
		TimeSpan lastRun;
	}
}
