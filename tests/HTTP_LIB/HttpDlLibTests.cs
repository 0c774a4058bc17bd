using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using HTTP_LIB;
using Xunit;

namespace Tests.HttpLib
{
    // A loopback HTTP server that plays the download server: /big.bin is 300000 bytes, sent slowly when "slow" is set.
    public sealed class LoopbackFileServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Prefix;
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public bool Slow;

        public LoopbackFileServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                try
                {
                    byte[] data;
                    if (!Files.TryGetValue(ctx.Request.Url.AbsolutePath.TrimStart('/'), out data))
                    {
                        ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                        continue;
                    }
                    ctx.Response.ContentLength64 = data.Length;
                    for (int i = 0; i < data.Length; i += 10000)
                    {
                        ctx.Response.OutputStream.Write(data, i, Math.Min(10000, data.Length - i));
                        ctx.Response.OutputStream.Flush();
                        if (Slow) Thread.Sleep(100);
                    }
                    ctx.Response.Close();
                }
                catch { }
            }
        }

        public void Dispose() { listener.Close(); }
    }

    public class HttpDlLibTests : IDisposable
    {
        readonly LoopbackFileServer server = new LoopbackFileServer();
        readonly string dir = Path.Combine(Path.GetTempPath(), "dltest" + Guid.NewGuid().ToString("N")) + "/";
        readonly List<HTTP_DL_LIB.DL_Status_str> progress = new List<HTTP_DL_LIB.DL_Status_str>();
        readonly AutoResetEvent done = new AutoResetEvent(false);
        HTTP_DL_LIB.DL_Status_str result;
        readonly HTTP_DL_LIB lib;

        public HttpDlLibTests()
        {
            server.Files["big.bin"] = new byte[300000];
            lib = new HTTP_DL_LIB(s => progress.Add(s), s => { result = s; done.Set(); });
            lib.Default_Server_Addr = server.Prefix;
        }

        HTTP_DL_LIB.DL_Status_str Download(string name, int number)
        {
            Assert.True(lib.DL_File("", name, dir, number));
            Assert.True(done.WaitOne(20000));
            return result;
        }

        [Fact]
        public void DownloadsWithProgressThenOk()
        {
            var st = Download("big.bin", 7);
            Assert.Equal(HTTP_DL_LIB.DL_Status_Flag.DL_OK, st.DL_Status);
            Assert.Equal(7, st.DL_number);
            Assert.Equal(300000, new FileInfo(dir + "big.bin").Length);
            Assert.NotEmpty(progress);
            Assert.Equal(300000, progress[progress.Count - 1].TotalBytesToReceive);
        }

        [Fact]
        public void MissingFileFailsWithoutThePreviousDownloadsFigures()
        {
            Download("big.bin", 1);
            var st = Download("missing.bin", 2);
            Assert.Equal(HTTP_DL_LIB.DL_Status_Flag.DL_Fail, st.DL_Status);
            Assert.Equal(2, st.DL_number);
            Assert.Equal(0, st.TotalBytesToReceive);
            Assert.Equal("", st.DLSpeed);
        }

        [Fact]
        public void CancelGivesCancel()
        {
            server.Slow = true;
            Assert.True(lib.DL_File("", "big.bin", dir, 3));
            Thread.Sleep(300);
            lib.CancelAsyncDL();
            Assert.True(done.WaitOne(20000));
            Assert.Equal(HTTP_DL_LIB.DL_Status_Flag.DL_Cancel, result.DL_Status);
        }

        public void Dispose()
        {
            server.Dispose();
            try { Directory.Delete(dir, true); } catch { }
        }
    }
}
