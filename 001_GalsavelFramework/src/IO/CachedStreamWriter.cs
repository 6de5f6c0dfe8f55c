using System.IO;

namespace Galsavel.Framework.IO
{
    /// <summary>
    /// StreamWriter that writes into memory and writes the whole text to its file when it is
    /// disposed.
    /// </summary>
    public class CachedStreamWriter : StreamWriter
    {
        string file;

        public CachedStreamWriter(string file)
            : base(new MemoryStream())
        {
            this.file = file;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && BaseStream != null)
            {
                Flush();
                File.WriteAllBytes(file, ((MemoryStream)BaseStream).ToArray());
            }

            base.Dispose(disposing);
        }
    }
}
