using System;
using System.IO;
using System.Reflection;

namespace Galsavel.Framework.IO
{
    public static class PathHelper
    {
        /// <summary>
        /// The directory of the running executable, ending in a directory separator.
        /// </summary>
        public static string GetExecutableDirectory()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var directory = Path.GetDirectoryName(Path.GetFullPath(assembly.Location));

            if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                directory += Path.DirectorySeparatorChar;

            return directory;
        }
    }
}
