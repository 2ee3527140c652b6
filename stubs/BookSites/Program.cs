// The BookSites stand-in (stubs/BookSites) as a program: mono BookSites.exe [port] serves the
// stand-in sites on 127.0.0.1 (default port 8111) until it is stopped.
using System;
using System.Threading;

namespace BookSites
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 8111);
            Console.WriteLine("BookSites listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
