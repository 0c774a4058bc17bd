/*
 * Finds the dongles among connected HID devices and forwards LED effect, apply and calibration
 * calls to them. EnumrateDevices queries two vendor/product id pairs through InvkGHidApi and keeps
 * only entries whose device type is UsbDongle. It stores one UsbDongleLed per dongle in
 * lstUsbDongleLed, with the first query's dongles ahead of the second's. The other public methods
 * address dongles by their index in that list, so EnumrateDevices must run first. LogFile writes
 * messages to the Application event log and appends them to a log file if one exists.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using LedUsbDongle.LORDEVIA;
using LedUsbDongle.UsbDongleLORDEVIA;
namespace LedUsbDongle
{
    public class LedUsbDongle
    {
        #region Success & Error Code Definition
        /// <summary>
        /// These are the return codes of SetLedEffect; ERROR_INVALID_OPERATION comes back when no
        /// dongle was found or the index is past the end of the list.
        /// </summary>
        internal const UInt32 ERROR_SUCCESS           = 0;
        internal const UInt32 ERROR_INVALID_OPERATION = 0x000010DD;
        #endregion

        #region Gloal Data Define
        /// <summary>
        /// Counts the dongles kept by the last EnumrateDevices call, which always equals
        /// lstUsbDongleLed.Count.
        /// </summary>
        public Int32 iDevicesCount { get; private set; }

        /// <summary>
        /// Ids for the first query; the _5702 fields below are used by the second query, which runs
        /// afterwards.
        /// </summary>
        UInt16 m_vid = 0x0414, m_pid = 0x0001, devUp = 0xff89;
        UInt16 m_vid_5702 = 0x0414, m_pid_5702 = 0xa100, devUp_5702 = 0xff89;
        byte m_reportId = 0xcc;
        int start_idx = -1;
        String m_strCurrentPath = "";
        /// <summary>
        ///  8295 structure to hold all connection devices
        /// </summary>
        Connected_Devices[] cDevs;

        List<UsbDongleLed> lstUsbDongleLed = new List<UsbDongleLed>();
        /// <summary>
        /// Passed to both ConnectDevice calls, then read back by device index to get each dongle's
        /// feature report length.
        /// </summary>
        HID_ReportByteLengt[] MyReportLength = new HID_ReportByteLengt[256];

        #endregion


        #region Public Methods

        public LedUsbDongle(String strCurrentPath)
        {
            iDevicesCount = 0;

            m_strCurrentPath = strCurrentPath;
        }
        /// <summary>
        /// Enumerates the devices.
        /// </summary>
        /// <returns>Int32.</returns>
        public Int32 EnumrateDevices()
        {
            // ...........old Usb-dongle first ............
            int count = InvkGHidApi.ConnectDevice(m_vid, m_pid, devUp, m_reportId, MyReportLength);
            // The reset happens only here, after the first query, so a repeated call rebuilds the
            // list from scratch instead of appending to it.
            iDevicesCount = 0;
            lstUsbDongleLed.Clear();
            if (count > 0)
            {
                // The list was cleared above, so no dongles from an earlier call stay in the list.
                if (lstUsbDongleLed.Count > 0)
                {
                    lstUsbDongleLed.Clear();
                }
                // cDevs must hold the current query's list before the loop starts, because
                // GetMonitorHandle reads it by index.
                cDevs = new Connected_Devices[count];
                InvkGHidApi.GetConnectedList(m_vid, m_pid, cDevs);
                for (int i = 0; i < count; i++)
                {
                    // Entries that are not dongles give -1 and are skipped, so list positions can
                    // differ from device indexes. For example, a Motherboard followed by a
                    // UsbDongle gives one list entry at position 0 for device index 1.
                    var monitor_handle = GetMonitorHandle(i);
                    if (monitor_handle != -1)
                    {
                        var _dongle = new UsbDongleLed((byte)monitor_handle, MyReportLength[i].FeatureLength, m_strCurrentPath);
                        lstUsbDongleLed.Add(_dongle);
                        iDevicesCount++;
                    }


                }

            }



            // ...........new 5702 Usb-dongle second ............
            int count_5702 = 0;
            count_5702 = InvkGHidApi.ConnectDevice(m_vid_5702, m_pid_5702, devUp_5702, m_reportId, MyReportLength);
            if (count_5702 > 0)
            {
                // This replaces the first query's list, which is not read again once its loop has
                // finished.
                cDevs = new Connected_Devices[count_5702];
                InvkGHidApi.GetConnectedList(m_vid_5702, m_pid_5702, cDevs);
                for (int i = 0; i < count_5702; i++)
                {
                    var monitor_handle = GetMonitorHandle(i);
                    if (monitor_handle != -1)
                    {
                        // Dongles of the second type also receive their vendor and product ids.
                        var _dongle = new UsbDongleLed((byte)monitor_handle, MyReportLength[i].FeatureLength, m_strCurrentPath, m_vid_5702,
                            m_pid_5702);
                        lstUsbDongleLed.Add(_dongle);
                        iDevicesCount++;
                    }


                }
            }

            // This is the sum over both queries; for example, two older dongles and one newer one
            // give 3, and the newer one sits at index 2.
            return iDevicesCount;
        }

        /// <summary>
        /// Sets the led effect.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="iColor">Color of the i.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="Brightness">The brightness.</param>
        /// <param name="Divisions">The divisions.</param>
        /// <param name="bApplyNow">if set to <c>true</c> [b apply now].</param>
        /// <returns>UInt32.</returns>
        public UInt32 SetLedEffect(LedUsbDongleMode_8297 mode, Int32 iColor, Int32 speed, Int32 Brightness,
            Int32 Divisions = -1, bool bApplyNow = false)
        {
            UInt32 sucBit = 0;
            if (iDevicesCount < 1)
                return ERROR_INVALID_OPERATION;


            // With -1, every dongle gets the effect with the last argument set to true, and only
            // the last dongle's result is returned.
            if (Divisions == -1)
            {
                foreach (UsbDongleLed _led in lstUsbDongleLed)
                {
                    sucBit = _led.SetLedEffect(mode, iColor, speed, Brightness, -1, true);
                }
            }
            else
            {
                // Otherwise Divisions counts two groups per dongle: 3 goes to dongle 1, group 1,
                // and 4 goes to dongle 2, group 0.
                int _Group = Divisions/2;
                int _Grouparray = Divisions%2;
                sucBit = lstUsbDongleLed[_Group].SetLedEffect(mode, iColor, speed, Brightness, _Grouparray, false);
            }

            return sucBit;
        }

        /// <summary>
        /// Passing dongle_index selects this overload. With exactly six arguments the first
        /// overload is chosen instead, because it needs no default value filled in.
        /// </summary>
        public UInt32 SetLedEffect(LedUsbDongleMode_8297 mode, Int32 iColor, Int32 speed, Int32 Brightness,
          Int32 Divisions = -1, bool bApplyNow = false, int dongle_index = 0)
        {
            UInt32 sucBit = 0;
            if (iDevicesCount < 1 || dongle_index >= iDevicesCount)
                return ERROR_INVALID_OPERATION;


            if (Divisions == -1)
            {
                sucBit = lstUsbDongleLed[dongle_index].SetLedEffect(mode, iColor, speed, Brightness, -1, true);
              
            }
            else
            {
                // When a Divisions value is given, the dongle comes from Divisions / 2, and
                // dongle_index only takes part in the range check above.
                int _Group = Divisions / 2;
                int _Grouparray = Divisions % 2;
                sucBit = lstUsbDongleLed[_Group].SetLedEffect(mode, iColor, speed, Brightness, _Grouparray, false);
            }

            return sucBit;
        }

        /// <summary>
        /// Applies the Setting.
        /// </summary>
        /// <returns>UInt32.</returns>
        public UInt32 Apply(Int32 iApplyBit)
        {

            // With no dongles the loop does not run and 0 (ERROR_SUCCESS) is returned; otherwise
            // the last dongle's result is returned.
            UInt32 sucBit = 0;
            foreach (UsbDongleLed _led in lstUsbDongleLed)
            {
                sucBit = _led.Apply(iApplyBit);
            }

            return sucBit;
        }


        /// <summary>
        /// Passes iVal to dongle iNum as calibration step 1, matching RGB_Calibration_Step_1. An
        /// index at or past iDevicesCount returns without any effect.
        /// </summary>
        public void GetStep1Value(Int32 iNum, Int32 iVal)
        {
            if (iDevicesCount < 1 || iNum >= iDevicesCount)
                return;

            lstUsbDongleLed[iNum].GetCalibrationValue(1, iVal);
        }

        public void GetStep2Value(Int32 iNum, Int32 iVal)
        {
            if (iDevicesCount < 1 || iNum >= iDevicesCount)
                return;

            lstUsbDongleLed[iNum].GetCalibrationValue(2, iVal);
        }

        public void GetStep3Value(Int32 iNum, Int32 iVal)
        {
            if (iDevicesCount < 1 || iNum >= iDevicesCount)
                return;

            lstUsbDongleLed[iNum].GetCalibrationValue(3, iVal);
        }
        /// <summary>
        /// Step_1 prepares the dongle: it clears parameters, sets static mode with color 0, calls
        /// SetCalibrationDivis(5) and sets pin define 0, then shows red. Step_2 and Step_3 only
        /// change the color shown. None of these methods checks iNum, so an index outside the list
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void RGB_Calibration_Step_1(Int32 iNum)
        {
            lstUsbDongleLed[iNum].ClearIT8297Parameter(0);
            lstUsbDongleLed[iNum].SetLedEffect(LedUsbDongleMode_8297.Static, 0, -1, -1, -1, true);
            lstUsbDongleLed[iNum].SetCalibrationDivis(5);
            lstUsbDongleLed[iNum].SetStripPinDefine(0);
            lstUsbDongleLed[iNum].CalibrateShowColor(Color.Red);
        }
        public void RGB_Calibration_Step_2(Int32 iNum)
        {
            lstUsbDongleLed[iNum].CalibrateShowColor(Color.Green);
        }
        public void RGB_Calibration_Step_3(Int32 iNum)
        {
            lstUsbDongleLed[iNum].CalibrateShowColor(Color.Blue);
        }

        public void Calibration_Finish(Int32 iNum)
        {
            lstUsbDongleLed[iNum].SetStripPinDefine(1);	//Use Group0, Group1 pin.
            // Saving comes after pin define 1 is restored, so the saved setting is made with the
            // Group0 and Group1 pins in use.
            lstUsbDongleLed[iNum].SaveSetting();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the monitor handle.
        /// </summary>
        /// <param name="idx">The index.</param>
        /// <returns>System.Int32.</returns>
        private Int32 GetMonitorHandle(int idx)
        {
            string msg = "";
            
            // The switch only picks the log text; the return value depends on the device type
            // alone.
            switch (cDevs[idx].device)
            {
                case McuDeviceType.Demo:
                    msg = (string.Format("[msg_744]: idx = {0}, device = Demo.", idx));
                    break;
                case McuDeviceType.Motherboard:
                    msg = (string.Format("[msg_744]: idx = {0}, device = Motherboard.", idx));
                    break;
                case McuDeviceType.LEDBox:
                    msg = (string.Format("[msg_744]: idx = {0}, device = LEDBox.", idx));
                    break;
                case McuDeviceType.Monitor:
                    msg = (string.Format("[msg_744]: idx = {0}, device = Monitor.", idx));
                    break;
                case McuDeviceType.Others:
                    msg = (string.Format("[msg_744]: idx = {0}, device = Others.", idx));
                    break;
                case McuDeviceType.UsbDongle:
                    msg = (string.Format("[msg_744]: idx = {0}, device = UsbDongle.", idx));
                    break;
                default:
                    msg = (string.Format("[msg_744]: idx = {0}, device = Unknown IT8295 device.", idx));
                    break;
            }
			LogFile.wrLog(msg);
            return cDevs[idx].device == McuDeviceType.UsbDongle ? cDevs[idx].devNum : -1;

        }

        #endregion

    }
    #region use  EventLog instead of wrLog in UsbDongleLed 20231002
    /// <summary>
    /// A static log sink shared by the whole library. m_Name names the event source and prefixes
    /// each file line, and m_logfile is the optional file path.
    /// </summary>
    public static class LogFile
    {
        static public string m_Name = "LedUsbDongleMode";
        static public string m_logfile = "";

        /// <summary>
        /// Entries are written under the event source named after the library that calls this.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void IntialFileName() => m_Name = System.Reflection.Assembly.GetCallingAssembly().GetName().Name;

        /// <summary>
        /// bShowMsg gates only the event log; the file write below happens whether it is true or
        /// false.
        /// </summary>
        public static void wrLog(string log, bool bShowMsg=true)
        {
            // Create the source, if it does not already exist.
            if (bShowMsg)
            {
                string sSource = m_Name;
                string sLog = "Application";

                // CreateEventSource needs administrative rights; if the source cannot be checked
                // or created, the event log write is skipped.
                bool bSourceReady = false;
                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(sSource))
                        System.Diagnostics.EventLog.CreateEventSource(sSource, sLog);
                    bSourceReady = true;
                }
                catch (Exception)
                {
                }

                if (bSourceReady)
                try
                {
                    System.Diagnostics.EventLog.WriteEntry(sSource, log, System.Diagnostics.EventLogEntryType.Information);

                }
                catch (Exception e)
                {
                    // When writing the message fails, one entry carrying the exception text is
                    // written in its place.
                    System.Diagnostics.EventLog.WriteEntry(sSource, "Write eventlog fail - " + e.Message, System.Diagnostics.EventLogEntryType.Information);
                }

            }
            // The file is appended to only if it already exists; it is never created here. Each
            // line holds m_Name, a tab, the time as MM/dd/yyyy HH:mm:ss, " - ", and the message.
            if (m_logfile != null && m_logfile != "" && System.IO.File.Exists(m_logfile))
            {
                try
                {
                    System.IO.FileStream fs = new System.IO.FileStream(m_logfile, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                    DateTime dateTime = DateTime.Now;
                    string logwr = string.Format("{0}\t{1:MM/dd/yyyy HH:mm:ss} - {2}", m_Name, dateTime, log);
                    sw.WriteLine(logwr);
                    sw.Close();
                    fs.Close();
                }
                catch (Exception)
                {
                }
            }
        }
        
    }
    #endregion
}
