using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using HTTP_LIB;
using Xunit;

namespace Tests.HttpLib
{
    // A loopback HTTP server that plays the download and update servers: it serves Files by the part of the asked URL
    // after Root (a path, or a whole URL when it stands as the proxy), in 10000-byte pieces, slowly when Slow is set.
    public sealed class LoopbackFileServer : IDisposable
    {
        readonly TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        readonly string root;
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<string> Asked = new List<string>();
        public bool Slow;

        public LoopbackFileServer(string root = "/")
        {
            this.root = root;
            tcp.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Prefix { get { return "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/"; } }

        void Serve()
        {
            while (true)
            {
                TcpClient c;
                try { c = tcp.AcceptTcpClient(); } catch { return; }
                try
                {
                    using (c)
                    using (var s = c.GetStream())
                    {
                        var r = new StreamReader(s);
                        string url = r.ReadLine().Split(' ')[1];
                        while (r.ReadLine() != "") { }
                        string name = url.Substring(url.IndexOf(root) + root.Length);
                        lock (Asked) Asked.Add(name);
                        byte[] body;
                        bool ok = Files.TryGetValue(name, out body);
                        byte[] head = Encoding.ASCII.GetBytes((ok ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                            "\r\nContent-Length: " + (ok ? body.Length : 0) + "\r\nConnection: close\r\n\r\n");
                        s.Write(head, 0, head.Length);
                        for (int i = 0; ok && i < body.Length; i += 10000)
                        {
                            s.Write(body, i, Math.Min(10000, body.Length - i));
                            if (Slow) Thread.Sleep(100);
                        }
                    }
                }
                catch { }
            }
        }

        public void Dispose() { tcp.Stop(); }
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
            Thread.Sleep(500); // with no UI thread to order them, that download's last progress events may still be on their way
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
