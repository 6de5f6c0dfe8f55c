// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.EffectParameterCollection.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection()
        {
        }

        internal EffectParameterCollection(EffectParameterCollection cloneSource)
        {
            foreach (var pair in cloneSource.parameters)
                parameters.Add(pair.Key, new EffectParameter(pair.Value));
        }

        /// <summary>
        /// The stand-in compiles no effect code, so it cannot know the declared parameters: a
        /// parameter comes into being the first time its name is asked for.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter(name);
                    parameters.Add(name, parameter);
                }
                return parameter;
            }
        }
    }
}
