// Part of the BookSites stand-in (stubs/BookSites): the stores' web sites and XML services as one
// local HTTP proxy server on 127.0.0.1. A request names its site by its absolute URI (as a proxy
// gets it) or by its Host header; each Site class answers its own hosts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BookSites
{
    public class Server
    {
        private static readonly List<Site> Sites = typeof(Site).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(Site)) && !t.IsAbstract)
            .Select(t => (Site)Activator.CreateInstance(t)).ToList();

        private TcpListener listener;

        public int Port { get; private set; }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port) and returns the server.</summary>
        public static Server Start(int port)
        {
            var server = new Server();
            server.listener = new TcpListener(IPAddress.Loopback, port);
            server.listener.Start();
            server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
            new Thread(server.Accept) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    // Only the request line and the Host header count here. The method, the other
                    // headers and any body are ignored. Each request is answered from a local site
                    // or with a 404, where an HTTP proxy would forward it to the named host.
                    string requestLine = ReadLine(stream);
                    string host = null;
                    string line;
                    while (!string.IsNullOrEmpty(line = ReadLine(stream)))
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) { host = line.Substring(5).Trim(); }
                    }
                    string target = requestLine.Split(' ')[1];
                    Uri uri = target.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? new Uri(target) : new Uri("http://" + host + target);
                    var request = new Request(uri);
                    Site site = Sites.FirstOrDefault(s => s.Hosts.Contains(uri.Host.ToLowerInvariant()));
                    Response response = (site == null ? null : site.Answer(request)) ?? Response.NotFound();
                    Write(stream, response);
                }
                catch (Exception e)
                {
                    try { Write(stream, new Response(500, "text/plain", Encoding.UTF8.GetBytes(e.ToString()))); } catch (Exception) { }
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r') { bytes.Add((byte)b); }
            }
            return Encoding.ASCII.GetString(bytes.ToArray());
        }

        private static void Write(Stream stream, Response response)
        {
            // Any status other than 200 gets the reason phrase Error, unlike the standard HTTP
            // phrases such as Not Found for 404.
            string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                response.Status, response.Status == 200 ? "OK" : "Error", response.ContentType, response.Body.Length);
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }
    }
}
