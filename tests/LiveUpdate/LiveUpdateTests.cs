using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using HTTP_LIB;
using LiveUpdate;
using Microsoft.Win32;
using Xunit;

namespace Tests.LiveUpdate
{
    // Plays the update server on loopback; the test's proxy setting sends the code's server name here.
    sealed class UpdateServer : IDisposable
    {
        readonly TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<string> Asked = new List<string>();

        public UpdateServer()
        {
            tcp.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)tcp.LocalEndpoint).Port; } }

        void Serve()
        {
            while (true)
            {
                TcpClient c;
                try { c = tcp.AcceptTcpClient(); } catch { return; }
                using (c)
                using (var s = c.GetStream())
                {
                    var r = new StreamReader(s);
                    string url = r.ReadLine().Split(' ')[1];
                    while (r.ReadLine() != "") { }
                    string name = url.Substring(url.IndexOf("LiveUpdate4/") + 12);
                    lock (Asked) Asked.Add(name);
                    byte[] body;
                    bool ok = Files.TryGetValue(name, out body);
                    byte[] head = Encoding.ASCII.GetBytes((ok ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                        "\r\nContent-Length: " + (ok ? body.Length : 0) + "\r\nConnection: close\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    if (ok) s.Write(body, 0, body.Length);
                }
            }
        }

        public void Dispose() { tcp.Stop(); }
    }

    public class LiveUpdateTests : IDisposable
    {
        readonly UpdateServer server = new UpdateServer();
        readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;
        readonly BlockingCollection<HTTP_DL_LIB.DL_Status_str> done = new BlockingCollection<HTTP_DL_LIB.DL_Status_str>();
        readonly App_Liveupdate lu;
        const string ApKey = "SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion";

        public LiveUpdateTests()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port + "/");
            // the pack: any managed assembly; Mono starts it and it exits
            byte[] pack = File.ReadAllBytes(typeof(App_Liveupdate).Assembly.Location);
            server.Files["fList.xml"] = Encoding.ASCII.GetBytes("<list><folder name=\"Other\" ap_num=\"3\"/><folder name=\"RGBFusion\" ap_num=\"5\"/></list>");
            server.Files["RGBFusion/ver.ini"] = Encoding.ASCII.GetBytes("[Info]\r\nVer=1.2.0\r\nSize=" + pack.Length + "\r\n");
            server.Files["RGBFusion/UpdPack.exe"] = pack;
            using (var k = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey("SOFTWARE\\NORRANO\\AppCenter"))
                k.DeleteValue("InstallPath", false); // AppCenter not installed
            lu = new App_Liveupdate(5);
            lu.DL_Cmp_Fun_delegate = s => done.Add(s);
        }

        HTTP_DL_LIB.DL_Status_str Next()
        {
            HTTP_DL_LIB.DL_Status_str s;
            Assert.True(done.TryTake(out s, 30000));
            return s;
        }

        static void Installed(string ver)
        {
            using (var k = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(ApKey))
                k.SetValue("Version", ver);
        }

        [Fact]
        public void NewerVersionDownloadsChecksSizeAndRunsPack()
        {
            Installed("1.1.0");
            Assert.True(lu.Get_AP_From_List());
            Assert.Equal(App_Liveupdate.DL_APIni_Number, Next().DL_number);
            lu.DL_Update_Pack();
            var s = Next();
            Assert.Equal(App_Liveupdate.DL_AP_Number, s.DL_number);
            Assert.Equal(HTTP_DL_LIB.DL_Status_Flag.DL_OK, s.DL_Status);
            Assert.Equal(new[] { "fList.xml", "RGBFusion/ver.ini", "RGBFusion/UpdPack.exe" }, server.Asked);
        }

        [Fact]
        public void EqualVersionNeedsNoUpdate()
        {
            Installed("1.2.0");
            Assert.True(lu.Get_AP_From_List());
            Assert.Equal(App_Liveupdate.No_Need_Update, Next().DL_number);
        }

        [Fact]
        public void WrongPackSizeIsNotRun()
        {
            server.Files["RGBFusion/UpdPack.exe"] = new byte[10];
            Installed("1.1.0");
            Assert.True(lu.Get_AP_From_List());
            Next();
            lu.DL_Update_Pack();
            Assert.Equal(App_Liveupdate.No_Need_Update, Next().DL_number);
        }

        [Fact]
        public void MissingListStillCallsBack()
        {
            server.Files.Remove("fList.xml");
            Assert.True(lu.Get_AP_From_List());
            var s = Next();
            Assert.Equal(App_Liveupdate.No_Need_Update, s.DL_number);
            Assert.Equal(HTTP_DL_LIB.DL_Status_Flag.DL_Fail, s.DL_Status);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = oldProxy;
            server.Dispose();
            Registry.LocalMachine.DeleteSubKey(ApKey, false);
        }
    }
}
