using System;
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
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            listener.BeginGetContext(Serve, null);
            Properties.Settings.Default["UpdateServer"] = Address;
        }

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
            }
            catch (Exception)
            {
                return; // stopped
            }
            listener.BeginGetContext(Serve, null);
            if (context.Request.Url.AbsolutePath == "/php/update.php")
                context.Response.OutputStream.Write(release, 0, release.Length);
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
            Interlocked.Increment(ref Requests);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
