/*
 * Runs a small HTTP server on a free loopback port for the tests. The constructor picks the port,
 * starts the listener and starts a background thread that answers each request from Pages. Dispose
 * closes the listener, which ends that thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MiveRex.Tests
{
    /// <summary>
    /// Serves fixed pages on 127.0.0.1 for the tests; any other path gives a page with no picture.
    /// </summary>
    public sealed class LocalWebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Keyed by path plus query string, as in "/page". Serve looks pages up as each request
        /// arrives, so a page must be added before it is fetched.
        /// </summary>
        public readonly Dictionary<string, byte[]> Pages = new Dictionary<string, byte[]>();
        public readonly string Url;

        public LocalWebServer()
        {
            // Port 0 makes the system choose a free port. The probe only reads that number and is
            // stopped so that HttpListener can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Add(string path, string text)
        {
            Pages[path] = Encoding.UTF8.GetBytes(text);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // After Dispose closes the listener, GetContext throws, and returning here ends
                // the thread quietly.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                byte[] body;
                if (!Pages.TryGetValue(context.Request.Url.PathAndQuery, out body))
                    body = Encoding.UTF8.GetBytes("<p>no picture</p>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
