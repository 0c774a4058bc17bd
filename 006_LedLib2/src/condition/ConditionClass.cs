using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace LedLib2.condition
{
    /// <summary>
    /// System values the condition modes follow: CPU usage, CPU and system temperature, CPU fan,
    /// the memory modules (SPD), the LAN link speed, the SATA mode and the memory state. The
    /// values come from Windows (performance counters, WMI, registry); bInitHMSucc tells whether
    /// the hardware monitor answered.
    /// </summary>
    public class ConditionClass
    {
        public bool bInitHMSucc { get; private set; }
        public bool bSPDReady { get; private set; }
        public List<RamModuleInfo> lstRaModu { get; private set; } = new List<RamModuleInfo>();
        public int iCpuUsage { get; private set; }
        public int iCpuTemp { get; private set; }
        public int iSysTemp { get; private set; }
        public int iCpuFanSpeed { get; private set; }

        private PerformanceCounter cpuCounter;
        private System.Timers.Timer cpuTimer;
        private System.Timers.Timer hwmTimer;
        private uint memSpeed, memConfiguredSpeed;

        public ConditionClass()
        {
            try
            {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT Manufacturer, PartNumber, Speed, ConfiguredClockSpeed FROM Win32_PhysicalMemory"))
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        lstRaModu.Add(new RamModuleInfo(Convert.ToString(mo["Manufacturer"]).Trim(), Convert.ToString(mo["PartNumber"]).Trim()));
                        memSpeed = Convert.ToUInt32(mo["Speed"] ?? 0u);
                        memConfiguredSpeed = Convert.ToUInt32(mo["ConfiguredClockSpeed"] ?? 0u);
                    }
                }
                bSPDReady = lstRaModu.Count > 0;
                ReadHwMonitor();
                bInitHMSucc = true;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex901]: ConditionClass(), " + ex.Message, true);
                bInitHMSucc = false;
            }
        }

        /// <summary>
        /// Starts sampling the CPU usage once a second; false when the counter is not there.
        /// </summary>
        public bool StartCpuUsageTimer()
        {
            try
            {
                if (cpuCounter == null) cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                if (cpuTimer == null)
                {
                    cpuTimer = new System.Timers.Timer(1000);
                    cpuTimer.Elapsed += (s, e) => iCpuUsage = (int)cpuCounter.NextValue();
                    cpuTimer.Start();
                }
                return true;
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex902]: StartCpuUsageTimer(), " + ex.Message, true);
                return false;
            }
        }

        /// <summary>
        /// Starts reading the temperatures and the CPU fan every two seconds.
        /// </summary>
        public bool StartHwMonitor()
        {
            if (hwmTimer == null)
            {
                hwmTimer = new System.Timers.Timer(2000);
                hwmTimer.Elapsed += (s, e) => ReadHwMonitor();
                hwmTimer.Start();
            }
            return bInitHMSucc;
        }

        private void ReadHwMonitor()
        {
            try
            {
                List<int> temps = new List<int>();
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\WMI", "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"))
                {
                    foreach (ManagementObject mo in mos.Get())
                        temps.Add((int)(Convert.ToDouble(mo["CurrentTemperature"]) / 10 - 273.15));
                }
                if (temps.Count > 0)
                {
                    iCpuTemp = temps.Max();
                    iSysTemp = temps.Min();
                }
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT DesiredSpeed FROM Win32_Fan"))
                {
                    foreach (ManagementObject mo in mos.Get())
                        iCpuFanSpeed = Convert.ToInt32(mo["DesiredSpeed"] ?? 0);
                }
            }
            catch (Exception ex)
            {
                LogFile.wrLog("[ex903]: ReadHwMonitor(), " + ex.Message, false);
            }
        }

        /// <summary>
        /// Speed of the fastest wired link that is up, as "N Mbps" or "N Gbps"; "No connection" when none is.
        /// </summary>
        public string ShowInterfaceSpeedAndQueue()
        {
            long speed = 0;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    speed = Math.Max(speed, ni.Speed);
            }
            if (speed <= 0) return "No connection";
            if (speed >= 1000000000) return (speed / 1000000000) + " Gbps";
            return (speed / 1000000) + " Mbps";
        }

        /// <summary>
        /// AHCI or RAID by the storage driver that starts with Windows, else IDE.
        /// </summary>
        public string GetSATAMode()
        {
            if (ServiceStarts("iaStorAC") || ServiceStarts("iaStorAVC") || ServiceStarts("iaStorV") || ServiceStarts("rcraid")) return "RAID";
            if (ServiceStarts("storahci")) return "AHCI";
            return "IDE";
        }

        private static bool ServiceStarts(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + name))
            {
                return key != null && Convert.ToInt32(key.GetValue("Start", 4)) == 0;
            }
        }

        /// <summary>
        /// XMP when the memory runs at its rated (above JEDEC 2666) speed, overclocked when it runs
        /// faster than rated, else normal.
        /// </summary>
        public MEMORY_STATE GetMemoryState()
        {
            if (memConfiguredSpeed > memSpeed && memSpeed > 0) return MEMORY_STATE.Overclock;
            if (memConfiguredSpeed > 2666) return MEMORY_STATE.XmpOn;
            return MEMORY_STATE.Normal;
        }
    }
}
