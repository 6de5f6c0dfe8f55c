/*
 * Downloads a version string from a URI in the background and compares it with a local version,
 * which is either read from a file or passed in. CompareVersions starts the download, and
 * GotVersion handles its completion: it stores the remote version, raises OnCompare with the local
 * and remote versions, then disposes the client. A non-null webClient marks a request in flight,
 * so only one comparison runs at a time. When the download fails or its text can't be parsed, the
 * remote version is VersionInfo.Zero.
 */
using System;
using System.Net;

namespace Galsavel.Framework.Networking
{
    public class VersionChecker
    {
        WebClient webClient;

        VersionInfo currentVersion;
        VersionInfo retrievedVersion;

        string versionUri;

        Exception error;
        string result;

        event VersionCompareHandler onCompare;

        public event VersionCompareHandler OnCompare { add { onCompare += value; } remove { onCompare -= value; } }

        protected VersionChecker(string versionUri)
        {
            this.versionUri = versionUri;
        }

        public VersionChecker(string currentVersionPath, string versionUri)
            : this(versionUri)
        {
            string version;
            
            // The entire file contents, including any line breaks, become the local version
            // string.
            using (System.IO.StreamReader sr = new System.IO.StreamReader(currentVersionPath))
                version = sr.ReadToEnd();
            
            currentVersion = new VersionInfo(version);
        }

        public VersionChecker(VersionInfo currentVersion, string versionUri)
            : this(versionUri)
        {
            this.currentVersion = currentVersion;
        }

        public void CompareVersions()
        {
            if (webClient != null)
                throw new InvalidOperationException("Cannot compare versions, already comparing.");

            // Exceptions while starting the request go to Error, and no OnCompare is raised in
            // that case; webClient is cleared so a later call can compare again.
            try
            {
                webClient = new WebClient();
                webClient.Proxy = null; // Speeds up loading the request url significantly
                webClient.DownloadStringCompleted += GotVersion;

                webClient.DownloadStringAsync(new Uri(versionUri));
            }
            catch (Exception e)
            {
                error = e;
                if (webClient != null)
                    webClient.Dispose();
                webClient = null;
            }
        }

        void GotVersion(object sender, DownloadStringCompletedEventArgs e)
        {
            VersionInfo newVersion;

            try
            {
                if (!e.Cancelled && e.Error == null)
                    newVersion = new VersionInfo(e.Result);
                else
                {
                    error = e.Error;
                    this.result = e.Result;
                    newVersion = VersionInfo.Zero;
                }
            }
            catch
            {
                // Any exception from reading or parsing the result also yields Zero, so
                // subscribers always receive a version.
                newVersion = VersionInfo.Zero;
            }

            retrievedVersion = newVersion;

            // Handlers run before webClient is cleared, so a handler that calls CompareVersions
            // again gets the already-comparing exception.
            if(onCompare != null)
                onCompare(this, currentVersion, newVersion);

            // Disposal failures are ignored so that webClient is always cleared for the next
            // comparison.
            try
            {
                webClient.Dispose();
            }
            catch
            { }
            
            webClient = null;
        }

        public VersionInfo RetrievedVersion { get { return retrievedVersion; } }
        public VersionInfo CurrentVersion { get { return currentVersion; } }
        public Exception Error { get { return error; } }
        public string Result { get { return result; } }
    }
}
