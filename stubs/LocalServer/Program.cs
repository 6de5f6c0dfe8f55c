// Stands in for the version and gw2spidy servers: starts the local Server from the command line.
using System;

namespace LocalServer
{
    static class Program
    {
        /// <summary>
        /// LocalServer.exe PORT VERSIONFILE NAMESFILE; runs until Enter is pressed or the process
        /// is ended.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: LocalServer.exe PORT VERSIONFILE NAMESFILE");
                return 1;
            }

            using (var server = new Server(int.Parse(args[0]), args[1], args[2]))
            {
                server.Start();
                Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");

                if (Console.In.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }

            return 0;
        }
    }
}
