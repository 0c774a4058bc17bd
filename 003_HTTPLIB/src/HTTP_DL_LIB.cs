/*
 * Downloads one file at a time from an update server through a single WebClient, and reports
 * progress and the final outcome through two delegates that the caller supplies. The constructor
 * attaches the client's progress and completion events and reads registry settings.
 * Get_DL_Server_Addr uses those settings to choose the base address stored in Default_Server_Addr,
 * and DL_File builds its URL from that field, so the address must be chosen or set before a
 * download starts. ProgressChanged and Completed share the Temp_St struct, the stopwatch and a
 * five-slot rate buffer, and DL_File resets all of them at each start.
 */
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;


namespace HTTP_LIB
{
/// <summary>
/// All state on an instance belongs to the current download, so starting another DL_File on the
/// same instance resets the status and speed fields.
/// </summary>
public class HTTP_DL_LIB{

    /// <summary>
    ///   下載結果的狀態
    /// </summary>
    public enum DL_Status_Flag {
        /// <summary>
        /// Completed sets only DL_OK, DL_Cancel or DL_Fail, ProgressChanged sets DL_Process, and
        /// Clear_DL_status sets DL_Wait.
        /// </summary>
        DL_Fail = 0,        //失敗
        DL_OK = 1,         //下載成功
        DL_Cancel = 2,      //取消下載
        DL_Process = 3,      //下載中
        DL_Wait = 4         //等待下載
    }

    /// <summary>
    ///   下載過程的狀態資訊
    /// </summary>
    public struct DL_Status_str
    {
        /// <summary>
        /// Filled from the WebClient event arguments by ProgressChanged; DL_number is -1 after
        /// Clear_DL_status until DL_File copies in the caller's number.
        /// </summary>
        public long BytesReceived;              //已經下載完的數量
        public Int32 ProgressPercentage;            //下載進度(%)
        public long TotalBytesToReceive;        //下載檔案總size
        /// <summary>
        /// Produced by FormatDLSpeed; for example, an averaged rate of 2,621,440 bytes/s becomes
        /// "2.5 MBps".
        /// </summary>
        public String DLSpeed;                  //下載速度(applicable only in the download progress change)
        public DL_Status_Flag DL_Status;        //此次下載狀態資訊
        public int DL_number;                   //the order of download queue

    };

    /// <summary>
    ///   每個LOCAL CITY可以對應到一個SERVER LIST
    /// </summary>
    public struct Local_info_str {
        /// <summary>
        /// Filled only by Get_IP_Location, from the table row that matches.
        /// </summary>
        public Int32 Lo_Num;
        public string LC;                       //Location
        public string LD_Desp;                  //Description
    };

    /// <summary>
    /// DL_File puts this directly in front of the path with no separator added, so a value without
    /// a trailing '/' runs into the next segment.
    /// </summary>
    public string Default_Server_Addr = "";

    private Local_info_str Local_info = new Local_info_str();
    private string PublicIP = "";

    /// 將類型定義為 LiveUpdate 2.0 Server Address
    	public const string LIVEUPDATE2_SERVER = "http://mb.download.vendor.example/FileList/Swhttp/LiveUpdate2/";
    /// 將類型定義為 LiveUpdate 3.0 Server Address
    	public const string LIVEUPDATE3_SERVER = "http://mb.download.vendor.example/FileList/Swhttp/LiveUpdate3/";
    /// 將類型定義為 LiveUpdate 4.0 Server Address
    	public const string LIVEUPDATE4_SERVER = "http://mb.download.vendor.example/FileList/Swhttp/LiveUpdate4/";

    private string[] Server_List = new string[4];

    public delegate void DLProgressChange(DL_Status_str Status);
    /// <summary>
    /// Called from ProgressChanged only when the whole percentage changes; null is allowed and
    /// skips the callback.
    /// </summary>
    public DLProgressChange UI_DLProgressChange;

    public WebClient Web_Obj;

    public delegate void DLCompleted(DL_Status_str Status);
    /// <summary>
    /// Called once per download from Completed with the final status.
    /// </summary>
    public DLCompleted UI_DLCompleted;

    // Application setting related
    private string tHttpAddr = "";
    /// <summary>
    /// Used only for Spec 2 with a MinorVer other than 1, and only when tHttp is empty.
    /// </summary>
    private string dl_server = "";

    public long Recv_byte;
    /// <summary>
    /// Updated to TotalBytesToReceive on every handled progress event.
    /// </summary>
    public long File_length;

    public HTTP_DL_LIB(DLProgressChange DLProgressCallBack, DLCompleted DLCompletedCallBack)
    {
        UI_DLProgressChange = DLProgressCallBack;
        UI_DLCompleted = DLCompletedCallBack;
        // One client per instance, and its events route every download back into Completed and
        // ProgressChanged.
        Web_Obj = new WebClient();                  

        // Register the event handler that updates the UI.
        Web_Obj.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(Completed);
        // The registry is read last; if reading fails, a message box is shown and the object stays
        // usable with empty or zero settings.
        Web_Obj.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(ProgressChanged);

        // Get Spec setting
            GetTestHttpAddr();

    }

    /// <summary>
    /// 下載檔案(指定LU2差異檔名稱，download位置)
    /// </summary>
    /// <param name="AP_name"></param>
    /// <param name="Target_File_name">下載檔名</param>
    /// <param name="Target_file_path"> download位置</param>
    /// <param name="mDL_number">DL task數目</param>
    public bool DL_File(string AP_name, string Target_File_name, string Target_file_path, int mDL_number)
    {
        // true means the asynchronous download was started, not that it finished; the outcome
        // arrives later through UI_DLCompleted. false means there is no client, or an exception
        // occurred while preparing or starting.
        bool DL_result = true;

        if (Web_Obj != null)
        {
            try
            {
                //full path = Server Addr + Delta File name
                String File_url;
                // With AP_name "Tool" and file "a.zip" the URL is Default_Server_Addr +
                // "Tool/a.zip"; a null or empty AP_name leaves out the folder part.
                if (AP_name !="" && AP_name !=null)
                {
                    File_url = Default_Server_Addr + AP_name + "/" + Target_File_name;
                }
                else
                {
                    File_url = Default_Server_Addr + Target_File_name;
                }
                // A plain concatenation, so Target_file_path must end with a path separator.
                String Full_filename = Target_file_path + Target_File_name;

                //如果 directory沒有被建立的話 1. 先建立 Directory
                //                              2. 再把Target file刪檔 
                //                              3. 再重新download
                if (Directory.Exists(Target_file_path) == false)
                {
                    // A directory created here cannot already hold the file, so the delete is
                    // attempted only in the else branch.
                    Directory.CreateDirectory(Target_file_path);
                }
                else if (File.Exists(Full_filename) == true)
                {
                    File.Delete(Full_filename);
                }
                // Reset before starting so the first progress event compares against 0 percent and
                // the speed interval is measured from this start.
                Clear_DL_status();
                Temp_St.DL_number = mDL_number;

                measurements = 0;
                lastBytesDownloaded = 0;
                speedtimer.Start();

                // A bad URL, or a client still busy with an earlier download, throws here, and the
                // method returns false.
                Web_Obj.DownloadFileAsync(new Uri(File_url), Full_filename);


            }
            catch (Exception)
            {
                DL_result = false;
            }
        }
        else
        {
            DL_result = false;
        }
        return DL_result;
    }

    /// <summary>
    /// DL中cancel時需呼叫此函數
    /// </summary>
    public void CancelAsyncDL()
    {
        // A cancelled download still ends in Completed, which reports DL_Cancel.
        if (Web_Obj != null)
        {
            Web_Obj.CancelAsync();
        }
    }

    private void GetTestHttpAddr()
    { 
        // Reads four values from HKLM; a missing key or value leaves 0 or "", and a value of
        // another type makes the cast throw, which shows an error box.
        RegistryKey regkey = Registry.LocalMachine;
        string sRegPath = @"Software\Norrano\AppCenter";

        try
        {
            regkey = regkey.OpenSubKey(sRegPath);

            if (regkey != null)
            {
                iSpec = (Int32)regkey.GetValue("Spec", 0);
                iMinor = (Int32)regkey.GetValue("MinorVer", 0);
                tHttpAddr = (string)regkey.GetValue("tHttp", "");
                dl_server = (string)regkey.GetValue("dl_server", "");
            } 
        }
        catch (Exception e)
        { 
            MessageBox.Show(e.Message, "HTTP_DL_LIB", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Closes whichever key regkey holds by then: the opened subkey, or the root if opening
            // failed.
            if (regkey != null) regkey.Close();
        }
    
    }

    private string Get_Net_speep(long Recv_length, long Sec)
    {        
        string Net_speep = "";
        // Bytes per second are multiplied by 8 and then scaled with integer division; for example,
        // 1,000 bytes over 2 s gives 500, times 8 gives 4,000, which is above 400, so 4,000/1024 =
        // 3 and the text is "3KBps".
        Recv_length = Recv_length / Sec;

        //轉換為BIT找距
        Recv_length = Recv_length * 8;
        if (Recv_length > 10485760)
        {
            Recv_length = Recv_length / 1048576;
            Net_speep = Recv_length.ToString() + "MBps";
        }
        else if (Recv_length > 400)
        {
            Recv_length = Recv_length / 1024;
            Net_speep = Recv_length.ToString() + "KBps";
        }
        else
        {
            Net_speep = Recv_length.ToString() + "Bps";
        }
        return Net_speep;
    }

    DL_Status_str Temp_St = new DL_Status_str();
    /// <summary>
    /// dataPoints is a ring of the last five per-event rates; measurements counts samples, and its
    /// value modulo 5 picks the slot to overwrite.
    /// </summary>
    Int32 maxDataPoints = 5;
    double[] dataPoints = new double[5];
    Stopwatch speedtimer = new Stopwatch();
    Int32 lastBytesDownloaded = 0;
    Int32 measurements = 0;

    int iSpec;
    int iMinor;

    private Assembly _assembly;
    private StreamReader _textStreamReader;
    private Int32 IP_NUM;

    /// <summary>
    /// Function for DL progress rate
    /// </summary>
    private void ProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
    {

        //if receive data not changed, no action. 
        //using event to send temporally data
        if (Temp_St.ProgressPercentage != e.ProgressPercentage)
        {
            // Events that do not change the whole percentage are ignored, so one sample covers all
            // bytes and time since the last handled event.
            Temp_St.BytesReceived = e.BytesReceived;
            Temp_St.ProgressPercentage = e.ProgressPercentage;
            Temp_St.TotalBytesToReceive = e.TotalBytesToReceive;
            Temp_St.DL_Status = DL_Status_Flag.DL_Process;
            speedtimer.Stop();
            var elapsedMs = speedtimer.Elapsed.TotalMilliseconds;
            // Delta since the last handled event; for example, 300,000 bytes in 250 ms gives bps =
            // 1,200,000.
            var bytes = (Int32)e.BytesReceived - lastBytesDownloaded;
            lastBytesDownloaded = (Int32)e.BytesReceived;
            double bps = bytes / (elapsedMs / 1000.0);
            dataPoints[measurements++ % maxDataPoints] = bps;
            // The average runs over all five slots, and slots not yet written hold 0.
            var byteRate = dataPoints.Average();

            File_length = e.TotalBytesToReceive;

            Temp_St.DLSpeed = FormatDLSpeed(byteRate);

            if (UI_DLProgressChange != null)
            {
                UI_DLProgressChange(Temp_St);
            }

            // Restarted after the UI callback, so time spent in the callback is left out of the
            // next interval.
            speedtimer.Restart();
        }
       
       
    }

    /// <summary>
    /// Reset the download status
    /// </summary>
    public void Clear_DL_status()
    {
        // Public, so callers can also reset the status between downloads; -1 marks no queue
        // number.
        Temp_St.DL_number = -1;
        Temp_St.BytesReceived = 0;
        Temp_St.DLSpeed = "";
        Temp_St.ProgressPercentage = 0;
        Temp_St.TotalBytesToReceive = 0;
        Temp_St.DL_Status = DL_Status_Flag.DL_Wait;
    }

    private void Completed(Object sender, AsyncCompletedEventArgs e)
    {
        // Because the struct is copied, the final status does not change Temp_St, and the byte
        // counts reported are those of the last handled progress event.
        DL_Status_str Temp_S = Temp_St;
        speedtimer.Stop();
        // Cancellation is checked first; otherwise a null Error means success and any error means
        // failure.
        if (e.Cancelled == true)
        {
            Temp_S.DL_Status = DL_Status_Flag.DL_Cancel;
            

        }
        else if (e.Error == null)
        {
            Temp_S.DL_Status = DL_Status_Flag.DL_OK;
        }
        else
        {
            Temp_S.DL_Status = DL_Status_Flag.DL_Fail;
        }
        UI_DLCompleted(Temp_S);
    }

    //網路速度顯示格式轉換
    private string FormatDLSpeed(double bytes)
    {

        // Binary thresholds with two decimals, for example 1536 gives "1.5 KBps"; below 1024 the
        // double is printed unrounded.
        if (bytes >= Math.Pow(1024, 3))
        {
            return Math.Round(bytes / Math.Pow(1024, 3),2) + " GBps";

        }
        if (bytes >= Math.Pow(1024, 2))
        {
            return Math.Round(bytes / Math.Pow(1024, 2), 2) + " MBps";

        }
        if (bytes >= 1024)
        {
            return Math.Round(bytes / 1024,2) + " KBps";

        }
        return bytes + " Bps";
    }

    /// <summary>
    /// Function for getting Http connect
    /// </summary>
    public string Get_DL_Server_Addr()
    { 
        // A non-empty tHttp registry value overrides everything else. Otherwise Spec 2 with
        // MinorVer 1 gives LIVEUPDATE4_SERVER, Spec 2 gives dl_server or else LIVEUPDATE3_SERVER,
        // and anything else gives LIVEUPDATE2_SERVER. For example, Spec 2, MinorVer 0 and an empty
        // dl_server give LIVEUPDATE3_SERVER.
        if (tHttpAddr != "")
        {
            Default_Server_Addr = tHttpAddr;
            return Default_Server_Addr;
        }

        if (iSpec == 2 && iMinor == 1)
            Default_Server_Addr = LIVEUPDATE4_SERVER;
        else if (iSpec == 2)
        {
            if (dl_server == "") Default_Server_Addr = LIVEUPDATE3_SERVER;
            else Default_Server_Addr = dl_server;
        }
        else
            Default_Server_Addr = LIVEUPDATE2_SERVER;

        return Default_Server_Addr;
    }

    /// <summary>
    /// Function for getting the location of the IP from the IP table
    /// </summary>
    private string Get_IP_Location()
    {
        int Location_Counter = 0;
        Int32 star_num;
        Int32 end_num;
        string[] Read_Line;
        string Local_Location = "";

        try
        {
            _assembly = Assembly.GetExecutingAssembly();
            // Reads the embedded CSV one line at a time and returns column 2 of the first row
            // whose range contains IP_NUM; it returns "" when no row matches or on any exception.
            _textStreamReader = new StreamReader(_assembly.GetManifestResourceStream("HTTP_LIB.IPLIST.csv"));


            while (true)
            {
                Local_Location = _textStreamReader.ReadLine();

                if (Local_Location == null)
                {
                    Local_Location = "";
                    //沒讀到table裡面的資料時，跳離
                    break;
                }
                Read_Line = Local_Location.Split(',');


                // Rows with fewer than five fields, or whose first two fields are not integers,
                // are skipped.
                if (Read_Line.Length > 4)
                {
                    if ((Int32.TryParse(Read_Line[0], out star_num) &&
                         Int32.TryParse(Read_Line[1], out end_num)))
                    {
                        // Both bounds are exclusive, so an IP_NUM equal to either bound does not
                        // match that row.
                        if (IP_NUM < end_num && IP_NUM > star_num)//讀到IP小於Table上限和大於下限時
                        {

                            Local_info.LC = Read_Line[2];
                            Local_info.Lo_Num = Int32.Parse(Read_Line[3]);
                            Local_info.LD_Desp = Read_Line[4];
                            Local_Location = Read_Line[2];
                            break;
                        }
                    }
                }

                Location_Counter++;
            }
        }
        catch (Exception)
        {
            Local_Location = "";
        }
        return Local_Location;
    }

    /// <summary>
    /// Function for translate string IP to value
    /// </summary>
    private Int32 Get_IP_num()
    {
        Int32 temp_Num;
        Int32 IP_Num = 0;
        string[] IP_String = PublicIP.Split('.');	//檢查字串長度

        try
        {
            if (IP_String.Length == 4)
            {
                // 前八bit
                if (Int32.TryParse(IP_String[0], out temp_Num))
                {
                    temp_Num = temp_Num * 256 * 256 * 256;
                    IP_Num = IP_Num + temp_Num;
                }
                // 次八bit
                if (Int32.TryParse(IP_String[1], out temp_Num))
                {
                    temp_Num = temp_Num * 256 * 256;
                    IP_Num = IP_Num + temp_Num;
                }
                // 次八bit
                if (Int32.TryParse(IP_String[2], out temp_Num))
                {
                    temp_Num = temp_Num * 256;
                    IP_Num = IP_Num + temp_Num;
                }
                // 最後八bit
                if (Int32.TryParse(IP_String[3], out temp_Num))
                {
                    IP_Num = IP_Num + temp_Num;
                }

            }
        }
        catch (Exception)
        {
            MessageBox.Show("IP Address is nor real");
            IP_Num = 0;
        }
        return IP_Num;
    }

    public static string GetPublicIP()   //得到這台電腦的public IP
    {
        try
        {
            String direction = "http://checkip.dyndns.org";
            System.Net.WebRequest req = System.Net.WebRequest.Create(direction);
            // Any failure, including the 5 s timeout, returns "".
            req.Timeout = 5000;
            System.Net.WebResponse resp = req.GetResponse();
            System.IO.StreamReader sr = new System.IO.StreamReader(resp.GetResponseStream());
            string response = sr.ReadToEnd().Trim();
            resp.Close();
            string[] responseParts = response.Split(':');
            string ipText = responseParts[1].Substring(1);
            string[] ipParts = ipText.Split('<');
            return ipParts[0];
        }
        catch (Exception)
        {
            return "";
        }
    }

    public static Int32 Get_File_size_VIA_HTTP(String Server_File_Addr)
    {
        Int32 File_size = new Int32();
        // Create runs before the try, so a malformed address throws to the caller.
        System.Net.WebRequest req = System.Net.WebRequest.Create(Server_File_Addr);
        // HEAD transfers headers only, so the size comes from Content-Length without downloading
        // the body.
        req.Method = "HEAD";
        try
        { 
            using (System.Net.WebResponse resp = req.GetResponse())
            { 
                // A missing header, or one too large for Int32, fails TryParse and leaves
                // File_size at 0.
                if (Int32.TryParse(resp.Headers.Get("Content-Length"), out File_size))
                {
                    return File_size;
                }
            }
        }
        catch (Exception)
        {
            File_size = 0;
        }
        return File_size;  
    }

} // HTTP_DL_LIB


}
