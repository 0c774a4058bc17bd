/*
 * Detects a supported keyboard and mouse among the connected USB devices and drives their LEDs.
 * The keyboard goes through the native library wrapped by InvkHidDll, and the mouse through
 * InvkMX780Lib calls aimed at a HID path found by HIDFunction. The constructor runs one detection
 * pass, which sets KM780_CanControl and MX780_CanControl, and each public LED call checks its
 * device's flag before sending anything. Mode and colour are kept in fields, so setting either one
 * on the mouse re-sends both. A handler attached to a timer with a 5000 ms interval repeats
 * detection and raises GLDevConntNotify whenever the connection bitmask changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Management;
using System.Threading;
using System.Runtime.InteropServices;
using System.Timers;

using FenrotorDevice = LedLib2.GSKillLedDevice.GskDevice;

namespace LedLib2.ZalleRaLedDevice
{
    #region functions
    /// <summary>
    /// Static helpers used by the HID enumeration code. GetMName and GetPName read strings from
    /// whatever device handle HIDFunction.OpenHIDHandle currently holds, so HIDFunction.GetDevice
    /// must open that handle before calling them.
    /// </summary>
    public class Functions
    {
        internal static string GetMName()
        {
            // Reallocates the buffer at the same 127-byte length, so no bytes left by the previous
            // device remain in it.
            Pstr = new byte[Pstr.Length];
            NativeMethods.HidD_GetManufacturerString(HIDFunction.OpenHIDHandle, Pstr, length);
            ShowPStr = string.Empty;

            // Walks indices 0 to 125, so the last byte of the buffer is never read. Zero bytes are
            // skipped and each remaining byte is decoded on its own with the BIG5 code page; for
            // example, the bytes 0x41, 0x00, 0x42, 0x00 yield "AB".
            for (int i = 0; i < (Pstr.Length - 1); i++)
            {
                if (Convert.ToInt32(Pstr[i]) != 0)
                {
                    ShowPStr = ShowPStr
                        + System.Text.Encoding.GetEncoding("BIG5").GetString(Pstr,
                                                                              i,
                                                                              1);
                }
            }

            // An empty result, or one equal to the two-character string compared below, is
            // reported as an empty name.
            if (ShowPStr.Length > 0)
            {
                if (ShowPStr.CompareTo("\t\u0004") != 0)
                    return ShowPStr;
                else
                    return "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same steps as GetMName, but reads the product string instead of the manufacturer string
        /// into the shared buffer.
        /// </summary>
        internal static string GetPName()
        { 
            Pstr = new byte[Pstr.Length];
            NativeMethods.HidD_GetProductString(HIDFunction.OpenHIDHandle, Pstr, length);
            ShowPStr = string.Empty;

            for (int i = 0; i < (Pstr.Length - 1); i++)
            {
                if (Convert.ToInt32(Pstr[i]) != 0)
                {
                    ShowPStr = ShowPStr
                        + System.Text.Encoding.GetEncoding("BIG5").GetString(Pstr,
                                                                              i,
                                                                              1);
                }
            }

            if (ShowPStr.Length > 0)
            {
                if (ShowPStr.CompareTo("\t\u0004") != 0)
                    return ShowPStr;
                else
                    return "";
            }
            else
            {
                return "";
            }

        }//endfunction

        /// <summary>
        /// Busy-waits for Delay milliseconds on the calling thread. Stop followed by Start resumes
        /// the shared stopwatch without resetting it, so the target is the accumulated time plus
        /// Delay. If ElapsedMilliseconds reads 1200 and Delay is 50, the loop spins until it
        /// reaches 1250; a zero or negative Delay returns at once.
        /// </summary>
        internal static void DelayTime(long Delay)
        {
            WatchTemp = 0;

            WatchTime.Stop();
            WatchTime.Start();
            WatchTemp = WatchTime.ElapsedMilliseconds;

            WatchTemp = WatchTemp + Delay;

            do
            {
            } while (WatchTemp > WatchTime.ElapsedMilliseconds);
        }

        /// <summary>
        /// An SEHException thrown by the native close is caught and discarded, so it does not
        /// propagate into the enumeration code.
        /// </summary>
        internal static void CloseHandle(IntPtr Handle)
        {
            try
            {
                NativeMethods.CloseHandle(Handle);
            }
            catch (System.Runtime.InteropServices.SEHException ex) 
            { ex.ToString(); }
        }

        /// <summary>
        /// These fields are static and shared by every call of GetMName, GetPName and DelayTime, so
        /// each call overwrites what the previous one left.
        /// </summary>
        private static byte[] Pstr = new byte[127];
        private static string ShowPStr = "";
        private static uint length = 127;
        private static long WatchTemp = 0;
        private static System.Diagnostics.Stopwatch WatchTime = new System.Diagnostics.Stopwatch();

    }
    #endregion functions

    public class FENROTORLedDevCtrlObject
    {
        /// <summary>
        /// Set only by ChkDeviceConnected. It becomes true once InitialDllInfo has returned 1, and
        /// it is cleared when the keyboard disappears.
        /// </summary>
        public bool KM780_CanControl { get; private set; }
        /// <summary>
        /// True while a matching HID path is stored in MouseDevPath.
        /// </summary>
        public bool MX780_CanControl { get; private set; }

        /// <summary>
        /// ctrl fenrotor usb device
        /// </summary>
        ///we could ctrl the device:
        ///    KM780_PID_1101 //keyboard, it has var leds
        ///    MX780_PID_3101 //mouse,    it has 3 kinds of led
        public FENROTORLedDevCtrlObject()
        {
            
            KM780_CanControl = false;
            MX780_CanControl = false;
            // Detection must run before the mouse reset below, because that reset depends on the
            // flag and on the MouseDevPath that ChkDeviceConnected fills in.
            ChkDeviceConnected();
            
            if(MX780_CanControl){
                InvkMX780Lib.ResetToMouseSetting(MouseDevPath);
            }
                                                  
           
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler's writes
            // to the detection fields happen off the constructing thread.
            ChkFenrotorDevConntTimer.Elapsed += new ElapsedEventHandler(ChkFenrotorDevConntTimer_Tick);

            ChkFenrotorDevConntTimer.Interval = 5000;

        }


        /// <summary>
        /// Runs on the finaliser thread and releases the keyboard library through
        /// InvkHidDll.UnIntialDllInfo.
        /// </summary>
        ~FENROTORLedDevCtrlObject()
        {
            InvkHidDll.UnIntialDllInfo();
        }

        /// <summary>
        /// turn on led mode
        /// </summary>
        /// <param name="dev"></param> keyboard / mouse
        /// <param name="mode"></param> please see that FENROTOR_LED_Devices.h.
        public bool SetLedMode(FenrotorDevice dev, uint mode)
        {
            // A device value that matches neither case skips the switch, and the method returns
            // true.
            bool bRet = true;
            try
            {
                switch (dev)
                {
                    case FenrotorDevice.Keyboard_KM780:
                        if (KM780_CanControl == false) { return false; }
                        // A return of 0 from SetCurrentProfile counts as failure, and in that case
                        // the mode is not recorded. Profile 0 is selected before every keyboard
                        // command.
                        if (InvkHidDll.SetCurrentProfile(0) == 0) { return false; }
                        // Stored so that SetLedColor can pick the breathing-colour call when the
                        // mode is 4.
                        KM780Mode = mode;
                        InvkHidDll.SendLedMode(0, mode);
                        break;

                    case FenrotorDevice.Mouse_MX780:
                        if (MX780_CanControl == false) { return false; }
                        // For the mouse, the mode is stored and applied together with the last
                        // colour held in curColor.
                        bRet = SetMX780_Mode(mode);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex545]: FENROTORLedDevCtrlObject.SetLedMode(), " + ex.Message, true);
            }
            return bRet;
        }//_end_SetLedMode

        public bool SetLedColor(FenrotorDevice dev, uint _color)
        {
            bool bRet = true;
            // Recorded before the device checks. A colour given for the keyboard, or while the
            // mouse is absent, is still the colour ApplyToMX780 uses on the next mouse mode
            // change.
            curColor = _color;
            try
            {
                {
                    switch (dev)
                    {
                        case FenrotorDevice.Keyboard_KM780:
                            if (KM780_CanControl == false) { return false; }
                            if (InvkHidDll.SetCurrentProfile(0) == 0) { return false; }

                            // Mode 4 uses the breathing-colour entry point; every other mode,
                            // including 0, uses the plain colour call.
                            if (KM780Mode == 4)
                            {
                                InvkHidDll.SendBreathingLedColor(0, _color);
                            }
                            else
                            {
                                InvkHidDll.SendLedColor(0, _color);
                            }
                            break;

                        case FenrotorDevice.Mouse_MX780:
                            if (MX780_CanControl == false) { return false; }
                            bRet = SetMX780_Color(_color);
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                LogFile.wrLog("[ex544]: FENROTORLedDevCtrlObject.SetLedColor(), " + ex.Message, true);
                bRet = false;
            }
            return bRet;
        }//_end_SetLedColor()

        /// <summary>
        /// True when at least one of the two devices passed detection and can take commands.
        /// </summary>
        public bool FenrotorDevsConnected()
        {
            if (KM780_CanControl || MX780_CanControl)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Each half checks its own flag, so an absent device is simply left alone.
        /// </summary>
        public void TurnOff()
        {
            TurnOff_KM780();
            TurnOff_MX780();
        }

        public void TurnOff_KM780()
        {
            try
            {
                if (KM780_CanControl)
                {
                    // Sends profile 0, then mode 0, then colour 0, in the same order SetLedMode
                    // and SetLedColor use.
                    InvkHidDll.SetCurrentProfile(0);
                    InvkHidDll.SendLedMode(0, 0);
                    InvkHidDll.SendLedColor(0, 0x00);
                }
            }
            catch(Exception ex)
            {
                LogFile.wrLog("[ex484]: FENROTORLedDevCtrolObject.TurnOff_KM780(), " + ex.Message, true);
            }
        }

        public void TurnOff_MX780()
        {
            try
            {
                // MouseDevPath is checked as well, because every call below addresses the mouse by
                // that path.
                if ((MX780_CanControl == true) && (MouseDevPath != ""))
                {
                    // Resets the mouse and sets brightness 255. It then zeroes the colour of DPI
                    // groups 1 to 4 and of the logo, wheel and tail LEDs, and finally selects
                    // lighting mode 0, the same mode ApplyToMX780 uses for static colour.
                    InvkMX780Lib.ResetToMouseSetting(MouseDevPath);
                    InvkMX780Lib.SetBackgroundLightingBrightness(MouseDevPath, 255);
                    InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 1, 0, 0, 0);
                    InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 2, 0, 0, 0);
                    InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 3, 0, 0, 0);
                    InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 4, 0, 0, 0);
                    InvkMX780Lib.SetLOGOLEDBackgroundColor(MouseDevPath, 0, 0, 0, 0);
                    InvkMX780Lib.SetWHEELLEDBackgroundColor(MouseDevPath, 0, 0, 0, 0);
                    InvkMX780Lib.SetTAILLEDBackgroundColor(MouseDevPath, 0, 0, 0, 0);
                    InvkMX780Lib.SetLEDLightingMode(MouseDevPath, 0);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex321]: FENROTORLedDevCtrolObject.TurnOff_MX780(), " + ex.Message, true);
            }
        }

        /// <summary>
        /// One detection pass: WMI supplies the USB device IDs, and each device is handled only
        /// when its presence changes, as tracked in KM780Connected and MX780Connected. Both halves
        /// update the ConntState bits that the timer handler compares.
        /// </summary>
        private void ChkDeviceConnected()
        {
            int nRetValue = 0;
            bool isKM780Connt = false, isMX780Conn = false;
            List<USBDeviceInfo> lstUSBDevices = new List<USBDeviceInfo>();
            lstUSBDevices = GetUSBDevices();

            foreach (var device in lstUSBDevices)
            {
                // ToUpper makes the match case-insensitive against the upper-case ID pattern. Any
                // number of matching entries sets the flag just once.
                if ((device.DeviceID.ToUpper().Contains("USB\\VID_28DA&PID_1101")))
                {
                    isKM780Connt = true;
                }
                if ((device.DeviceID.ToUpper().Contains("USB\\VID_28DA&PID_3101")))
                {
                    isMX780Conn = true;
                }
            }

            try
            {
                if (isKM780Connt)
                {
                    // The library is initialised only on the change from absent to present, and
                    // only if it is not already marked initialised, so a keyboard that stays
                    // plugged in is not reinitialised on every pass.
                    if ((isKM780Connt != KM780Connected)
                        && (KM780_DllInit == false))
                    {
                        LogFile.wrLog("InvkHidDll.InitialDllInfo() Start.", false);
                        nRetValue = InvkHidDll.InitialDllInfo(IntPtr.Zero);
                        LogFile.wrLog("InvkHidDll.InitialDllInfo() End.", false);
                        // Only a return of exactly 1 counts as success. Because KM780_DllInit is
                        // still set to true, any other value leaves the keyboard uncontrollable
                        // until it is unplugged and plugged in again.
                        KM780_CanControl = (nRetValue == 1) ? true : false;
                        KM780_DllInit = true;

                        if (KM780_CanControl)
                        {
                            // The keyboard bit is set in ConntState only after initialisation
                            // succeeded.
                            nRetValue = InvkHidDll.SetCurrentProfile(0);
                            ConntState |= ConntKeyboard;
                        }//_end_if
                    }//_end_if
                }// _end_if
                else
                {
                    // Clearing KM780_DllInit lets the next plug-in take the initialisation path
                    // again.
                    if (KM780_DllInit)
                    {
                        KM780_DllInit = false;
                        LogFile.wrLog("InvkHidDll.UnIntialDllInfo() is called.", false);
                    }
                    // KM780_CanControl is cleared on removal, so keyboard calls stop going to
                    // the library after an unplug.
                    KM780_CanControl = false;
                    ConntState &= (~ConntKeyboard);
                }

                // Recorded last so the next pass can detect a change. It sits inside the try, so
                // an exception above leaves the old value and the change is retried on the next
                // pass.
                KM780Connected = isKM780Connt;

            }//end_try
            catch (Exception ex)
            {
                LogFile.wrLog("[ex529]: ChkDeviceConnected() Init KM780 fail, " + ex.Message, true);
            }

            // _MX780_CONN
            try
            {
                if (isMX780Conn)
                {
                    // The HID list is read only when the mouse first appears. While it stays
                    // connected, MouseDevPath and MX780_CanControl keep their earlier values.
                    if (MX780Connected != isMX780Conn)
                    {
                        DeviceTemp = HIDFunction.ListForHidDevice();
                        // ListForHidDevice returns its filtered mouse paths in element 0, and the
                        // first one is taken. An empty list leaves the mouse uncontrollable until
                        // it reconnects, because MX780Connected is still set to true below.
                        if (DeviceTemp[0].Count > 0)
                        {
                            ConntState |= ConntMouse;
                            MX780_CanControl = true;
                            MouseDevPath = DeviceTemp[0][0].ToString();
                        }
                        else
                        {
                            ConntState &= (~ConntMouse);
                            MouseDevPath = "";
                            MX780_CanControl = false;
                        }
                    }// _end_if
                }//_end_if
                else
                {
                    // Absence clears both the path and the flag, so later mouse calls fail their
                    // checks rather than use an old path.
                    ConntState &= (~ConntMouse);
                    MouseDevPath = "";
                    MX780_CanControl = false;
                }//_end_else
                MX780Connected = isMX780Conn;
            }//_end_try()
            catch (Exception ex)
            {
                LogFile.wrLog("[ex530]: ChkDeviceConnected() Init MX780 fail, " + ex.Message, true);
            }
        }

        /// <summary>
        /// Queries the WMI class Win32_USBHub and copies DeviceID, PNPDeviceID and Description from
        /// each entry. An exception while iterating is swallowed, and the method returns whatever
        /// entries were copied before it.
        /// </summary>
        private List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher
                (@"Select * From Win32_USBHub"))
                collection = searcher.Get();

            try
            {
                foreach (var device in collection)
                {
                    devices.Add(new USBDeviceInfo(
                    (string)device.GetPropertyValue("DeviceID"),
                    (string)device.GetPropertyValue("PNPDeviceID"),
                    (string)device.GetPropertyValue("Description")
                    ));
                }
            }//end_try
            catch (Exception)
            {
            }

            collection.Dispose();
            return devices;
        }

        #region USBDevice Connected notified event
        public event EventHandler<FenrotorLDevConntNotifydEventArgs> GLDevConntNotify;

        /// <summary>
        /// The delegate is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnGLDevConntNotify(FenrotorLDevConntNotifydEventArgs e)
        {
            EventHandler<FenrotorLDevConntNotifydEventArgs> handler = GLDevConntNotify;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Timer function
       
        /// <summary>
        /// Runs a detection pass and raises GLDevConntNotify only when the bitmask differs from the
        /// last one reported. With the keyboard alone the mask is 0x01; plugging in the mouse makes
        /// it 0x03, so one event carries 0x03 and later passes stay silent until it changes again.
        /// </summary>
        private void ChkFenrotorDevConntTimer_Tick(object sender, EventArgs e)
        {
            FenrotorLDevConntNotifydEventArgs cLedDevNotifyTemp;

            try
            {
                ChkDeviceConnected();
                
                if (ConntState != pre_ConntState)
                {
                    cLedDevNotifyTemp = new FenrotorLDevConntNotifydEventArgs();
                    cLedDevNotifyTemp.FenrotorDev = FenrotorDevice.Unknown;
                    cLedDevNotifyTemp.GConntState = ConntState;
                    // Updated before raising the event, so an exception from a handler, caught
                    // below, does not cause the same change to be reported again.
                    pre_ConntState = ConntState;
                    OnGLDevConntNotify(cLedDevNotifyTemp);
                }
            }//_ enf_try
            catch (Exception ex)
            {
                LogFile.wrLog("[ex742]: ChkFenrotorDevConntTimer_Tick(), " + ex.Message, true);
            }
        }



        #endregion

        #region private part
        private const UInt32 ConntKeyboard = 0x01; // keyboard connected bit
        private const UInt32 ConntMouse = 0x02;    // mouse connected bit

        private UInt32 pre_ConntState; // previous ConntState
        private UInt32 ConntState;     // Connect state
        /// <summary>
        /// Packed colour that ApplyToMX780 reads as 0x00RRGGBB. It is written by both SetLedColor
        /// and SetMX780_Color.
        /// </summary>
        private UInt32 curColor;       // current color.

        private UInt32 KM780Mode;     // set keyboard mode.
        private UInt32 MX780Mode;     // set mouse mode.

        private bool KM780Connected;
        private bool MX780Connected;
 
        /// <summary>
        /// An empty string means no usable mouse path; ApplyToMX780 and TurnOff_MX780 refuse to act
        /// on it.
        /// </summary>
        private string MouseDevPath = "";

        private System.Timers.Timer ChkFenrotorDevConntTimer = new System.Timers.Timer();
        private bool KM780_DllInit;

        /// <summary>
        /// Result of the last HIDFunction.ListForHidDevice call; element 0, the mouse path list, is
        /// the part read here.
        /// </summary>
        private System.Collections.ArrayList[] DeviceTemp;
        
        /// <summary>
        /// Stores the mode first, so ApplyToMX780 sends it together with the current colour.
        /// </summary>
        private bool SetMX780_Mode(uint m)
        {
            MX780Mode = m;
            return ApplyToMX780();
        }//_end_SetMX780_Mode

        private bool SetMX780_Color(uint _c)
        {
            curColor = _c;
            return ApplyToMX780();
        }

        /// <summary>
        /// Splits curColor into bytes and sends the whole LED setup for the stored mode. With
        /// curColor 0x00FF8040, the masks and shifts give R 0xFF, G 0x80 and B 0x40, and the top
        /// byte is ignored. Only modes 0 and 2 are handled; any other mode returns false without
        /// touching the device.
        /// </summary>
        private bool ApplyToMX780()
        {
            bool bRet = true;
            UInt32 R_Value = curColor & 0x00ff0000;
            UInt32 G_Value = curColor & 0x0000ff00;
            UInt32 B_Value = curColor & 0x000000ff;

            if (MouseDevPath == "")
            {
                LogFile.wrLog("[err_545]: ApplyToMX780(), MouseDevPath is null.", true);
                return false;
            }
           
            R_Value = R_Value >> 16;
            G_Value = G_Value >> 8;
           
            try
            {
                switch (MX780Mode)
                {
                    case 0://static mode
                        // Static mode: full brightness, the same colour on DPI groups 1 to 4 and
                        // on the logo, wheel and tail LEDs, and the lighting mode chosen last,
                        // after all colours are in place.
                        InvkMX780Lib.SetBackgroundLightingBrightness(MouseDevPath, (byte)0xff);
                        InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 1, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 2, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 3, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetDPILEDGroupBackgroundColor(MouseDevPath, 4, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetLOGOLEDBackgroundColor(MouseDevPath, 0x00, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetWHEELLEDBackgroundColor(MouseDevPath, 0x00, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetTAILLEDBackgroundColor(MouseDevPath, 0x00, (byte)R_Value, (byte)G_Value, (byte)B_Value);                       
                      
                        InvkMX780Lib.SetLEDLightingMode(MouseDevPath, 0x00);
                        break;
                     
                    case 2://breathing mode
                        // Breathing mode: identical speed values on indices 0 to 3, one breathing
                        // entry per LED group, the current colour on each group, and finally
                        // lighting mode 2.
                        InvkMX780Lib.SetLEDBreathingSpeed(MouseDevPath, 0, 1, 500);
                        InvkMX780Lib.SetLEDBreathingSpeed(MouseDevPath, 1, 1, 500);
                        InvkMX780Lib.SetLEDBreathingSpeed(MouseDevPath, 2, 1, 500);
                        InvkMX780Lib.SetLEDBreathingSpeed(MouseDevPath, 3, 1, 500);
                        InvkMX780Lib.SetDPILEDGroupBreathingNumber(MouseDevPath, 1);
                        InvkMX780Lib.SetLOGOLEDGroupBreathingNumber(MouseDevPath, 1);
                        InvkMX780Lib.SetWHEELLEDGroupBreathingNumber(MouseDevPath, 1);
                        InvkMX780Lib.SetTAILLEDGroupBreathingNumber(MouseDevPath, 1);

                        InvkMX780Lib.SetDPILEDGroupBreathingColor(MouseDevPath, 0, 0xff, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetLOGOLEDGroupBreathingColor(MouseDevPath, 0, 0xff, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetWHEELLEDGroupBreathingColor(MouseDevPath, 0, 0xff, (byte)R_Value, (byte)G_Value, (byte)B_Value);
                        InvkMX780Lib.SetTAILLEDGroupBreathingColor(MouseDevPath, 0, 0xff, (byte)R_Value, (byte)G_Value, (byte)B_Value);

                        InvkMX780Lib.SetLEDLightingMode(MouseDevPath, 0x02);
                        break;
                    default:
                        return false;
                }//_end_switch
            }//_end_try
            catch (Exception ex)
            {
                // Calls sent before the exception stay applied; only the return value reports the
                // failure.
                bRet = false;
                LogFile.wrLog("[ex116]: ApplyToMX780(), " + ex.Message, true);
            }
            return bRet;
        }
        #endregion
    }//_end_FENROTORLedDevCtrlObject

    /// <summary>
    /// Holds one WMI USB entry and cannot be changed after construction. DeviceID is the value
    /// ChkDeviceConnected matches against.
    /// </summary>
    public class USBDeviceInfo
    {
        public USBDeviceInfo(string devID, string pnpDevID, string desc)
        {
            this.DeviceID = devID;
            this.PnpDeviceID = pnpDevID;
            this.Description = desc;
        }
        public string DeviceID { get; private set; }
        public string PnpDeviceID { get; private set; }
        public string Description { get; private set; }
    }

    public class FenrotorLDevConntNotifydEventArgs : EventArgs
    {
        /// <summary>
        /// The timer handler sets this to Unknown.
        /// </summary>
        public FenrotorDevice FenrotorDev { get; set; }
        /// <summary>
        /// Bitmask of ConntKeyboard (0x01) and ConntMouse (0x02) at the moment of the change.
        /// </summary>
        public UInt32 GConntState { get; set; }
    }
}//_end_namespace_LedLib2.ZalleRaLedDevice
