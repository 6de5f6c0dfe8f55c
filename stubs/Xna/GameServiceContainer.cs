// Stands in for XNA 4.0's Microsoft.Xna.Framework.GameServiceContainer.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (provider == null)
                throw new ArgumentNullException("provider");
            if (!type.IsInstanceOfType(provider))
                throw new ArgumentException("The provider does not implement the service type.", "provider");
            services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            object provider;
            services.TryGetValue(type, out provider);
            return provider;
        }
    }
}
