// Stands in for XNA 4.0's Microsoft.Xna.Framework.IGameComponent.

namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
        void Initialize();
    }
}
