/*
 * Runs EldarexUpdate against a loopback HttpListener. The version check must read the MSI address
 * the server names, and the download must leave a pending version. Deleting the MSI must clear it,
 * and a check against an empty reply must fail. The server loop runs on a background task while
 * the test makes its calls in order.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrileDex;
using Xunit;

namespace ScientificCalculator.Tests
{
    public class EldarexUpdateTests
    {
        [Fact]
        public void DownloadsTheVersionTheServerNames()
        {
            // Binding port 0 lets the OS pick a free port; the probe is stopped at once so
            // HttpListener can take the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        // The test expects MSIURL to hold the /LatestVersion reply without its
                        // quotes; any other path gets an empty body.
                        string answer = path == "/LatestVersion" ? "\"" + prefix + "setup.msi\"" : path == "/setup.msi" ? "msi" : "";
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                EldarexUpdate update = new EldarexUpdate("Setup.msi", "1.0.0.0", dir, "LatestVersion");
                update.UpdateURL = prefix + "LatestVersion?MyVersion=1.0.0.0";

                Assert.True(update.CheckVersionOnRemote());
                Assert.Equal(prefix + "setup.msi", update.MSIURL);

                update.DownloadLatestVersion();
                // The download finishes in the background, so this polls up to 100 times at 100
                // ms, about ten seconds.
                for (int i = 0; i < 100 && !update.HasAPandingVersion(); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.True(update.HasAPandingVersion());

                update.DeleteDownloadedMSI();
                Assert.False(update.HasAPandingVersion());
                // Without recursion Directory.Delete needs dir to be empty after the MSI is
                // removed.
                Directory.Delete(dir);

                update.UpdateURL = prefix + "Empty";
                Assert.False(update.CheckVersionOnRemote());
            }
        }
    }
}
