// Stands in for XNA 4.0's Microsoft.Xna.Framework.Content.ContentManager: its root folder and services, without an .xnb reader.
using System;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private readonly IServiceProvider serviceProvider;
        private string rootDirectory = string.Empty;

        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, string.Empty)
        {
        }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            if (rootDirectory == null)
                throw new ArgumentNullException("rootDirectory");
            this.serviceProvider = serviceProvider;
            this.rootDirectory = rootDirectory;
        }

        public IServiceProvider ServiceProvider { get { return serviceProvider; } }

        public string RootDirectory
        {
            get { return rootDirectory; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                rootDirectory = value;
            }
        }

        /// <summary>
        /// The stand-in has no .xnb reader: a subclass that reads plain files overrides Load.
        /// </summary>
        public virtual T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName))
                throw new ArgumentNullException("assetName");
            throw new ContentLoadException("Error loading \"" + assetName + "\". The XNA stand-in has no .xnb reader for " + typeof(T) + ".");
        }
    }
}
