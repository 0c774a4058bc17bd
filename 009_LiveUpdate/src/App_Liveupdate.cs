/*
 * Runs a staged self-update over HTTP in which every download completes asynchronously through a
 * callback that starts the next stage. Get_AP_From_List fetches a file list, Cmp_Fun reads from it
 * the remote folder for this application's number, and then fetches the version ini from that
 * folder. If the ini shows a newer version than the registry, the caller is told and may call
 * DL_Update_Pack. That download's size is then checked before the package is run. All stages share
 * the download folder and the folder name found in the list, and any failure is reported to the
 * caller as No_Need_Update.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using HTTP_LIB;

namespace LiveUpdate
{
    public class App_Liveupdate
    {
        /// <summary>
        /// Cmp_Fun does nothing while this is null, including starting the next download, so set it
        /// before calling Get_AP_From_List.
        /// </summary>
        public HTTP_DL_LIB.DLCompleted DL_Cmp_Fun_delegate;//DLCompleted Fun delegate
        public HTTP_DL_LIB.DLCompleted DL_Progress_Fun_delegate;//Progress Fun delegate

        /// <summary>
        /// Tags passed to each DL_File call and returned in DL_number, so Cmp_Fun can tell which
        /// stage finished; No_Need_Update is only ever reported, never downloaded.
        /// </summary>
        public const int DL_List_Number = 999;
        public const int DL_APIni_Number = 1000;
        public const int DL_AP_Number = 1001;
        public const int No_Need_Update = 1002;
        
        private HTTP_DL_LIB Http_Obj;
        /// <summary>
        /// Set by Set_DL_Path with a trailing backslash, so file names are appended directly.
        /// </summary>
        private string Dl_Path = "";//path
        /// <summary>
        /// Remote folder name taken from the file list; DL_Update_Pack relies on it being set by an
        /// earlier list stage.
        /// </summary>
        private string Ap_name = "";//Ap path
        private int Ap_Num;
        private string Flist_name = "fList.xml";//file list
        private string ver_name = "ver.ini";//download ap ini
        private string Pack_name = "UpdPack.exe";
        
        public App_Liveupdate(int mAp_Num)
        {
            Http_Obj = new HTTP_DL_LIB(Progress_Fun, Cmp_Fun);
            Http_Obj.Default_Server_Addr = "http://download.vendor.example/FileList/Swhttp/LiveUpdate4/";
            Ap_Num = mAp_Num;
            Set_DL_Path();
        }

        private bool Check_AppCenter()
        {
            try
            {
                // The 32-bit registry view is used, so on 64-bit Windows this reads the
                // WOW6432Node keys.
                RegistryKey App_HKLM = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                RegistryKey Sub_App_Key = App_HKLM.OpenSubKey("SOFTWARE\\NORRANO\\AppCenter\\");//check app center install

                if (Sub_App_Key != null)
                {//exist
                    string Reg_Value = (string)Sub_App_Key.GetValue("InstallPath", "");
                    // An existing key with an empty or missing InstallPath counts as not
                    // installed, as does any exception.
                    if (Reg_Value.Length != 0)
                    {//AppCenter installed
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        private void Set_DL_Path()
        {
            Dl_Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\GBTTemp\";
            if (Directory.Exists(Dl_Path) == false)
            {
                Directory.CreateDirectory(Dl_Path);
            }  
        }

        /// <summary>
        /// Only the first folder element whose ap_num parses and equals Ap_Num is used; a folder
        /// lacking ap_num or name throws, and the method returns false.
        /// </summary>
        private bool Get_Ap_Path()
        {
            string File_full_name = Dl_Path + Flist_name;//get fList.xml FIle

            try
            {
                FileStream Xml_Stream = new FileStream(File_full_name, FileMode.Open);
                XmlTextReader Xml_Text = new XmlTextReader(Xml_Stream);
                // Null resolvers stop the XML parser from fetching external entities or DTDs.
                Xml_Text.XmlResolver = null;
                XmlDocument Doc_Str = new XmlDocument();
                Doc_Str.XmlResolver = null;
                Doc_Str.Load(Xml_Text);
                XmlNodeList Node_Str = Doc_Str.GetElementsByTagName("folder");

                foreach (XmlNode Sub_Node in Node_Str)
                {
                    int num = -1;
                    if (int.TryParse(Sub_Node.Attributes["ap_num"].Value, out num) && num == Ap_Num)
                    {
                        Ap_name = Sub_Node.Attributes["name"].Value;
                        Xml_Text.Close();
                        Xml_Stream.Close();
                        return true;
                    }
                }
                Xml_Text.Close();
                Xml_Stream.Close();
            }
            catch (Exception)
            {
            }
            return false;
        }

        private bool Check_Need_Download()
        {
            try
            {
                IniFile IniObj = new IniFile(Dl_Path + ver_name);
                string New_Ver = IniObj.Read("Ver", "Info");//get new ver

                if (New_Ver.Length != 0)
                {
                    RegistryKey HKLM = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
                    RegistryKey Sub_Key = HKLM.OpenSubKey("SOFTWARE\\NORRANO\\AppCenter\\ApInfo\\RGBFusion");//get installed ver

                    if (Sub_Key != null)
                    {//exist
                        string Reg_Value = (string)Sub_Key.GetValue("Version", "");
                        if (Reg_Value.Length != 0)
                        {//exist
                            Version New_Version = null;
                            Version Old_Version = null;
                            // The ternary applies to the whole && expression, so a numeric Version
                            // comparison is used only when both strings parse; otherwise string
                            // comparison decides. For example, ini "1.10.0" against installed
                            // "1.9.0" is newer as a Version but would be older as a string.
                            if (Version.TryParse(New_Ver, out New_Version) && Version.TryParse(Reg_Value, out Old_Version) ? New_Version.CompareTo(Old_Version) > 0 : New_Ver.CompareTo(Reg_Value) > 0)
                            {//new > old
                                return true; ;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private bool Check_and_Install(HTTP_DL_LIB.DL_Status_str Dl_Status)
        {
            long Pack_Size = 0;
            IniFile Ini_Conetnt = new IniFile(Dl_Path + ver_name);
            // The update is accepted only if Size parses as a long and equals the byte count the
            // download reported, e.g. Size=5242880 with TotalBytesToReceive 5242880.
            string File_Size = Ini_Conetnt.Read("Size", "Info");

            //Check File_Size
            if (long.TryParse(File_Size, out Pack_Size) && Dl_Status.TotalBytesToReceive == Pack_Size)
            {
                //Exec UpdPack.exe
                System.Diagnostics.Process DownloadPack_Proc = new System.Diagnostics.Process();
                DownloadPack_Proc.StartInfo.FileName = Dl_Path + Pack_name;
                // Shell execute is off so that CreateNoWindow takes effect; the package runs with
                // the download folder as its working directory.
                DownloadPack_Proc.StartInfo.UseShellExecute = false;
                DownloadPack_Proc.StartInfo.CreateNoWindow = true;
                DownloadPack_Proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                DownloadPack_Proc.StartInfo.WorkingDirectory = Dl_Path;//work dir
                DownloadPack_Proc.Start();
                // Blocks the completion callback until the package exits, so the caller is
                // notified only after installation ends.
                DownloadPack_Proc.WaitForExit();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the list download was started, which happens only if the registry
        /// check finds no install path; otherwise nothing is downloaded and the result is false.
        /// </summary>
        public bool Get_AP_From_List()
        {
            bool ret = false;
            
            if (Check_AppCenter() == false)
            {
                Http_Obj.DL_File("", Flist_name, Dl_Path, DL_List_Number);
                ret = true;//retruen true is DL APP
            }
            return ret;
        }

        /// <summary>
        /// Call only after the caller has received a DL_APIni_Number completion, since Ap_name must
        /// already hold the folder.
        /// </summary>
        public void DL_Update_Pack()
        {
            Http_Obj.DL_File(Ap_name, Pack_name, Dl_Path, DL_AP_Number);//Only DL Pack
        }
        
        //download complete call back
        private void Cmp_Fun(HTTP_DL_LIB.DL_Status_str Dl_Status)
        {
            if (DL_Cmp_Fun_delegate != null)
            {
                switch (Dl_Status.DL_number)
                {
                    case DL_List_Number:
                        if (Dl_Status.DL_Status == HTTP_DL_LIB.DL_Status_Flag.DL_OK)
                        {
                            // On a successful list download, the chain continues by fetching the
                            // ini from the matched folder; the caller is not notified at this
                            // point.
                            if (Get_Ap_Path())
                            {
                                Http_Obj.DL_File(Ap_name, ver_name, Dl_Path, DL_APIni_Number);
                            }
                            else
                            {//fail
                                Dl_Status.DL_number = No_Need_Update;
                                DL_Cmp_Fun_delegate(Dl_Status);
                            }
                        }
                        else
                            goto default;
                        break;

                    case DL_APIni_Number:
                        // The ini stage does not check DL_Status; whether an update exists depends
                        // only on what Check_Need_Download can read.
                        if (Check_Need_Download())
                        {//check is should DL
                            DL_Cmp_Fun_delegate(Dl_Status);
                        }
                        else
                        {//fail
                            Dl_Status.DL_number = No_Need_Update;
                            DL_Cmp_Fun_delegate(Dl_Status);
                        }
                        break;

                    case DL_AP_Number:
                        // Success is passed on with DL_AP_Number unchanged; a size mismatch is
                        // reported as No_Need_Update.
                        if (Check_and_Install(Dl_Status))
                        {
                            DL_Cmp_Fun_delegate(Dl_Status);
                        }
                        else
                        {//fail
                            Dl_Status.DL_number = No_Need_Update;
                            DL_Cmp_Fun_delegate(Dl_Status);
                        }
                        break;

                    default:
                        // Reached by failed list downloads and unknown tags, so the caller always
                        // gets exactly one completion per finished stage.
                        Dl_Status.DL_number = No_Need_Update;
                        DL_Cmp_Fun_delegate(Dl_Status);
                        break;
                }
            }
        }

        //Progress change call back
        private void Progress_Fun(HTTP_DL_LIB.DL_Status_str Dl_Status)
        {
            // Progress for every stage is forwarded unchanged, with DL_number identifying the
            // stage.
            if (DL_Progress_Fun_delegate != null)
            {
                DL_Progress_Fun_delegate(Dl_Status);
            }
        }

    }
}
