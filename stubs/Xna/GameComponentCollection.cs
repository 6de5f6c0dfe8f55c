// Stands in for XNA 4.0's Microsoft.Xna.Framework.GameComponentCollection.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        internal Action<IGameComponent> Added;

        protected override void InsertItem(int index, IGameComponent item)
        {
            if (IndexOf(item) != -1)
                throw new ArgumentException("Cannot add the same game component to a game component collection more than once.");
            base.InsertItem(index, item);
            if (item != null && Added != null)
                Added(item);
        }
    }
}
