using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StereoStitchLive_windows.Tests
{
    /// <summary>
    /// Serves a release text on 127.0.0.1 as the update server does, and points the program's
    /// UpdateServer setting at it.
    /// </summary>
    sealed class ReleaseServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly byte[] release;
        public readonly string Address;
        public int Requests;

        public ReleaseServer(string release)
        {
            this.release = Encoding.UTF8.GetBytes(release);
            // HttpListener needs a port in its prefix, so a TcpListener on port 0 gets a free one
            // from the system and is stopped before the prefix takes it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            // One request is awaited at a time; Serve starts the next wait.
            listener.BeginGetContext(Serve, null);
            Properties.Settings.Default["UpdateServer"] = Address;
        }

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                // Throws once Dispose has closed the listener, which ends the chain of waits.
                context = listener.EndGetContext(result);
            }
            catch (Exception)
            {
                return; // stopped
            }
            // Started before answering, so a second request is not held behind this one.
            listener.BeginGetContext(Serve, null);
            if (context.Request.Url.AbsolutePath == "/php/update.php")
                context.Response.OutputStream.Write(release, 0, release.Length);
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
            // Counted after Close, so a test seeing Requests == 1 knows the answer was sent.
            Interlocked.Increment(ref Requests);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// An update server that fails: it holds each connection unanswered or, given a partial answer,
    /// sends it and then resets the connection.
    /// </summary>
    sealed class BrokenServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Socket> clients = new List<Socket>();
        public int Connections;

        public BrokenServer(string partialAnswer)
        {
            listener.Start();
            Properties.Settings.Default["UpdateServer"] = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Throws once Dispose stops the listener, and the catch ends the thread.
                        Socket client = listener.AcceptSocket();
                        // Locked because Dispose closes the same sockets from the test's thread.
                        lock (clients)
                            clients.Add(client);
                        Interlocked.Increment(ref Connections);
                        // With no partial answer the socket stays open and unread, so the client
                        // waits on it.
                        if (partialAnswer == null)
                            continue;
                        // Reads the request, up to 4096 bytes in one go, before answering.
                        client.Receive(new byte[4096]);
                        client.Send(Encoding.ASCII.GetBytes(partialAnswer));
                        Thread.Sleep(500); // the answer's head is taken before the reset
                        // A zero linger time makes Close reset the connection instead of closing
                        // it normally.
                        client.LingerState = new LingerOption(true, 0);
                        client.Close();
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Stopping makes AcceptSocket throw; closing the held sockets ends any client still
            // waiting on them.
            listener.Stop();
            lock (clients)
                clients.ForEach(client => client.Close());
        }
    }
}
