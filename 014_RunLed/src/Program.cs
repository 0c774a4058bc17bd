/*
 * Starts an installed application from under the 32-bit Program Files folder, first starting its
 * update checker when a registry flag asks for it. Main runs a WMI query for Plug and Play
 * entities, then calls Check_Need_CheckUpdate, optionally Run_LiveUpdate, and finally
 * Run_RGB_Fusion. Every stage catches its own exceptions, so the program always exits quietly.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Security.Cryptography;

namespace RunLed
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Any WMI failure here is swallowed so the update check and launch still run.
                ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PnPEntity");
                if (searcher1 != null)
                {
                    foreach (ManagementObject item in searcher1.Get())
                    {
                    }
                }
            }
            catch (System.Exception)
            {
            }
            // The checker is started without waiting for it to exit, so both processes can run at
            // the same time.
            try
            {
                //確認 RGBFSUION需要 更新
                if (Check_Need_CheckUpdate())
                {
                    Run_LiveUpdate(); //使用 LIVE更新
                }
                //開啟 RGBFSUION系統
                Run_RGB_Fusion();
            }
            catch (System.Exception ex)
            {
                // Only the message is kept; a failed launch is not reported anywhere.
                String s = ex.Message;
            }

        }
        /// <summary>
        /// 開啟更新
        /// </summary>
        static void Run_LiveUpdate()
        {
            try
            {
                Process processObj = new Process();
                // ProgramFilesX86 gives the plain Program Files folder on 32-bit Windows, so the
                // path works on both.
                processObj.StartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                    @"\NORRANO\RGBFusion\Check_Live.exe";
                processObj.StartInfo.Arguments = "-fromweb";
                // With UseShellExecute off, FileName must be an executable, not a file opened
                // through shell associations.
                processObj.StartInfo.UseShellExecute = false;
                processObj.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                processObj.StartInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                    @"\NORRANO\RGBFusion";
                processObj.Start();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// 啟動 RGBF USION 
        /// </summary>
        static void Run_RGB_Fusion()
        {
            // Unlike Run_LiveUpdate there is no try here, so a missing executable throws to Main's
            // catch.
            Process processObj = new Process();
            processObj.StartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + 
                @"\NORRANO\RGBFusion\RGBFusion.exe";
            processObj.StartInfo.Arguments = "-fromweb";
            processObj.StartInfo.UseShellExecute = false;
            processObj.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            processObj.StartInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                @"\NORRANO\RGBFusion";
            processObj.Start();
        }
        /// <summary>
        /// 產生LOG檔記錄執行紀錄
        /// </summary>
        static void Create_Eventlog()
        {
            // Deleting and then creating leaves an empty file, so earlier content is always
            // discarded.
            String sFile = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                        @"\NORRANO\RGBFusion\Eventlog.txt";
            //存在先刪除
            if (System.IO.File.Exists(sFile))
            {
                System.IO.File.Delete(sFile);
            }
            //建立記錄檔
            var txtFile = System.IO.File.Create(sFile);
        }

        /// <summary>
        /// 確認 RGBFUSION是否需要 更新
        /// </summary>
        /// <returns></returns>
        static bool Check_Need_CheckUpdate()
        {
            try
            {
                // The 32-bit registry view makes a 64-bit process read the same keys as a 32-bit
                // one.
                var userKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                var k2 = userKey.OpenSubKey(@"SOFTWARE\NORRANO\AppCenter\");
                if (k2 != null)
                {
                    //取得 AppCenter進階系統安裝目錄
                    string InstallPath =
                        ((string)k2.GetValue("InstallPath", ""));

                    // The flag is read only when InstallPath is missing or empty; with InstallPath
                    // "" and Update_Check 1 the method returns true, while any non-empty
                    // InstallPath gives false.
                    if (InstallPath.Length == 0)
                    {
                        var k3 = userKey.OpenSubKey(@"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion");
                        //取得需要更新狀態
                        if (k3 != null)
                        {
                            // The cast needs a DWORD value; any other type throws, which the catch
                            // below turns into false.
                            int NeedUpdate = ((int)k3.GetValue("Update_Check", 0));
                            if (NeedUpdate == 1)
                                return true;
                        }
                    } 
                }

            }
            catch (System.Exception)
            {
            }
            return false;
        }
    }
}
