using LedLib2.IT8297;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LedLib2.LedDevsUseIT8295
{
    /// <summary>
    /// SELTEVIA LED monitors Manager
    /// </summary>
    public class SelteviaMonitorCollection
    {
        /// <summary>The dev support quantity
        /// </summary>
        public int DevicesCount { get; private set; }

        /// <summary>All LED monitors on the system 
        /// </summary>
        public List<MonitorLED> lstMonitor = new List<MonitorLED>();

        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_INVALID_OPERATION = 4317;


        /// <summary>
        /// Filled by GetConnectedList on each enumeration; index i lines up with MyReportLength[i].
        /// </summary>
        private Connected_Devices[] cDevs;

        /// <summary>The Hid device vid to used in SELTEVIA LED monitors
        /// </summary>
        private ushort m_vid = 0x048D;

        /// <summary>The Hid device pid to used in SELTEVIA LED monitors
        /// </summary>
        private ushort m_pid = 0x8295;

        /// <summary>The Hid device usage to used in SELTEVIA LED monitors
        /// </summary>
        private ushort devUp = 0xFF89;

        /// <summary>The main HID report ID of the LED Monitor.
        /// </summary>
        private byte m_reportId = 0xCC;

        /// <summary>Current path for checking optional functions and whether it contains variables, etc.
        /// </summary>
		private string CurrentPath = "";

        /// <summary>The Hid report length in this devices inuse
        /// </summary>
        private HID_ReportByteLengt[] MyReportLength = new HID_ReportByteLengt[256];


        /// <summary>Constructor of SELTEVIA LED monitor Manager
        /// </summary>
        /// <param name="_cur_path">Used to check path of extend options</param>
        public SelteviaMonitorCollection(string _cur_path)
        {
            DevicesCount = 0;
			CurrentPath = _cur_path;
		}

		/// <summary>Use it if you want to connect to target device.
		/// </summary>
		public void EnumrateDevices()
        {
            // Scan the devices by related vid, pid.
            int devCount = InvkGHidApi.ConnectDevice(m_vid, m_pid, devUp, m_reportId, MyReportLength);
            // Reset before the scan so the count only reflects monitors found this time; if none
            // are found, the old list stays but DevicesCount is 0.
            DevicesCount = 0;

            /// Connected..
            if (devCount > 0)
            {
                /// Clear the existing instance
                if (lstMonitor.Count > 0)
                {
                    lstMonitor.Clear();
                }

                /// Allocate the list_dev_num_mcu array with the size of devCount.  
                cDevs = new Connected_Devices[devCount];

                /// Get HID devices information..
                InvkGHidApi.GetConnectedList(m_vid, m_pid, cDevs);

                // Only entries whose device type is Monitor get a handle; the others return -1 and
                // are skipped, so lstMonitor can be shorter than devCount.
                for (int idx = 0; idx < devCount; idx++)
                {
                    /// 初始化Led Monitor ...
                    int hDev = GetMonitorHandle(idx);

                    if (hDev != -1)
                    {
                        ///建立Led Monitor,實際上Combine二個MCU
                        MonitorLED _monitor = new MonitorLED((byte)hDev, MyReportLength[idx].FeatureLength, CurrentPath);
                        lstMonitor.Add(_monitor);
                        DevicesCount = DevicesCount + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 啟動單一模式
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="iColor"></param>
        /// <param name="speed"></param>
        /// <param name="Brightness"></param>
        /// <returns></returns>
        public uint SetLedEffect(LMode_8297 mode, int iColor, int speed, int Brightness,
            int Divisions = -1, bool bApplyNow = false)
        {
            uint res = ERROR_SUCCESS;

            // With no monitors, nothing is sent and ERROR_INVALID_OPERATION is returned.
            if (DevicesCount < 1) { return ERROR_INVALID_OPERATION; }

            if (Divisions == -1)
            {
                ///全部LED
                foreach (MonitorLED v in lstMonitor)
                {
                    // When applied to all monitors, each gets the effect with apply-now set, and
                    // only the last monitor's result is returned.
                    res = v.SetLedEffect(mode, iColor, speed, Brightness, -1, true);
                }
            }
            else
            {
                // Each monitor has two MCU zones, so a division number maps to monitor Divisions /
                // 2 and zone Divisions % 2; for example, division 5 is monitor 2, zone 1.
                // Divisions past the last monitor throw.
                int mnt_idx = Divisions / 2;
                int mcu_idx = Divisions % 2;
                // A single zone is only staged here (apply-now false); call Apply to send it.
                res = lstMonitor[mnt_idx].SetLedEffect(mode, iColor, speed, Brightness, mcu_idx, false);
            }

            return res;
        }

        /// <summary>
        /// Applies the staged settings on every monitor; only the last monitor's result is
        /// returned, and with no monitors it returns ERROR_SUCCESS.
        /// </summary>
        public uint Apply(int iApplyBit)
        {
            uint res = ERROR_SUCCESS;

            foreach (MonitorLED v in lstMonitor)
            {
                res = v.Apply(iApplyBit);
            }

            return res;
        }

        /// <summary>
        /// Logs the device type at idx and returns its device number only for a Monitor, otherwise
        /// -1.
        /// </summary>
        int GetMonitorHandle(int idx)
        {
            String sMsg = "";

            switch (cDevs[idx].device)
            {
                case McuOnDevice.Demo:                  /// Demo Application:
                    sMsg = string.Format("[msg_744]: idx = {0}, device = Demo.", idx);
                    break;
                case McuOnDevice.Motherboard:           /// Motherboard (need to connect with Monitor)
                    sMsg = string.Format("[msg_744]: idx = {0}, device = Motherboard.", idx);
                    break;
                case McuOnDevice.LEDBox:                /// LED Box 
                    sMsg = string.Format("[msg_744]: idx = {0}, device = LEDBox.", idx);
                    break;
                case McuOnDevice.Monitor:               /// LED Monitor:
                    sMsg = string.Format("[msg_744]: idx = {0}, device = Monitor.", idx);
                    break;
                case McuOnDevice.Others:                /// Others
                    sMsg = string.Format("[msg_744]: idx = {0}, device = Others.", idx);
                    break;
                default:
                    sMsg = string.Format("[msg_744]: idx = {0}, device = Unknown IT8295 device.", idx);
                    break;
            }

            LogFile.wrLog(sMsg, true);

            // Get device number...
            if (cDevs[idx].device == McuOnDevice.Monitor)
            {
                return (int)cDevs[idx].devNum;
            }

            return -1;
        }
    }
}
