using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Core;
using Xunit;

namespace DraveFen.WifiWizard.Tests
{
    public class TelemetryTests
    {
        [Fact]
        public void VersionPingDeliversFileAndVersion()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Telemetry.SendVersion("FYWzrd4.tgc", new Version(10, 0, 0, 0), "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                // Accepting after the send still works, because the started listener queues the
                // connection.
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(10000));
                using (TcpClient client = accept.Result)
                {
                    // Only the request line is checked: path, query and HTTP/1.1, the version
                    // HttpClient sends by default.
                    Assert.Equal("GET /FYWzrd4.tgc?version=10.0.0.0 HTTP/1.1", new StreamReader(client.GetStream()).ReadLine());
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
