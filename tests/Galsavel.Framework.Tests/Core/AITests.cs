/*
 * Drives the behaviour-tree types through AIContainer ticks and through direct Traverse calls. It
 * covers a delay decorator over a timed wait, swapping the container's base node, condition nodes
 * that fail or wait, reset with and without force, and a chance condition that has an owner. Owner
 * hands out a System.Random with a fixed seed, so random results repeat from run to run.
 */
using System;
using System.Collections.Generic;
using Galsavel.Framework.AI;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class AITests
    {
        /// <summary>
        /// Minimal IAIOwner holding a fixed-seed Random; the same owner goes to AIContainer, and a
        /// new one goes to ConditionChance through SetOwner.
        /// </summary>
        class Owner : IAIOwner
        {
            public System.Random Random { get; } = new System.Random(1);
        }

        // F9: a game ticks its AI container; a wait keeps the tree Running until its time.
        [Fact]
        public void ContainerTicksWaitThenPicksFromList()
        {
            var owner = new Owner();
            var pick = new ActionRandomFromList<string>(new List<string> { "a", "b" });
            var delay = new DecoratorDelay(TimeSpan.FromSeconds(5), true);
            var wait = new ConditionWait(TimeSpan.FromSeconds(2), owner.Random);
            delay.Children.Add(wait);
            var ai = new AIContainer(owner, delay);

            // Building the container sets Owner on nodes below the base node, not only on the base
            // node itself.
            Assert.Same(owner, wait.Owner);
            // Inside the delay window the decorator fails without running its child.
            Assert.Equal(NodeState.Failed, ai.Tick(TimeSpan.FromSeconds(4)));
            // At 5 s the delay window has passed, so the 2 s wait starts and reports Running. It
            // is still running at 6 s, and by 7 s (5 + 2) it succeeds.
            Assert.Equal(NodeState.Running, ai.Tick(TimeSpan.FromSeconds(5)));
            Assert.Equal(NodeState.Running, ai.Tick(TimeSpan.FromSeconds(6)));
            Assert.False(ai.Done);
            Assert.Equal(NodeState.Success, ai.Tick(TimeSpan.FromSeconds(7)));
            // The tick after that success returns Failed, not Running.
            Assert.Equal(NodeState.Failed, ai.Tick(TimeSpan.FromSeconds(8)));

            // Replacing BaseNode clears Owner on the old tree, and the next tick runs the new
            // base.
            ai.BaseNode = pick;
            Assert.Null(wait.Owner);
            Assert.Equal(NodeState.Success, ai.Tick(TimeSpan.FromSeconds(9)));
            // Ticked through the container, pick succeeds but leaves Selected null. A direct
            // Traverse, even with the earlier time of 4 s, chooses one of the two items.
            Assert.Null(pick.Selected);
            Assert.Equal(NodeState.Success, pick.Traverse(TimeSpan.FromSeconds(4)));
            Assert.Contains(pick.Selected, new[] { "a", "b" });
        }

        [Fact]
        public void ResetLeavesRunningNodesUnlessForcedAndConditionsFailOrWait()
        {
            // The lambda reads flag on each traverse. With flag false, the plain node fails, while
            // the node built with true waits in Running.
            var flag = false;
            var failing = new NodeCondition(() => flag);
            Assert.Equal(NodeState.Failed, failing.Traverse(TimeSpan.Zero));
            var waiting = new NodeCondition(() => flag, true);
            Assert.Equal(NodeState.Running, waiting.Traverse(TimeSpan.Zero));
            // Reset without force keeps a Running node's state; Reset(true) returns it to
            // Visiting.
            waiting.Reset();
            Assert.Equal(NodeState.Running, waiting.State);
            waiting.Reset(true);
            Assert.Equal(NodeState.Visiting, waiting.State);

            // With probability 1.0 and an owner set, the node succeeds.
            var chance = new ConditionChance(1.0);
            chance.SetOwner(new Owner());
            Assert.Equal(NodeState.Success, chance.Traverse(TimeSpan.Zero));
        }
    }
}
