// Stands in for XNA 4.0's Microsoft.Xna.Framework.Content.ContentManager: XNA's lookup and cache, without an .xnb reader.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager : IDisposable
    {
        private readonly IServiceProvider serviceProvider;
        private string rootDirectory = string.Empty;
        private Dictionary<string, object> loadedAssets = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private List<IDisposable> disposableAssets = new List<IDisposable>();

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
                if (loadedAssets.Count > 0)
                    throw new InvalidOperationException("You cannot change the RootDirectory after content has been loaded.");
                rootDirectory = value;
            }
        }

        /// <summary>
        /// Returns the asset loaded before under this name, else reads it with ReadAsset and keeps
        /// it until Unload.
        /// </summary>
        public virtual T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName))
                throw new ArgumentNullException("assetName");

            object asset;
            if (loadedAssets.TryGetValue(assetName, out asset))
            {
                if (!(asset is T))
                    throw new ContentLoadException("Error loading \"" + assetName + "\". Asset was loaded before as " + asset.GetType() + ", not as " + typeof(T) + ".");
                return (T)asset;
            }

            T result = ReadAsset<T>(assetName, d => disposableAssets.Add(d));
            loadedAssets[assetName] = result;
            return result;
        }

        /// <summary>
        /// Opens RootDirectory/assetName.xnb.
        /// </summary>
        protected virtual Stream OpenStream(string assetName)
        {
            string path = Path.Combine(rootDirectory, assetName + ".xnb");
            try
            {
                return File.OpenRead(path);
            }
            catch (FileNotFoundException e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.", e);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.", e);
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". Opening the file failed.", e);
            }
        }

        /// <summary>
        /// The stand-in has no .xnb reader: once the file is found the load fails. A subclass
        /// that reads plain files overrides Load (or this method).
        /// </summary>
        protected T ReadAsset<T>(string assetName, Action<IDisposable> recordDisposableObject)
        {
            if (string.IsNullOrEmpty(assetName))
                throw new ArgumentNullException("assetName");

            using (OpenStream(assetName))
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". The XNA stand-in has no .xnb reader for " + typeof(T) + ".");
            }
        }

        /// <summary>
        /// Disposes the disposable objects recorded while reading, and forgets every asset.
        /// </summary>
        public virtual void Unload()
        {
            foreach (var disposable in disposableAssets)
                disposable.Dispose();
            disposableAssets.Clear();
            loadedAssets.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Unload();
        }
    }
}
