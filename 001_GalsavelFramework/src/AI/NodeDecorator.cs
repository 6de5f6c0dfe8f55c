/*
 * Gates one child behind a check: a decorator asks its Decoration hook and traverses only its
 * first child while the state is Running, and ConditionChance passes when the owner's random draw
 * falls below a fixed chance.
 */
using System;
using Galsavel.Framework.IO;

namespace Galsavel.Framework.AI
{
    public class NodeDecorator : BaseNode
    {
        public override NodeState Run()
        {
            if (Children.Count > 1)
            {
                string s = String.Format("NodeDecorator '{0}' with multiple Children detected.", ToString());

                if (Owner != null)
                    s += String.Format(" Owner was '{0}'.", Owner.ToString());

                Dev.WriteLine(LogType.Warning, s);
            }

            // A node that is already Running skips Decoration, so a child in progress resumes
            // without the check being made again.
            if (State != NodeState.Running)
                State = Decoration();

            if (State == NodeState.Running)
                State = Children[0].Traverse(CurrentTime);

            return State;
        }

        public virtual NodeState Decoration()
        {
            return NodeState.Running;
        }
    }

    public class ConditionChance : NodeCondition
    {
        double chance;

        public ConditionChance(double chance)
            : base(null)
        {
            ConditionTest = Test;
            this.chance = chance;
        }

        bool Test()
        {
            return Owner.Random.NextDouble() < chance;
        }
    }
}
