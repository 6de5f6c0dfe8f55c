// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.DisplayModeCollection.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public class DisplayModeCollection : IEnumerable<DisplayMode>
    {
        private readonly List<DisplayMode> modes;

        internal DisplayModeCollection(IEnumerable<DisplayMode> modes)
        {
            this.modes = modes.ToList();
        }

        public IEnumerable<DisplayMode> this[SurfaceFormat format]
        {
            get { return modes.Where(m => m.Format == format).ToList(); }
        }

        public IEnumerator<DisplayMode> GetEnumerator()
        {
            return modes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
