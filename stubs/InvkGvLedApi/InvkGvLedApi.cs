// Stand-in for the graphics-card / cooler / keyboard / mouse LED driver API (InvkGvLedApi), not the
// real driver. The run or test attaches the devices (id and model name); each Set/Apply/Save call
// stores the setting it was given on that device, and the Get calls answer from that state.
using System;
using System.Collections.Generic;
using System.Text;

namespace LedLib2.JalmeVik
{
    public static class InvkGvLedApi
    {
        public const uint OK = 0, FAIL = 1, NOT_AVAILABLE = 2;

        /// <summary>One attached device and what the code wrote to it.</summary>
        public class Device
        {
            public string ModelName = "";
            public int GpuTemp, GpuUsage, FanSpeed, PanelMode, DispItem, FanCount, LedSource, MbLedConnected;
            public readonly Dictionary<int, int> Info = new Dictionary<int, int>();
            public readonly Dictionary<string, object> Settings = new Dictionary<string, object>();
        }

        public static readonly Dictionary<int, Device> Devices = new Dictionary<int, Device>();
        /// <summary>"Function device" for every call that reached the driver, in order.</summary>
        public static readonly List<string> Calls = new List<string>();
        static readonly object sync = new object();

        public static Device Attach(int id, string modelName = "")
        {
            lock (sync)
            {
                if (!Devices.TryGetValue(id, out Device d)) Devices[id] = d = new Device();
                d.ModelName = modelName;
                return d;
            }
        }

        public static void Reset()
        {
            lock (sync) { Devices.Clear(); Calls.Clear(); }
        }

        /// <summary>Device -1 is every attached device.</summary>
        static uint Store(string fn, int id, object cfg)
        {
            lock (sync)
            {
                Calls.Add(fn + " " + id);
                if (id == -1)
                {
                    foreach (Device each in Devices.Values) each.Settings[fn] = cfg;
                    return OK;
                }
                if (!Devices.TryGetValue(id, out Device d)) return NOT_AVAILABLE;
                d.Settings[fn] = cfg;
                return OK;
            }
        }

        /// <summary>Stores the call, then keeps on the device what the Get calls answer with.</summary>
        static uint Store(string fn, int id, object cfg, Action<Device> keep)
        {
            uint r = Store(fn, id, cfg);
            if (r == OK) keep(Get(id));
            return r;
        }

        static uint Read(Device d, ref int value, Func<Device, int> field)
        {
            if (d == null) return NOT_AVAILABLE;
            value = field(d);
            return OK;
        }

        static Device Get(int id)
        {
            lock (sync) return Devices.TryGetValue(id, out Device d) ? d : null;
        }

        /// <summary>Graphics card n (1..4): the first attached id in the 0x10xx + (n-1)*0x100 block.</summary>
        static Device Card(int n)
        {
            lock (sync)
            {
                foreach (KeyValuePair<int, Device> kv in Devices)
                    if ((kv.Key & 0xFF00) == 0x1000 + (n - 1) * 0x100) return kv.Value;
                return null;
            }
        }

        static uint Name(Device d, byte[] buf)
        {
            if (d == null) return NOT_AVAILABLE;
            Array.Clear(buf, 0, buf.Length);
            byte[] b = Encoding.Unicode.GetBytes(d.ModelName);
            Array.Copy(b, buf, Math.Min(b.Length, buf.Length));
            return OK;
        }

        static uint Info(Device d, ref int temp, ref int usage, ref int fan)
        {
            if (d == null) return NOT_AVAILABLE;
            temp = d.GpuTemp; usage = d.GpuUsage; fan = d.FanSpeed;
            return OK;
        }

        static uint Info2(Device d, int type, ref int info)
        {
            if (d == null) return NOT_AVAILABLE;
            d.Info.TryGetValue(type, out info);
            return OK;
        }

        public static int GvLedGetDevicies(ref int count, int[] list)
        {
            lock (sync)
            {
                count = 0;
                foreach (int id in Devices.Keys)
                    if (count < list.Length) list[count++] = id;
                return (int)OK;
            }
        }

        public static uint GvLedSet<T>(int id, T cfg, int save) => Store(save != 0 ? "GvLedSave" : "GvLedSet", id, cfg);
        public static uint GvLedSave<T>(int id, T cfg) => Store("GvLedSave", id, cfg);
        public static uint GvCommLedSet<T>(int id, T cfg) => Store("GvCommLedSet", id, cfg);
        public static uint GvCommLedApply(int id) => Store("GvCommLedApply", id, null);
        public static uint GvVGAN20LedSet<T>(int id, T cfg) => Store("GvVGAN20LedSet", id, cfg);
        public static uint GvVGAN30LedSet<T>(int id, T cfg) => Store("GvVGAN30LedSet", id, cfg);
        public static uint GvVGAN30LedApply(int id) => Store("GvVGAN30LedApply", id, null);
        public static uint GvVGAN30PanelAreaSet<T>(int id, int area, T cfg, uint bkColor) => Store("GvVGAN30PanelAreaSet" + area, id, cfg);
        public static uint GvN30WATERLedSet<T>(int id, T cfg) => Store("GvN30WATERLedSet", id, cfg);
        public static uint GvN30WATERLedApply<T>(int id, T cfg) => Store("GvN30WATERLedApply", id, cfg);
        public static uint GvN307SelteviaLedSet<T>(int id, T cfg) => Store("GvN307SelteviaLedSet", id, cfg);
        public static uint GvN307SelteviaLedApply<T>(int id, T cfg) => Store("GvN307SelteviaLedApply", id, cfg);
        public static uint Gv208SAORUSXLedSet<T>(int id, T cfg) => Store("Gv208SAORUSXLedSet", id, cfg);
        public static uint Gv208SAORUSXLedApply<T>(int id, T cfg) => Store("Gv208SAORUSXLedApply", id, cfg);
        public static int Gv208TIXEBLedSet<T>(int id, T cfg) => (int)Store("Gv208TIXEBLedSet", id, cfg);
        public static int Gv208TIXEBLedApply<T>(int id, T cfg) => (int)Store("Gv208TIXEBLedApply", id, cfg);
        public static int GvKKBLedSet<T>(int id, T cfg) => (int)Store("GvKKBLedSet", id, cfg);
        public static int GvKKBLedApply<T>(int id, T cfg) => (int)Store("GvKKBLedApply", id, cfg);
        public static uint GvM5LedSet<T>(int id, T cfg) => Store("GvM5LedSet", id, cfg);
        public static uint GvM5LedApply<T>(int id, T cfg) => Store("GvM5LedApply", id, cfg);
        public static int GvATC800LedSet<T>(int id, T cfg) => (int)Store("GvATC800LedSet", id, cfg);
        public static uint GvATC800Monitor(int id, int on, int range, int ledCount) => Store("GvATC800Monitor", id, new[] { on, range, ledCount });
        public static uint GvAIOLedSet<T>(int id, T cfg) => Store("GvAIOLedSet", id, cfg);
        public static uint GvAIOV2LedSet<T>(int id, T cfg) => Store("GvAIOV2LedSet", id, cfg);
        public static int GvAC700GLedSet<T>(int id, T cfg) => (int)Store("GvAC700GLedSet", id, cfg);
        public static int GvAC700GLedApply<T>(int id, T cfg) => (int)Store("GvAC700GLedApply", id, cfg);

        public static uint GvAIOPanelSet(int id, int mode, int sp, int bri, uint color1, uint color2) => Store("GvAIOPanelSet", id, new object[] { mode, sp, bri, color1, color2 }, d => d.PanelMode = mode);
        public static uint GvAIOV2PanelSet(int id, int mode, uint color1, uint color2) => Store("GvAIOV2PanelSet", id, new object[] { mode, color1, color2 }, d => d.PanelMode = mode);
        public static uint GvP1200WPanelSet(int id, int mode) => Store("GvP1200WPanelSet", id, mode, d => d.PanelMode = mode);
        public static uint GvAIOV2LedFanCountSet(int id, int count) => Store("GvAIOV2LedFanCountSet", id, count, d => d.FanCount = count);
        public static uint GvAC700GSetLedSource(int id, int source) => Store("GvAC700GSetLedSource", id, source, d => d.LedSource = source);

        public static uint GvVGAN30GetPanelMode(int id, ref int mode, ref int item)
        {
            Device d = Get(id);
            if (d == null) return NOT_AVAILABLE;
            mode = d.PanelMode; item = d.DispItem;
            return OK;
        }

        public static uint GvAIOV2GetPanelMode(int id, ref int mode, ref int item) => GvVGAN30GetPanelMode(id, ref mode, ref item);

        public static uint GvP1200WGetPanelMode(int id, ref int mode)
        {
            int item = 0;
            return GvVGAN30GetPanelMode(id, ref mode, ref item);
        }

        public static uint GvAIOV2LedFanCountGet(int id, ref int count) => Read(Get(id), ref count, d => d.FanCount);
        public static uint GvAC700GGetLedSource(int id, ref int source) => Read(Get(id), ref source, d => d.LedSource);
        public static uint GvAC700GCheckMBLed(int id, ref int connected) => Read(Get(id), ref connected, d => d.MbLedConnected);

        public static uint GvLedGetVgaModelName(byte[] name) => Name(Card(1), name);
        public static uint GvLedGetVgaModelNameCard2(byte[] name) => Name(Card(2), name);
        public static uint GvLedGetVgaModelNameCard3(byte[] name) => Name(Card(3), name);
        public static uint GvLedGetVgaModelNameCard4(byte[] name) => Name(Card(4), name);
        public static uint GvLedGetAIOModelName(int id, byte[] name) => Name(Get(id), name);
        public static uint GvLedGetAIOV2ModelName(int id, byte[] name) => Name(Get(id), name);
        public static uint GvLedGetVgaInfo(ref int temp, ref int usage, ref int fan) => Info(Card(1), ref temp, ref usage, ref fan);
        public static uint GvLedGetVgaInfoCard2(ref int temp, ref int usage, ref int fan) => Info(Card(2), ref temp, ref usage, ref fan);
        public static uint GvLedGetVgaInfo2(int type, ref int info) => Info2(Card(1), type, ref info);
        public static uint GvLedGetVgaInfo2Card2(int type, ref int info) => Info2(Card(2), type, ref info);
    }
}
