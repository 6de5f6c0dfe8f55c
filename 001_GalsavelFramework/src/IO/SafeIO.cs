/*
 * Runs a save delegate against a SafeSaveStream for the file, records any exception on the
 * stream's Failed and Exception instead of rethrowing, and returns the stream.
 */
using System;

namespace Galsavel.Framework.IO
{
	public static class SafeIO
	{
		public static SafeSaveStream SaveFile(SafeSaveDelegate func,
			string file)
		{
			SafeSaveStream stream=null;

			if (func!=null)
			{
				using (stream=new SafeSaveStream(file))
				{
					try
					{
						func(stream);
					}
					catch(Exception e)
					{
						stream.Failed=true;
						stream.Exception=e;
					}
				}
			}

			// Null when func is null; otherwise the stream has already been disposed.
			return stream;
		}

		public static string SafePath(string file)
		{
			return SafeSaveStream.GetSafePath(file);
		}

		public static string TempPath(string file)
		{
			return SafeSaveStream.GetTempPath(file);
		}
	}
}
