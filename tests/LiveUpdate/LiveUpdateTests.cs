using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using HTTP_LIB;
using LiveUpdate;
using Microsoft.Win32;
using Xunit;

namespace Tests.LiveUpdate
{
    public class LiveUpdateTests : IDisposable
    {
        // Plays the update server on loopback; the test's proxy setting sends the code's server name here.
        readonly HttpLib.LoopbackFileServer server = new HttpLib.LoopbackFileServer("LiveUpdate4/");
        readonly IWebProxy oldProxy = WebRequest.DefaultWebProxy;
        readonly BlockingCollection<HTTP_DL_LIB.DL_Status_str> done = new BlockingCollection<HTTP_DL_LIB.DL_Status_str>();
        readonly App_Liveupdate lu;
        const string ApKey = "SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion";

        public LiveUpdateTests()
        {
            WebRequest.DefaultWebProxy = new WebProxy(server.Prefix);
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
        public void TwoDigitPartIsNewer()
        {
            server.Files["RGBFusion/ver.ini"] = Encoding.ASCII.GetBytes("[Info]\r\nVer=1.10.0\r\n");
            Installed("1.9.0");
            Assert.True(lu.Get_AP_From_List());
            Assert.Equal(App_Liveupdate.DL_APIni_Number, Next().DL_number);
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
