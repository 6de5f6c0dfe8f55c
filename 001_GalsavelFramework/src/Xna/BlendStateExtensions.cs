using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
	public static class BlendStateExtensions
	{
		private static Dictionary<BlendState, int> identifiers = new Dictionary<BlendState, int>();

		/// <summary>
		/// A number that stays the same for one blend state, so draws with it can share a batch;
		/// null is 0.
		/// </summary>
		public static int GetIdentifier(this BlendState blend)
		{
			if (blend == null)
				return 0;

			lock (identifiers)
			{
				int id;
				if (!identifiers.TryGetValue(blend, out id))
				{
					id = identifiers.Count + 1;
					identifiers.Add(blend, id);
				}
				return id;
			}
		}
	}
}
