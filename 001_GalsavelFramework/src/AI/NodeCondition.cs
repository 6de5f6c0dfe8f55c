/*
 * NodeCondition turns a delegate's true or false into Success, or into Failed or Running depending
 * on a flag. ConditionWait uses it as a timer: its own Test becomes the delegate, and the node
 * reports Running until a randomly drawn deadline passes.
 */
using System;


namespace Galsavel.Framework.AI
{
	public class NodeCondition : BaseNode
	{
		public NodeConditionDelegate ConditionTest { get; protected set; }
		private bool runningOnFail;

		public NodeCondition(NodeConditionDelegate conditionTest, bool runningOnFail)
		{
			this.ConditionTest = conditionTest;
			this.runningOnFail = runningOnFail;
		}

		public NodeCondition(NodeConditionDelegate conditionTest)
			: this(conditionTest, false) { }

		public override NodeState Run()
		{
			// Run ConditionTest
			if (ConditionTest.Invoke())
				return NodeState.Success;
			else
			{
				// With runningOnFail set, a false test keeps the node Running rather than Failed;
				// ConditionWait relies on this to wait.
				if (runningOnFail)
					return NodeState.Running;
				else
					return NodeState.Failed;
			}
		}
	}


	public class ConditionWait : NodeCondition
	{
		private TimeSpan minTime, maxTime, lastTime;
		private System.Random rnd;
		private TimeSpan targetTime;

		public ConditionWait(TimeSpan time, System.Random random)
			: this(time, time, random) { }

		public ConditionWait(TimeSpan minTime, TimeSpan maxTime, System.Random random)
			: base(null, true)
		{
			// The base gets null here because the constructor initializer cannot refer to the
			// instance method Test.
			ConditionTest = new NodeConditionDelegate(Test);

			this.minTime = minTime;
			this.maxTime = maxTime;
			this.rnd = random;
		}

		private bool Test()
		{
			if (State == NodeState.Visiting)
			{
				lastTime = CurrentTime;
				// For example, a minimum of 1s, a maximum of 3s and NextDouble 0.5 give a target
				// 2s after CurrentTime.
				targetTime = lastTime + minTime + new TimeSpan((long)(rnd.NextDouble() * (maxTime - minTime).Ticks));
				return false;
			}
			else if (CurrentTime < targetTime)
				return false;

			return true;
		}
	}
}
