/*
 * Behavior-tree action that picks a random list element on each Run and keeps it in Selected until
 * the next Run or a Reset clears it.
 */
using System;
using System.Collections.Generic;

namespace Galsavel.Framework.AI
{
	public class ActionRandomFromList<T> : NodeAction
	{
		List<T> list;
		public T Selected { get; private set; }

		public ActionRandomFromList(List<T> list) : base()
		{
			this.list = list;
		}

		public override NodeState Run()
		{
			// An empty list logs a warning, resets Selected to default and still reports Success,
			// skipping base.Run.
			if(list.Count == 0)
			{
				Selected = default(T);
				string msg = String.Format("Could not pick random item from list: list was empty in '{0}'.", ToString());
				if(Owner != null)
					msg += String.Format(" Owner was '{0}'.", Owner.ToString());
				Dev.WriteLine(IO.LogType.Warning, msg);
				return NodeState.Success;
			}
			Selected = list[Owner.Random.Next(list.Count)];
			return base.Run();
		}

		public T GetSelected()
		{
			return Selected;
		}

		public override void Reset(bool forced)
		{
			Selected = default(T);
			base.Reset(forced);
		}
	}
}
