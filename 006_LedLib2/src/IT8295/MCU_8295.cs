/*
 * Drives an on-board LED controller over SMBus at slave address 0xD0. It keeps one settings record
 * per lighting division in lstSData, marshals the records into a byte image, writes that image in
 * 32-byte blocks, then commits it through register 0x17. The public setters edit lstSData under
 * lockObj and mostly finish with ApplySetting, or with write_to_mcu followed by Apply.
 * GetFWVersion should run first, because it fills the static version flags that the strip pin map
 * and the LED array depend on. Scene sequences and software flash bursts run on background tasks
 * and on FlashTimer, and they reuse the same setters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using LedLib2.LED_V4;
using System.Timers;

namespace LedLib2.IT8295
{
    /// <summary>
    /// An instance is only usable if the constructor runs to its end. The early return leaves
    /// lstSData null and NumOfDivs at -1, and most methods test for one of these and return
    /// ERROR_INVALID_OPERATION.
    /// </summary>
    public class MCU_8295
    {
        /// <summary>
        /// Shared by all instances. GetFWVersion first sets it to None and then sets it to Ver1 for
        /// three specific firmware versions. SetLedArray refuses every state except Ver1.
        /// </summary>
        public static ArrayCtrl LedArrayCtrl { get; private set; }
        /// <summary>
        /// Maps a 0–9 level to the MaxBrightness byte sent to the controller: level 0 gives 15 and
        /// level 9 gives 100. Every brightness path indexes this table, so levels must be validated
        /// or clamped to 0–9 first.
        /// </summary>
        public static byte[] LedBrightness = new byte[] { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
        /// <summary>
        /// Version class chosen by GetFWVersion from the raw firmware value, from 1 to 5. It stays
        /// -1 until a read succeeds, and also when the value falls outside 0x10000–0x3FFFF.
        /// </summary>
        public static int it8295_fw_ver = -1;
        public static bool bSpXmlLoaded = false;
        /// <summary>
        /// Static, so it is shared by all instances. GetFWVersion sets it for version classes 1, 2
        /// and 5 and never clears it.
        /// </summary>
        public static bool bNeedPatchFlash = false;
        public LMode_8295 RunningMode { get; private set; }
        /// <summary>
        /// The setter stores the value without clamping and at once re-times every animated
        /// division through SetSpeed. The value becomes a row index into the LEDTiming tables, so
        /// it must stay in 0–9.
        /// </summary>
        public int LSpeed { get { return speed; } set { speed = value; SetSpeed(); } }
        /// <summary>
        /// Raw firmware value from the last successful GetFWVersion, shared by all instances.
        /// Set_RGBStripLight_PinDefine reads it to choose how many pin-map bytes to send, and it
        /// falls back to 16 while this is still 0.
        /// </summary>
        private static uint uFWVer = 0;

        /// <summary>
        /// Return codes used throughout. Callers compare results against ERROR_SUCCESS, and the
        /// InvkSMBCtrl calls are checked against the same value.
        /// </summary>
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_INVALID_OPERATION = 0x000010dd;
        internal const byte IT2958_slvAddr = 0xD0;
        /// <summary>
        /// Byte image of lstSData as last marshalled. ApplySetting and write_to_mcu rebuild it.
        /// FlashAction(1) and PatchFlashTask resend it to turn the LEDs back on.
        /// </summary>
        private byte[] arr;
        /// <summary>
        /// Image of the default records built in the constructor. FlashAction(0) sends it as the
        /// "off" frame of a software flash.
        /// </summary>
        private byte[] off_arr;
        /// <summary>
        /// Image built by PrepareFlashPatch, with every division set to Static and its colour bits
        /// cleared. PatchFlashTask alternates it with arr.
        /// </summary>
        private byte[] patchArr;
        /// <summary>
        /// Dummy byte passed by reference to MCU_Rw, which needs a reference argument even when
        /// nothing is read back.
        /// </summary>
        private byte pNull;
        /// <summary>
        /// Target register for each 32-byte block. Block i of the image goes to RegIndex[i], so
        /// with five entries an image of up to five blocks (NumOfDivs up to 11) has a register for
        /// every block.
        /// </summary>
        private byte[] RegIndex = new byte[] {0x20, 0x22, 0x24, 0x26, 0x28};
        /// <summary>
        /// Default pin-map bytes, read as five groups of four, one group per calibratable division
        /// starting at division 4. GetCalibrationValue copies from it, and
        /// Set_RGBStripLight_PinDefine(0) writes it back to the controller.
        /// </summary>
        private byte[] defValueArry = new byte[] {2, 1, 0, 3, 2, 1, 0, 3, 0, 1, 2, 3, 0, 2, 1, 3, 0, 2, 1, 3};
        private byte[] defValueArry1 = new byte[] {0, 1, 2, 3, 2, 1, 0, 3, 0, 1, 2, 3, 0, 2, 1, 3, 0, 1, 2, 3};
        private byte[] defValueArry_for_AX470 = new byte[] { 2, 1, 0, 3, 2, 1, 0, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 2, 1, 3 };
        /// <summary>
        /// Working pin map that calibration edits. Set_RGBStripLight_PinDefine(1) writes it to
        /// register 0x19 and then saves it through register 0x1E.
        /// </summary>
        private byte[] LedStripSetting = new byte[] { 2, 1, 0, 3, 2, 1, 0, 3, 0, 1, 2, 3, 0, 2, 1, 3, 0, 2, 1, 3 };
        /// <summary>
        /// Patch flash timing in milliseconds, computed by PrepareFlashPatch: T1 is the "on" span
        /// (wTime_base1 × CtrlVal0) and T2 is the remainder of the wTime_base2 cycle.
        /// </summary>
        private int iPatchT1;
        private int iPatchT2;
        /// <summary>
        /// Software flash timing, filled by PrepareFlashPatch2 from division 0: on time, off time,
        /// the pause after each burst, and the number of pulses per burst (iFlashCount).
        /// </summary>
        private int iFlashOnTime;
        private int iFlashOffTime;
        private int iFlashCycleTime;
        /// <summary>
        /// Level from 0 to 9 once SetBrightness or StartTransition has run. The initial 100 is out
        /// of range, so until then the setters fall back to LedBrightness[9].
        /// </summary>
        private byte bright_level = 100;
        /// <summary>
        /// Division count after the constructor's 9-to-10 adjustment. Halved, it gives the number
        /// of 32-byte blocks sent per update; for example, 10 divisions give 5 blocks.
        /// </summary>
        private int NumOfDivs = -1;
        /// <summary>
        /// Size of the marshalled image (record count × structSize). It is fixed at construction
        /// because lstSData never changes length.
        /// </summary>
        private int setting_ary_size;
        /// <summary>
        /// Bits 20–23 of the LED id. The Wave branches use it to decide which divisions animate and
        /// which are turned to static black.
        /// </summary>
        private uint mLedFuncType;
        private uint mLedId;
        /// <summary>
        /// Division selected for colour calibration. It stays -1 until SetCalibrationDivis is
        /// called, and GetCalibrationValue and Show_WLight refuse to run while it is -1.
        /// </summary>
        private int calibr_divis = -1;
        private int iFlashCount = 1;
        /// <summary>
        /// bStartScenes is set by Set_AdvSceneMode and cleared by StopSceneTask, and
        /// StartSceneTasks does nothing while it is false. bSceneRunning is true while SceneTasks
        /// waits on its scene tasks.
        /// </summary>
        private bool bStartScenes;
        private bool bSceneRunning;
        /// <summary>
        /// These select how commits to register 0x17 are encoded. When either is set, a 16-bit word
        /// mask is written instead of a single mask byte.
        /// </summary>
        private bool bNew1;
        private bool bNew2;
        /// <summary>
        /// bPatchFlash asks for a software flash and also keeps the patch loops running; clearing
        /// it stops them. bFlashPatchTaskRunning is true while a patch loop is active, and
        /// ApplySetting waits for it to fall.
        /// </summary>
        private bool bPatchFlash;
        private bool bFlashPatchTaskRunning;
        private MBIdentify MbId;
        /// <summary>
        /// Marshalled byte size of one DataFormat_8295 record. It sets the stride used when records
        /// are packed into an image.
        /// </summary>
        private int structSize = Marshal.SizeOf(typeof(DataFormat_8295));
        private string curPath = "";
        private List<DataFormat_8295> lstSData;
        private List<DataFormat_8295> lstPatchFlashData;
        /// <summary>
        /// One entry per Set_AdvSceneMode call. SceneTasks starts one task per entry and clears the
        /// list after all of them end.
        /// </summary>
        private List<SceneModeData_8295> lstSCMD = new List<SceneModeData_8295>();
        /// <summary>
        /// Guards edits of lstSData in most setters. AdvancedSetMode, disable_digital_strip and
        /// SwitchWhiteLight edit the list without taking it.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Created anew by each SceneTasks run and set back to null when that run ends.
        /// StopSceneTask cancels it.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Repeats the software flash burst every iFlashCycle milliseconds after Apply enables it.
        /// Its Elapsed handler runs on a thread-pool thread.
        /// </summary>
        private System.Timers.Timer FlashTimer = new System.Timers.Timer();
        private int iFlashCycle;
        /// <summary>
        /// Shared speed level used by SetLedMode, SetDivLedMode and SetSpeed as a timing-table row.
        /// Only SetLedEffect and AdvancedSetMode take their own speed argument.
        /// </summary>
        private int speed = 9;   // 0~9
        
        public MCU_8295(uint uLedId, int iNumOfDiv, MBIdentify _mbid, string cur_path)
        {
            uint uLedType = 0;

            mLedId = uLedId;
            // For example, an id of 0x00300000 gives (0x00300000 >> 20) & 0xF = 3.
            uLedType = (uLedId >> 20) & 0xf;

            // A type of 0 or no divisions leaves the object unconfigured: no records, no buffers
            // and no timer handler.
            if (uLedType == 0 || iNumOfDiv < 1)
                return;

            MbId = _mbid;
            NumOfDivs = iNumOfDiv;
            mLedFuncType = uLedType;
            RunningMode = LMode_8295.Static;
            curPath = cur_path;

            // A 9-division board gets one extra record, so there are 10, and it is committed with
            // the bNew1 word mask. A true 10-division board uses bNew2 instead.
            if (NumOfDivs == 9)
            {
                NumOfDivs++;
                bNew1 = true;
            }
            else if (NumOfDivs == 10)
                bNew2 = true;

            // Initialize
            lstSData = new List<DataFormat_8295>(NumOfDivs);
            // Every division starts with the same default record, and these defaults also become
            // the "off" frame in off_arr.
            for (int i = 0; i < NumOfDivs; i++)
            {
                DataFormat_8295 dfData = new DataFormat_8295(4,100, 0, 0, 0,0,0,0,0);
                lstSData.Add(dfData);
            }
            DataFormat_8295[] dfArry = lstSData.ToArray();
            // Example: 10 records with a structSize of s give an image of 10s bytes. arr gets this
            // size here and is rebuilt later by ApplySetting.
            setting_ary_size = dfArry.Length * structSize;
            arr = new byte[setting_ary_size];
            off_arr = new byte[setting_ary_size];
            // Only off_arr is filled here; arr stays all zero until the first ApplySetting or
            // write_to_mcu.
            CopyToArray(dfArry, ref off_arr);

            // Two specific board and LED-id pairs replace the default pin map, and the working
            // copy, with their own 20-byte table.
            if ((MbId == MBIdentify.A_AX470 && mLedId == 24117343))
            {
                Array.Copy(defValueArry_for_AX470, defValueArry, 20);
                Array.Copy(defValueArry_for_AX470, LedStripSetting, 20);
            }
            else if (MbId == MBIdentify.A_X399 && mLedId == 19923071)
            {
                Array.Copy(defValueArry1, defValueArry, 20);
                Array.Copy(defValueArry1, LedStripSetting, 20);
            }

            // The handler is attached once, here. The timer stays disabled until Apply starts a
            // software flash.
            FlashTimer.Elapsed += new ElapsedEventHandler(FlasgTimer_Tick);
        }        

        /// <summary>
        /// Sets the RGB part of one division, or of all divisions when iDivis is -1, and keeps each
        /// record's top byte. An iDivis that matches no index changes nothing but still applies
        /// when bApplyNow is true.
        /// </summary>
        public uint ezSetColor(Color _c, int iDivis = -1, bool bApplyNow = true)
        {
            uint uRtn = 0;
            bool bBlack = false;

            // NumOfDivs stays -1 after an early constructor return, so this test also covers a
            // null lstSData.
            if (NumOfDivs < 1)
                return ERROR_INVALID_OPERATION;

            if (_c == Color.Black)
                bBlack = true;

            lock (lockObj)
            {
                for (int j = 0; j < lstSData.Count; j++)
                {
                    DataFormat_8295 _ds = lstSData[j];
                    if ((iDivis == -1) || (j == iDivis))
                    {
                        // The top byte holds the white-light state that SwitchWhiteLight sets and
                        // clears, so only the low 24 bits are replaced. For example, 0xFF112233
                        // with red (0xFF0000) becomes 0xFFFF0000.
                        _ds.dwColor &= 0xff000000;
                        uint _color = (uint)_c.ToArgb();
                        _color &= 0xffffff;
                        _ds.dwColor |= _color;

                        // When black is set, any division whose Mode_Sel is not 1, 4, 5 or 100 is
                        // forced to 4, the mode the constructor gives every default record.
                        if (bBlack && _ds.Mode_Sel != 4 && _ds.Mode_Sel != 1 && _ds.Mode_Sel != 5 && _ds.Mode_Sel != 100)
                            _ds.Mode_Sel = 4;

                        lstSData[j] = _ds;
                    }
                }

                // ApplySetting is called here while lockObj is still held, so other setters cannot
                // edit the records between the change and the write.
                if (bApplyNow)
                {
                    LogFile.wrLog("[msg_420]: 8295 ezSetColor() - ApplySetting is called.", false);
                    ApplySetting();
                }
            }

            return uRtn;
        }

        /// <summary>
        /// Reads four bytes from register 0x30 and turns them into the static version flags. Call
        /// it before Set_RGBStripLight_PinDefine and SetLedArray, which depend on its results.
        /// </summary>
        public static uint GetFWVersion()
        {
            byte[] Fw_Buffer = new byte[4];
            byte LengthPtr = 4;
            byte[] fw_ary = new byte[4];

            // The reset happens before the read, so a failed read leaves the LED array disabled.
            LedArrayCtrl = ArrayCtrl.None;

            // get FW version
            if (InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, 0x30, ref LengthPtr, fw_ary, 1, 0) != ERROR_SUCCESS)
            {
                LogFile.wrLog("[err_151]: 8295 GetFWVersion() fail.", true);
                return 0;
            }
             
            // The bytes arrive most significant first and are reversed for BitConverter on a
            // little-endian host. For example, 00 02 01 01 becomes 01 01 02 00, which reads as
            // 0x00020101.
            int j = 3;
            for (int i = 0; i < fw_ary.Length; i++)
            {
                Fw_Buffer[j] = fw_ary[i];
                j--;
            }

            uFWVer = BitConverter.ToUInt32(Fw_Buffer, 0);

            // The value ranges map to classes: 0x1xxxx gives 1, 0x2xxxx gives 2, 3 or 4, and
            // 0x3xxxx gives 5. Classes 1, 2 and 5 request patch flashing.
            if (uFWVer >= 0x10000 && uFWVer < 0x20000)
            {
                it8295_fw_ver = 1;
                bNeedPatchFlash = true;
            }
            else if (uFWVer >= 0x20000 && uFWVer < 0x30000)
            {
                // Three specific 2.x values turn on the LED array (class 3), one value gives class
                // 4, and any other 2.x value gives class 2 with patch flashing.
                switch (uFWVer)
                {
                    case 131328:
                    case 131329: // 0x020101, the version LedObject enables the LED array for
                    case 131585:
                        it8295_fw_ver = 3;
                        MCU_8295.LedArrayCtrl = ArrayCtrl.Ver1;
                        break;
                    case 131840:
                        it8295_fw_ver = 4;
                        break;
                    default:
                        bNeedPatchFlash = true;
                        it8295_fw_ver = 2;
                        break;
                }
            }
            else if (uFWVer >= 0x30000 && uFWVer < 0x40000)
            {
                bNeedPatchFlash = true;
                it8295_fw_ver = 5;
            }

            // Returns the raw value, or 0 when the read fails. Values outside every range still
            // update uFWVer but leave it8295_fw_ver unchanged.
            return uFWVer;
        }

        /// <summary>
        /// Use this function to turn off LED.
        /// </summary>
        /// <returns></returns>
        public uint TurnOffLed(int iDivs = -1)
        {
            uint uRtn = ERROR_SUCCESS;

            // -1 turns every division off: static mode, iWLightState 0 and colour 0, so the whole
            // word, including the white byte, becomes 0, and it is applied at once.
            if (iDivs == -1)
            {                
                SetLedMode(LMode_8295.Static, 0, true, 0, true);
                return uRtn;
            }

            
            // A single division is set to the Off mode with colour 0, iWLightState 0 and bSetColor
            // true, and only that division's bit is committed.
            SetDivLedMode(iDivs, LMode_8295.Off, 0, 0, 0, true, true);

            return uRtn;
        }
        
        /// <summary>
        /// Sets every division to one effect. A value of -1 for iColor, speed or Brightness keeps
        /// the current value. The speed parameter hides the speed field, so the field is not
        /// touched here.
        /// </summary>
        public uint SetLedEffect(LMode_8295 mode, int iColor, int speed, int Brightness, bool bApplyNow = false)
        {
            uint uRtn = ERROR_SUCCESS;
            bool bAllMode = true;

            if (lstSData == null || lstSData.Count < 1)
                return ERROR_INVALID_OPERATION;

            // Cleared first so that only the software and beat flash modes below leave a flash
            // request set for Apply.
            bPatchFlash = false;

            lock (lockObj)
            {
                for (int i = 0; i < lstSData.Count; i++)
                {
                    DataFormat_8295 _df = lstSData[i];

                    // This first switch decides what Mode_Sel the hardware receives. DFlash runs
                    // as Flash, the software flash modes run as Static, and the beat modes run as
                    // Transition; the last two also get flash timing, brightness and a pulse count
                    // (1 for single, 2 for double).
                    switch (mode)
                    {
                        case LMode_8295.DFlash:
                            _df.Mode_Sel = (byte)LMode_8295.Flash;
                            break;
                        // The controller holds a static colour while Apply and FlashTimer toggle
                        // it between arr and off_arr, using timing that PrepareFlashPatch2 reads
                        // from division 0.
                        case LMode_8295.FlashBySw:
                        case LMode_8295.DFlashBySw:                            
                            bPatchFlash = true;
                            _df.Mode_Sel = (byte)LMode_8295.Static;
                            if (speed != -1)
                            {
                                speed = IsValid_Speed(speed);
                                if (mode == LMode_8295.FlashBySw)
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                                    _df.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                                    _df.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                                }
                                else
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.DFlashTiming[speed, 0];
                                    _df.wTime_base1 = (ushort)LEDTiming.DFlashTiming[speed, 1];
                                    _df.wTime_base2 = (ushort)LEDTiming.DFlashTiming[speed, 2];
                                }
                            }
                            if (Brightness != -1)
                            {
                                Brightness = IsValid_Brightness(Brightness);                                
                                _df.MaxBrightness = LedBrightness[Brightness];
                            }
                            if (mode == LMode_8295.FlashBySw)
                                _df.CtrlVal0 = 1;
                            else
                                _df.CtrlVal0 = 2;
                            break;

                        case LMode_8295.FlashUseBeatMode:
                        case LMode_8295.DFlashUseBeatMode:
                            bPatchFlash = true;
                            _df.Mode_Sel = (byte)LMode_8295.Transition;
                            if (speed != -1)
                            {
                                speed = IsValid_Speed(speed);
                                if (mode == LMode_8295.FlashUseBeatMode)
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                                    _df.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                                    _df.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                                }
                                else
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.DFlashTiming[speed, 0];
                                    _df.wTime_base1 = (ushort)LEDTiming.DFlashTiming[speed, 1];
                                    _df.wTime_base2 = (ushort)LEDTiming.DFlashTiming[speed, 2];
                                }
                            }
                            if (Brightness != -1)
                            {
                                Brightness = IsValid_Brightness(Brightness);                                
                                _df.MaxBrightness = LedBrightness[Brightness];
                            }
                            if (mode == LMode_8295.FlashUseBeatMode)
                                _df.CtrlVal0 = 1;
                            else
                                _df.CtrlVal0 = 2;
                            break;

                        // AllWave is sent to the controller as oWave, and the speed value indexes
                        // WaveTiming directly.
                        case LMode_8295.AllWave:
                            _df.Mode_Sel = (byte)LMode_8295.oWave;
                            if (speed != -1)
                                _df.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                            break;

                        default:
                            _df.Mode_Sel = (byte)mode;
                            break;
                    }

                    // The low 24 bits of iColor replace the RGB part and the white byte is kept.
                    // For example, iColor 0x12345678 sets RGB to 0x345678.
                    if (iColor != -1)
                    {
                        _df.dwColor &= 0xff000000;
                        iColor &= 0xffffff;
                        _df.dwColor |= (uint)iColor;
                    }

                    // This second switch handles the timing of the native modes, keyed on the
                    // requested mode. The software and beat modes have no case here, so they keep
                    // what the first switch set.
                    switch (mode)
                    {
                        case LMode_8295.Static:
                            if (Brightness != -1)
                            {
                                Brightness = IsValid_Brightness(Brightness);
                                _df.MaxBrightness = LedBrightness[Brightness];
                            }
                            break;
                        case LMode_8295.Pulse:
                            if (speed != -1)
                            {
                                speed = IsValid_Speed(speed);
                                _df.wTime_base0 = (ushort)LEDTiming.PluseTiming[speed, 0];
                                _df.wTime_base1 = (ushort)LEDTiming.PluseTiming[speed, 1];
                            }
                            // Pulse always runs at MaxBrightness 90, whatever Brightness says.
                            _df.MaxBrightness = 90;
                            break;
                        
                        case LMode_8295.Cycle:
                            if (speed != -1)
                            {
                                speed = IsValid_Speed(speed);
                                _df.wTime_base0 = (ushort)LEDTiming.CycleTiming[speed];
                            }
                            _df.MaxBrightness = 100;
                            _df.CtrlVal0 = 7;
                            _df.CtrlVal1 = 0;
                            break;

                        case LMode_8295.Flash:
                        case LMode_8295.DFlash:
                            if (speed != -1)
                            {
                                speed = IsValid_Speed(speed);
                                if(mode == LMode_8295.Flash)
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                                    _df.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                                    _df.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                                }
                                else
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.DFlashTiming[speed, 0];
                                    _df.wTime_base1 = (ushort)LEDTiming.DFlashTiming[speed, 1];
                                    _df.wTime_base2 = (ushort)LEDTiming.DFlashTiming[speed, 2];
                                }
                            }
                            if (Brightness != -1)
                            {
                                Brightness = IsValid_Brightness(Brightness);
                                _df.MaxBrightness = LedBrightness[Brightness];
                            }

                            if (mode == LMode_8295.Flash)
                                _df.CtrlVal0 = 1;
                            else
                                _df.CtrlVal0 = 2;
                            break;

                        // For LED types 1, 2 and 4, only division 5 animates the wave. For types
                        // 3, 5 and 7, only divisions 6 and 7 do. Every other division becomes
                        // static with its RGB cleared. Other types keep Wave on all divisions with
                        // their current timing.
                        case LMode_8295.Wave:
                            if (mLedFuncType == 1 || mLedFuncType == 2 || mLedFuncType == 4)
                            {
                                if (i == 5)
                                {
                                    _df.wTime_base0 = (ushort)LEDTiming.WaveTiming[7];
                                    _df.CtrlVal0 = 0;
                                }
                                else
                                {
                                    _df.Mode_Sel = (byte)LMode_8295.Static;
                                    _df.dwColor &= 0xff000000;
                                }
                            }
                            else if (mLedFuncType == 3 || mLedFuncType == 5 || mLedFuncType == 7)
                            {
                                if (i == 6 || i == 7)
                                {
                                    _df.MaxBrightness = 100;
                                    _df.wTime_base0 = (ushort)LEDTiming.WaveTiming[7];
                                    _df.CtrlVal0 = 0;
                                }
                                else
                                {
                                    _df.Mode_Sel = (byte)LMode_8295.Static;
                                    _df.dwColor &= 0xff000000;
                                }
                            }
                            break;
                        // Transition gets a fixed time base of 1000, unlike SetDivLedMode, which
                        // scales its argument by 1000.
                        case LMode_8295.Transition:
                            _df.wTime_base0 = 1000;
                            if (Brightness != -1)
                            {
                                Brightness = IsValid_Brightness(Brightness);                                
                                _df.MaxBrightness = LedBrightness[Brightness];
                            }
                            break;
                        case LMode_8295.Music:
                            break;
                        case LMode_8295.Random:
                            break;
                        case LMode_8295.Intelligent:
                            break;
                        case LMode_8295.Demo:
                            break;
                    }
                    lstSData[i] = _df;
                }

                // The image is written with write_to_mcu but only committed when bApplyNow is set.
                // Apply also starts the software flash if bPatchFlash was set above.
                if (bAllMode)
                {
                    uRtn = write_to_mcu();

                    if (bApplyNow)
                        uRtn = Apply();
                }
            }

            return uRtn;
        }

        /// <summary>
        /// Use this function to set LED mode and color with all division.
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="uColor"></param>
        /// <returns></returns>
        public uint SetLedMode(LMode_8295 mode, uint uColor, bool bSetColor = false, int iWLightState = -1, bool bApplyNow = false)
        {
            uint uRtn = 0;
            
            // Sets one mode on every division, taking timing from the speed field and brightness
            // from bright_level. RunningMode is updated only when the result is 0, which is always
            // the case when bApplyNow is false.
            if (lstSData == null || lstSData.Count < 1)
                return ERROR_INVALID_OPERATION;

            lock (lockObj)
            {
                for (int i = 0; i < lstSData.Count; i++)
                {
                    DataFormat_8295 _ds = lstSData[i];

                    if (mode == LMode_8295.DFlash)
                        _ds.Mode_Sel = (byte)LMode_8295.Flash;
                    else
                        _ds.Mode_Sel = (byte)mode;
                    
                    if (bSetColor)
                    {
                        // iWLightState 0 clears the white byte, 1 sets it to 0xFF, and any other
                        // value keeps it. For example, state 1 with colour 0x00AABBCC gives
                        // 0xFFAABBCC.
                        switch (iWLightState)
                        {
                            case 0:
                                _ds.dwColor = 0x00;
                                uColor &= 0xffffff;
                                _ds.dwColor |= uColor;
                                break;
                            case 1:
                                _ds.dwColor = 0xff000000;
                                uColor &= 0xffffff;
                                _ds.dwColor |= uColor;
                                break;
                            default:
                                _ds.dwColor &= 0xff000000;
                                uColor &= 0xffffff;
                                _ds.dwColor |= uColor;
                                break;
                        }
                    }

                    // Only modes with a case here get new timing or brightness. Static, Music and
                    // similar modes keep their previous time bases.
                    switch (mode)
                    {
                        case LMode_8295.Pulse:
                            _ds.wTime_base0 = (ushort)LEDTiming.PluseTiming[speed, 0];
                            _ds.wTime_base1 = (ushort)LEDTiming.PluseTiming[speed, 1];
                            _ds.MaxBrightness = 90;
                            break;
                        case LMode_8295.Cycle:
                            _ds.wTime_base0 = (ushort)LEDTiming.CycleTiming[speed];
                            LogFile.wrLog("[msg_743]: Color cycle time = " + _ds.wTime_base0.ToString(), false);
                            _ds.MaxBrightness = 100;
                            _ds.CtrlVal0 = 7;
                            _ds.CtrlVal1 = 0;
                            break;
                        case LMode_8295.Flash:
                        case LMode_8295.DFlash:
                            _ds.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                            _ds.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                            _ds.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                            // bright_level starts at 100, so until SetBrightness runs this picks
                            // the brightest entry, LedBrightness[9].
                            if (bright_level < 10)
                            {
                                _ds.MaxBrightness = LedBrightness[bright_level];
                            }
                            else
                                _ds.MaxBrightness = LedBrightness[9];
                            
                            if (mode == LMode_8295.Flash)
                                _ds.CtrlVal0 = 1;
                            else
                                _ds.CtrlVal0 = 2;
                            break;
                        // The same split of wave and static divisions by LED type as in
                        // SetLedEffect: type 1, 2 or 4 animates division 5, and type 3, 5 or 7
                        // animates divisions 6 and 7.
                        case LMode_8295.Wave:
                            if (mLedFuncType == 1 || mLedFuncType == 2 || mLedFuncType == 4)
                            {
                                if (i == 5)
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[7];
                                    _ds.CtrlVal0 = 0;
                                }
                                else
                                {
                                    _ds.Mode_Sel = (byte)LMode_8295.Static;
                                    _ds.dwColor &= 0xff000000;
                                }
                            }
                            else if (mLedFuncType == 3 || mLedFuncType == 5 || mLedFuncType == 7)
                            {
                                if (i == 6 || i == 7)
                                {
                                    _ds.MaxBrightness = 100;
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[7];
                                    _ds.CtrlVal0 = 0;
                                }
                                else
                                {
                                    _ds.Mode_Sel = (byte)LMode_8295.Static;
                                    _ds.dwColor &= 0xff000000;
                                }
                            }                                                        
                            break;
                        case LMode_8295.Transition:
                            _ds.wTime_base0 = 1000;                                
                            if (bright_level< 10)
                            {
                                _ds.MaxBrightness = LedBrightness[bright_level];                                    
                            }
                            else
                                _ds.MaxBrightness = LedBrightness[9];
                            break;

                        case LMode_8295.Music:
                            break;

                        case LMode_8295.Static:
                            break;
                        case LMode_8295.Random:
                            break;
                        case LMode_8295.Intelligent:
                            break;

                        case LMode_8295.Demo:
                            break;
                    }

                    lstSData[i] = _ds;
                }
                if (bApplyNow)
                {
                    LogFile.wrLog("[msg_421]: 8295 SetLedMode() - ApplySetting is called.", false);
                    uRtn = ApplySetting();
                }
            }

            // Only a successful apply, or no apply at all, records the new mode.
            if (uRtn == 0)
                RunningMode = mode;

            return uRtn;
        }

        /// <summary>
        /// Sets the mode of one division and, by default, commits only that division's bit. wtb_0
        /// is used only by Transition, as whole units multiplied by 1000.
        /// </summary>
        public uint SetDivLedMode(int iDivis, LMode_8295 mode, uint uColor, ushort wtb_0, int iWLightState = -1, bool bSetColor = false, bool bApplyNow = true)
        {
            uint uRtn = 0;

            if (lstSData == null || lstSData.Count < 1)
                return ERROR_INVALID_OPERATION;

            lock (lockObj)
            {
                // iDivis is not range-checked, so an index outside lstSData throws
                // ArgumentOutOfRangeException, and that exception escapes the lock.
                DataFormat_8295 _ds = lstSData[iDivis];
                if (mode == LMode_8295.DFlash)
                    _ds.Mode_Sel = (byte)LMode_8295.Flash;
                else
                    _ds.Mode_Sel = (byte)mode;

                // The same white-byte handling as SetLedMode: state 0 clears the byte, state 1
                // sets it, and any other state keeps it.
                if (bSetColor)
                {
                    switch (iWLightState)
                    {
                        case 0:
                            _ds.dwColor = 0x00;
                            uColor &= 0xffffff;
                            _ds.dwColor |= uColor;
                            break;
                        case 1:
                            _ds.dwColor = 0xff000000;
                            uColor &= 0xffffff;
                            _ds.dwColor |= uColor;
                            break;
                        default:
                            _ds.dwColor &= 0xff000000;
                            uColor &= 0xffffff;
                            _ds.dwColor |= uColor;
                            break;
                    }
                }

                switch (mode)
                {
                    case LMode_8295.Pulse:
                        _ds.wTime_base0 = (ushort)LEDTiming.PluseTiming[speed, 0];
                        _ds.wTime_base1 = (ushort)LEDTiming.PluseTiming[speed, 1];
                        _ds.MaxBrightness = 90;
                        break;
                    case LMode_8295.Cycle:
                        _ds.wTime_base0 = (ushort)LEDTiming.CycleTiming[speed];
                        _ds.CtrlVal0 = 7;
                        _ds.CtrlVal1 = 0;
                        break;
                    case LMode_8295.Flash:
                    case LMode_8295.DFlash:
                        _ds.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                        _ds.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                        _ds.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                        if (bright_level < 10)
                        {
                            _ds.MaxBrightness = LedBrightness[bright_level];
                        }
                        else
                            _ds.MaxBrightness = LedBrightness[9];
                        
                        if (mode == LMode_8295.Flash)
                            _ds.CtrlVal0 = 1;
                        else
                            _ds.CtrlVal0 = 2;
                        break;
                    case LMode_8295.Transition:
                        // Example: wtb_0 = 5 gives 5000. The product is cast to ushort, so values
                        // above 65 wrap; 66 gives 66000 − 65536 = 464.
                        _ds.wTime_base0 = (ushort)(wtb_0 * 1000);
                        if (bright_level < 10)
                        {
                            _ds.MaxBrightness = LedBrightness[bright_level];
                        }
                        else
                            _ds.MaxBrightness = LedBrightness[9];
                        break;
                    case LMode_8295.Wave:
                        // Wave timing depends on the board. On I_Z370, divisions 7 and 8 animate
                        // for LED types 4–7 and other divisions are left as set. On I_X299 and
                        // A_X399, non-wave divisions become static black. Other boards keep the
                        // mode with their old timing.
                        switch (MbId)
                        {
                            case MBIdentify.I_Z370:
                                if ((mLedFuncType > 3 && mLedFuncType < 8) && (iDivis == 7 || iDivis == 8))
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[9];
                                    _ds.CtrlVal0 = 0;
                                    break;
                                }
                                else
                                    break;
                            case MBIdentify.I_X299:
                            case MBIdentify.A_X399:
                                if (mLedFuncType == 1 || mLedFuncType == 2 || mLedFuncType == 4)
                                {
                                    if (iDivis == 7)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[9];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    else
                                    {
                                        _ds.Mode_Sel = (byte)LMode_8295.Static;
                                        _ds.dwColor &= 0xff000000;
                                    }
                                }
                                else if (mLedFuncType == 3 || mLedFuncType == 5)
                                {
                                    if (iDivis == 6 || iDivis == 7)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[9];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    else
                                    {
                                        _ds.Mode_Sel = (byte)LMode_8295.Static;
                                        _ds.dwColor &= 0xff000000;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;

                    // These effects always use a fixed timing-table row rather than the speed
                    // field: row 7, or row 5 for Explode.
                    case LMode_8295.StarSlide:
                        _ds.wTime_base0 = (ushort)LEDTiming.StarSlideTiming[7];
                        break;
                    case LMode_8295.Meteor:
                        _ds.wTime_base0 = (ushort)LEDTiming.MeteorTiming[7, 0];
                        _ds.CtrlVal0 = (byte)LEDTiming.MeteorTiming[7,1];
                        break;
                    case LMode_8295.Shaking:
                        _ds.wTime_base0 = (ushort)LEDTiming.ShakingTiming[7];
                        break;
                    case LMode_8295.Explode:
                        _ds.wTime_base0 = (ushort)LEDTiming.ExplodeTiming[5];
                        break;
                    case LMode_8295.Music:
                        break;

                    case LMode_8295.Static:
                        break;
                    case LMode_8295.Random:
                        break;
                    case LMode_8295.Intelligent:
                        break;

                    case LMode_8295.Demo:
                        break;
                }

                lstSData[iDivis] = _ds;

                LogFile.wrLog("[msg_422]: 8295 SetDivLedMode() - ApplySetting is called.", false);
                // With bApplyNow false the record only changes in memory; a later ApplySetting or
                // Apply sends it.
                if (bApplyNow)
                    ApplySetting(iDivis);
            }

            return uRtn;
        }

        /// <summary>
        /// Applies one scene step to a division: mode, colour, brightness and speed index all come
        /// from the ScenesData, and that division is always committed. The scene tasks call this
        /// for each step.
        /// </summary>
        public uint SetDivLedMode(int iDivis, ScenesData _sd)
        {
            uint uRtn = 0;

            if (lstSData == null || lstSData.Count < 1)
                return ERROR_INVALID_OPERATION;

            lock (lockObj)
            {
                DataFormat_8295 _ds = lstSData[iDivis];                
                // A scene type with no mapping gives LMode_8295.Null, which is written as the
                // Mode_Sel byte unchanged.
                LMode_8295 mode = Rtn8295LMode((int)_sd.sType);

                if (mode == LMode_8295.DFlash)
                    _ds.Mode_Sel = (byte)LMode_8295.Flash;
                else
                    _ds.Mode_Sel = (byte)mode;

                _ds.dwColor &= 0xff000000;
                uint _color = (uint)(_sd.sColor.ToArgb() & 0xffffff);
                _ds.dwColor |= _color;                

                // _sd.iBrightenss indexes LedBrightness directly, so it must be 0–9. Pulse and
                // Flash then override this value below.
                _ds.MaxBrightness = LedBrightness[_sd.iBrightenss];
                LogFile.wrLog(string.Format("[msg_731]: 8295 SetDivLedMode() - Set Bir = {0}, Speed idx = {1}", 
                                                _ds.MaxBrightness, _sd.iSpeed), false);

                // Every timing row here comes from _sd.iSpeed, which also has to be a valid row
                // for the table that the mode uses.
                switch (mode)
                {
                    case LMode_8295.Pulse:
                        _ds.wTime_base0 = (ushort)LEDTiming.PluseTiming[_sd.iSpeed, 0];
                        _ds.wTime_base1 = (ushort)LEDTiming.PluseTiming[_sd.iSpeed, 1];
                        _ds.MaxBrightness = 90;
                        break;
                    case LMode_8295.Cycle:
                        _ds.wTime_base0 = (ushort)LEDTiming.CycleTiming[_sd.iSpeed];
                        _ds.CtrlVal0 = 7;
                        _ds.CtrlVal1 = 0;
                        break;
                    case LMode_8295.Flash:
                    case LMode_8295.DFlash:
                        _ds.wTime_base0 = (ushort)LEDTiming.FlashTiming[_sd.iSpeed, 0];
                        _ds.wTime_base1 = (ushort)LEDTiming.FlashTiming[_sd.iSpeed, 1];
                        _ds.wTime_base2 = (ushort)LEDTiming.FlashTiming[_sd.iSpeed, 2];
                        if (bright_level < 10)
                            _ds.MaxBrightness = LedBrightness[bright_level];
                        else
                            _ds.MaxBrightness = LedBrightness[9];
                        
                        if (mode == LMode_8295.Flash)
                            _ds.CtrlVal0 = 1;
                        else
                            _ds.CtrlVal0 = 2;
                        break;
                    case LMode_8295.Wave:
                        switch (MbId)
                        {
                            case MBIdentify.I_Z370:
                                if ((mLedFuncType > 3 && mLedFuncType < 8) && (iDivis == 7 || iDivis == 8))
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[_sd.iSpeed];
                                    _ds.CtrlVal0 = 0;
                                    break;
                                }
                                else
                                    break;
                            case MBIdentify.I_X299:
                            case MBIdentify.A_X399:
                                if (mLedFuncType == 1 || mLedFuncType == 2 || mLedFuncType == 4)
                                {
                                    if (iDivis == 7)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[_sd.iSpeed];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    else
                                    {
                                        _ds.Mode_Sel = (byte)LMode_8295.Static;
                                        _ds.dwColor &= 0xff000000;
                                    }
                                }
                                else if (mLedFuncType == 3 || mLedFuncType == 5)
                                {
                                    if (iDivis == 6 || iDivis == 7)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[_sd.iSpeed];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    else
                                    {
                                        _ds.Mode_Sel = (byte)LMode_8295.Static;
                                        _ds.dwColor &= 0xff000000;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;

                    case LMode_8295.StarSlide:
                        _ds.wTime_base0 = (ushort)LEDTiming.StarSlideTiming[_sd.iSpeed];
                        break;
                    case LMode_8295.Meteor:
                        _ds.wTime_base0 = (ushort)LEDTiming.MeteorTiming[_sd.iSpeed,0];
                        _ds.CtrlVal0 = (byte)LEDTiming.MeteorTiming[_sd.iSpeed,1];
                        break;
                    case LMode_8295.Shaking:
                        _ds.wTime_base0 = (ushort)LEDTiming.ShakingTiming[_sd.iSpeed];
                        break;
                    case LMode_8295.Explode:
                        _ds.wTime_base0 = (ushort)LEDTiming.ExplodeTiming[_sd.iSpeed];
                        break;
                    case LMode_8295.Recover:
                        _ds.wTime_base0 = (ushort)LEDTiming.RecoverTiming[_sd.iSpeed];
                        break;
                    case LMode_8295.DoubleMeteor:
                        _ds.wTime_base0 = (ushort)LEDTiming.DoubleMeteorTiming[_sd.iSpeed, 0];
                        _ds.CtrlVal0 = (byte)LEDTiming.DoubleMeteorTiming[_sd.iSpeed, 1];
                        break;
                    case LMode_8295.ColorStack:
                        _ds.wTime_base0 = (ushort)LEDTiming.ColorStackTiming[_sd.iSpeed];
                        break;
                    case LMode_8295.ColorRain:
                        _ds.wTime_base0 = (ushort)LEDTiming.ColorRainTiming[_sd.iSpeed];
                        break;
                    case LMode_8295.Music:
                        break;

                    case LMode_8295.Static:
                        break;
                    case LMode_8295.Random:
                        break;
                    case LMode_8295.Intelligent:
                        break;
                    
                    case LMode_8295.Transition:
                        break;

                    case LMode_8295.Demo:
                        break;
                }

                lstSData[iDivis] = _ds;
                LogFile.wrLog("[msg_423]: 8295 SetDivLedMode() - ApplySetting is called.", false);
                ApplySetting(iDivis);
            }

            return uRtn;
        }

        /// <summary>
        /// Stores the level and rewrites MaxBrightness on every division, then applies all of them.
        /// Levels outside 0–9 are rejected before anything changes; for example, level 2 gives
        /// MaxBrightness 30 everywhere.
        /// </summary>
        public uint SetBrightness(int level)
        {
            uint uRtn = 0;

            if (level < 0 || level > 9 || lstSData == null)
                return ERROR_INVALID_OPERATION;

            bright_level = (byte)level;

            lock (lockObj)
            {
                for (int i = 0; i < lstSData.Count; i++)
                {
                    DataFormat_8295 _ds = lstSData[i];
                    if (bright_level < 10)
                    {
                        _ds.MaxBrightness = LedBrightness[bright_level];
                    }
                    else
                        _ds.MaxBrightness = LedBrightness[9];
                    
                    lstSData[i] = _ds;
                }
                LogFile.wrLog("[msg_425]: 8295 SetBrightness() - ApplySetting is called.", false);
                uRtn = ApplySetting();
            }

            return uRtn;
        }

        /// <summary>
        /// Clears the RGB part of every division, then lights only iDivs with the given colour at
        /// MaxBrightness 100. The white bytes are kept. An iDivs outside the list leaves every
        /// division dark.
        /// </summary>
        public uint Run_Random(int iDivs, Color _c)
        {
            uint uRtn = 0;

            if (lstSData == null)
                return ERROR_INVALID_OPERATION;

            lock (lockObj)
            {
                for (int i = 0; i < lstSData.Count; i++)
                {
                    DataFormat_8295 _ds = lstSData[i];
                    _ds.dwColor &= 0xff000000;
                    if (i == iDivs)
                    {
                        uint color_random = (uint)_c.ToArgb();
                        color_random &= 0xffffff;
                        _ds.dwColor |= color_random;
                        _ds.MaxBrightness = 100;
                    }
                    lstSData[i] = _ds;
                }
                LogFile.wrLog("[msg_426]: 8295 Run_Random() - ApplySetting is called.", false);
                uRtn = ApplySetting();
            }

            return uRtn;
        }

        /// <summary>
        /// Prepares one division from the first entry of lstCSData without locking and without
        /// sending anything. The caller has to call ApplySetting afterwards. An empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public uint AdvancedSetMode(int iDivision, LMode_8295 mode, List<Color_Sceenes_class> lstCSData)
        {
            uint uRtn = 0;
            DataFormat_8295 _ds = lstSData[iDivision];

            uint uColor = lstCSData[0].Color;
            int speed = 5;

            // A nonzero TestSpeed registry value reloads the timing tables from XML before they
            // are read below. A missing value, key or conversion gives 0, and the tables are kept.
            object regVal = null;
            GetRegVal("TestSpeed", ref regVal);
            int iVal = 0;
            try
            {
                iVal = Convert.ToInt32(regVal);
            }
            catch (Exception e)
            {
                LogFile.wrLog("[ex636]: AdvancedSetMode(), " + e.Message, true);
            }

            if(iVal != 0)
                LEDTiming.LoadSpeedValFromXml("IT8295", true);

            if (mode == LMode_8295.DFlash)
            {
                _ds.Mode_Sel = (byte)LMode_8295.Flash;
            }
            else
                _ds.Mode_Sel = (byte)mode;

            _ds.dwColor &= 0xff000000;
            uColor &= 0xffffff;
            _ds.dwColor |= uColor;
            // Bri and Speed come straight from the first entry and index the tables without
            // clamping, so both must be 0–9.
            _ds.MaxBrightness = LedBrightness[lstCSData[0].Bri];
            speed = lstCSData[0].Speed;

            switch (mode)
            {
                case LMode_8295.Pulse:
                    _ds.wTime_base0 = (ushort)LEDTiming.PluseTiming[speed, 0];
                    _ds.wTime_base1 = (ushort)LEDTiming.PluseTiming[speed, 1];
                    _ds.MaxBrightness = 90;
                    break;
                case LMode_8295.Cycle:
                    _ds.wTime_base0 = (ushort)LEDTiming.CycleTiming[speed];
                    _ds.CtrlVal0 = 7;
                    _ds.CtrlVal1 = 0;
                    break;
                case LMode_8295.Flash:
                case LMode_8295.DFlash:
                    _ds.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                    _ds.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                    _ds.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                    if (mode == LMode_8295.Flash)
                        _ds.CtrlVal0 = 1;
                    else
                        _ds.CtrlVal0 = 2;
                    break;
                case LMode_8295.Wave:
                    // The boards differ in which LED types and divisions animate the wave. For
                    // I_X299 and A_X399, non-wave divisions turn static black, and divisions 6–8
                    // animate for types 3 and 5. The listed Z/B/H/AX boards only retime divisions
                    // 7 and 8. Unlisted boards retime every division.
                    switch (MbId)
                    {
                        case MBIdentify.I_X299:
                        case MBIdentify.A_X399:
                            if (mLedFuncType == 1 || mLedFuncType == 2 || mLedFuncType == 4)
                            {
                                if (iDivision == 7)
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                    _ds.CtrlVal0 = 0;
                                }
                                else
                                {
                                    _ds.Mode_Sel = (byte)LMode_8295.Static;
                                    _ds.dwColor &= 0xff000000;
                                }
                            }
                            else if (mLedFuncType == 3 || mLedFuncType == 5)
                            {
                                if (iDivision >= 6 && iDivision <= 8)
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                    _ds.CtrlVal0 = 0;
                                }
                                else
                                {
                                    _ds.Mode_Sel = (byte)LMode_8295.Static;
                                    _ds.dwColor &= 0xff000000;
                                }
                            }
                            break;
                        case MBIdentify.I_Z370:
                        case MBIdentify.A_AX370:
                            switch (mLedFuncType)
                            {
                                case 4:
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                case 10:
                                case 11:
                                    if (iDivision == 7 || iDivision == 8)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    break;
                            }
                            break;

                        case MBIdentify.I_B360:
                            switch (mLedFuncType)
                            {
                                case 4:
                                case 5:
                                case 6:
                                    if (iDivision == 7 || iDivision == 8)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    break;
                            }
                            break;

                        case MBIdentify.I_B365:
                            if (mLedFuncType == 5)
                            {
                                if (iDivision == 7 || iDivision == 8)
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                    _ds.CtrlVal0 = 0;
                                }
                            }
                            break;

                        case MBIdentify.I_H370:
                            if (mLedFuncType == 4)
                            {
                                if (iDivision == 7 || iDivision == 8)
                                {
                                    _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                    _ds.CtrlVal0 = 0;
                                }
                            }
                            break;
                        case MBIdentify.A_AX470:
                            switch (mLedFuncType)
                            {
                                case 7:
                                case 8:
                                case 9:
                                    if (iDivision == 7 || iDivision == 8)
                                    {
                                        _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                                        _ds.CtrlVal0 = 0;
                                    }
                                    break;
                            }
                            break;

                        default:
                            _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                            _ds.CtrlVal0 = 0;
                            break;
                    }
                    break;

                case LMode_8295.StarSlide:
                    _ds.wTime_base0 = (ushort)LEDTiming.StarSlideTiming[speed];
                    break;
                case LMode_8295.Meteor:
                    _ds.wTime_base0 = (ushort)LEDTiming.MeteorTiming[speed, 0];
                    _ds.CtrlVal0 = (byte)LEDTiming.MeteorTiming[speed, 1];
                    break;
                case LMode_8295.Shaking:
                    _ds.wTime_base0 = (ushort)LEDTiming.ShakingTiming[speed];
                    break;
                case LMode_8295.Explode:
                    _ds.wTime_base0 = (ushort)LEDTiming.ExplodeTiming[speed];
                    break;
                case LMode_8295.Recover:
                    _ds.wTime_base0 = (ushort)LEDTiming.RecoverTiming[speed];
                    break;
                case LMode_8295.DoubleMeteor:
                    _ds.wTime_base0 = (ushort)LEDTiming.DoubleMeteorTiming[speed, 0];
                    _ds.CtrlVal0 = (byte)LEDTiming.DoubleMeteorTiming[speed, 1];
                    break;
                case LMode_8295.ColorStack:
                    _ds.wTime_base0 = (ushort)LEDTiming.ColorStackTiming[speed];
                    break;
                case LMode_8295.ColorRain:
                    _ds.wTime_base0 = (ushort)LEDTiming.ColorRainTiming[speed];
                    break;
                case LMode_8295.Music:
                    break;

                case LMode_8295.Static:
                    break;
                case LMode_8295.Random:
                    break;
                case LMode_8295.Intelligent:
                    break;
                case LMode_8295.Transition:
                    break;

                case LMode_8295.Demo:
                    break;
            }

            // The log reads MaxBrightness back from the list, so for Pulse it shows 90 rather than
            // the table value.
            lstSData[iDivision] = _ds;
            LogFile.wrLog(string.Format("[msg_310]: Set Division {0}, brightness index = {1}, speed index = {2}, MaxBrightness = {3}",
                                                    iDivision, lstCSData[0].Bri, speed, lstSData[iDivision].MaxBrightness), false);
            return uRtn;
        }

        /// <summary>
        /// Disabling turns divisions 7 and 8 static black, sends and commits the image, waits 30 ×
        /// 1000 units of DelayMicroSeconds, and writes 0 to register 0x36. Enabling only writes 1
        /// to register 0x36. Disabling needs at least nine divisions.
        /// </summary>
        public uint disable_digital_strip(bool bDisable)
        {
            uint uRtn = 0;

            if (bDisable)
            {
                for (int i = 7; i < 9; i++)
                {
                    DataFormat_8295 _ds = lstSData[i];
                    _ds.Mode_Sel = (byte)LMode_8295.Static;
                    _ds.dwColor &= 0xff000000;
                    lstSData[i] = _ds;
                }
                uRtn = write_to_mcu();
                uRtn = Apply();
                
                InvkSMBCtrl.DelayMicroSeconds(30 * 1000);
                uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x36, 0, ref pNull, 0);
            }
            else
            {
                uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x36, 1, ref pNull, 0);
            }
            
            return uRtn;
        }

        /// <summary>
        /// Selects the division that GetCalibrationValue, Set_RGBStripLight_PinDefine and
        /// Show_WLight act on. The value is not checked here.
        /// </summary>
        public void SetCalibrationDivis(int _divis)
        {
            this.calibr_divis = _divis;
        }

        /// <summary>
        /// Records which channel the user saw while one colour was shown, by copying that colour's
        /// default pin value into the slot of the channel that was seen. Returns success even when
        /// color_see matches no case, in which case nothing changes.
        /// </summary>
        public uint GetCalibrationValue(int iStep, int color_see)
        {
            uint uRtn = ERROR_SUCCESS;
            int offsetR, offsetG, offsetB;
            offsetR = offsetG = offsetB = 0;

            if (calibr_divis == -1)
                return ERROR_INVALID_OPERATION;

            // Each calibratable division owns four bytes ordered B, G, R and one unused byte. For
            // example, calibr_divis 6 gives set_divis 8, so B is at 8, G at 9 and R at 10.
            // Divisions 4–8 fit the 20-byte tables.
            int set_divis = (calibr_divis - 4) * 4;
            offsetB = set_divis;
            offsetG = set_divis + 1;
            offsetR = set_divis + 2;
            // Step 1, 2 or 3 means red, green or blue was shown. For example, step 1 with
            // color_see 2 stores defValueArry[offsetR] into LedStripSetting[offsetG].
            switch (iStep)
            {
                case 1:
                    switch (color_see)
                    {
                        case 2: // get green
                            LedStripSetting[offsetG] = defValueArry[offsetR];
                            break;
                        case 3: // get blue
                            LedStripSetting[offsetB] = defValueArry[offsetR];
                            break;
                    }
                    break;
                case 2:
                    switch (color_see)
                    {
                        case 1: // get red
                            LedStripSetting[offsetR] = defValueArry[offsetG];
                            break;
                        case 3: // get blue
                            LedStripSetting[offsetB] = defValueArry[offsetG];
                            break;
                    }
                    break;
                case 3:
                    switch (color_see)
                    {
                        case 1: // get red
                            LedStripSetting[offsetR] = defValueArry[offsetB];
                            break;
                        case 2:
                            LedStripSetting[offsetG] = defValueArry[offsetB];
                            break;
                    }
                    break;
                default:
                    return ERROR_INVALID_OPERATION;
            }
            return uRtn;
        }

        /// <summary>
        /// Writes a pin map to register 0x19. Firmware from 0x20001 up to 0x3FFFF takes 20 bytes;
        /// any other value, including 0 before GetFWVersion runs, takes 16.
        /// </summary>
        public uint Set_RGBStripLight_PinDefine(int iFunc)
        {
            uint uRtn = 0;
            byte length = 0;
            if (uFWVer >= 0x20001 && uFWVer < 0x40000)
            {
                length = 20;
            }
            else
            {
                length = 16;
            }
            try
            {
                switch (iFunc)
                {
                    // Restores the calibrated division's four bytes in LedStripSetting from the
                    // defaults, then writes the default table. With calibr_divis at -1 the offset
                    // is negative, Array.Copy throws, and the catch below returns
                    // ERROR_INVALID_OPERATION.
                    case 0: // FlowBack
                        int tmp_offset = (calibr_divis - 4) * 4;
                        Array.Copy(defValueArry, tmp_offset, LedStripSetting, tmp_offset, 4);
                        uRtn = InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, 0x19, ref length, defValueArry, 0);
                        break;
                    // The pin map is written, then register 0x1E is written, the same write as
                    // SaveCurrentSetting. The result of the first write is overwritten by the
                    // second.
                    case 1: // apply
                        uRtn = InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, 0x19, ref length, LedStripSetting, 0);
                        uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x1E, 0, ref pNull, 0);
                        break;
                    default:
                        uRtn = ERROR_INVALID_OPERATION;
                        break;
                }
            }
            catch (Exception e)
            {
                LogFile.wrLog("[ex8741]: " + e.Message, true);
                uRtn = ERROR_INVALID_OPERATION;
            }

            return uRtn;
        }

        /// <summary>
        /// Runs SceneTasks on a background task and returns at once. It does nothing unless
        /// Set_AdvSceneMode has queued at least one scene set since the last StopSceneTask.
        /// </summary>
        public void StartSceneTasks()
        {
            if (!bStartScenes)
                return;

            Task.Factory.StartNew(() => 
            {
                SceneTasks();
            });
        }

        /// <summary>
        /// Queues a scene sequence for one division and shows its first scene at once. Fewer than
        /// three entries is rejected. StartSceneTasks has to be called afterwards to animate the
        /// sequence.
        /// </summary>
        public uint Set_AdvSceneMode(int iDivision, List<Color_Sceenes_class> lstCSData)
        {
            uint uRtn = 0;

            if (lstCSData.Count < 3)
                return ERROR_INVALID_OPERATION;

            bStartScenes = true;

            GetSceneData(iDivision, lstCSData);

            return uRtn;
        }

        /// <summary>
        /// Sends the whole settings image and commits every division, or only bit iApplyBit. Unlike
        /// Apply, it neither stops nor starts the software flash timer.
        /// </summary>
        public uint ApplySetting(int iApplyBit = -1)
        {
            int i;
            uint uRtn = 0;
            ushort tmp = 0;

            LogFile.wrLog("[msg_741]: 8295 ApplySetting() is called.", false);

            if (lstSData == null || lstSData.Count < 1)
                return ERROR_INVALID_OPERATION;

            // A running patch loop stops only when bPatchFlash is false, so the flag is cleared
            // first. Then this call polls once per DelayMicroSeconds(1000 × 1000) until the loop
            // reports that it has finished.
            if (bFlashPatchTaskRunning)
            {
                bPatchFlash = false;
                while (bFlashPatchTaskRunning)
                {
                    InvkSMBCtrl.DelayMicroSeconds(1000 * 1000);
                }
            }

            // Every record is marshalled at a stride of structSize into unmanaged memory and
            // copied into a fresh arr, so FlashAction(1) later resends exactly this image.
            DataFormat_8295[] dfArry = lstSData.ToArray();
            byte buff_size = (byte)(dfArry.Length * structSize);

            arr = new byte[buff_size];
            // Initialize unmanged memory to hold the array.
            IntPtr buff = Marshal.AllocHGlobal(buff_size);
            for (i = 0; i < dfArry.Length; i++)
            {
                // Copy the array to unmanaged memory.
                Marshal.StructureToPtr(dfArry[i], (IntPtr)((long)buff + i * structSize), true);
            }
            Marshal.Copy(buff, arr, 0, buff_size);
            Marshal.FreeHGlobal(buff); // Release unmanaged memory.

            // NumOfDivs / 2 blocks of 32 bytes are sent, block i from offset i × 32 to
            // RegIndex[i]; for example, 10 divisions give 5 blocks to registers 0x20–0x28. A
            // failed block is logged and the remaining blocks are still sent.
            int iTimes = NumOfDivs / 2;
            byte lgth = 0;
            for (i = 0; i < iTimes; i++)
            {
                byte[] sData = new byte[32];
                lgth = 32;
                try
                {
                    Buffer.BlockCopy(arr, i * 32, sData, 0, 32);
                    uRtn = InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, RegIndex[i], ref lgth, sData, 0);
                    if (uRtn != 0)
                        LogFile.wrLog("[err_107]: IT8295_Block_RW() fail.", true);
                }
                catch (Exception e)
                {
                    LogFile.wrLog("[ex740]: " + e.Message, true);
                    uRtn = ERROR_INVALID_OPERATION;
                }
            }

            // -1 commits every division. In the byte form, 0xFF sets all eight bits.
            if (iApplyBit == -1)
            {
                // bNew1 uses a 9-bit word mask, 0x01FF. As in Apply and FlashAction, bNew2 uses
                // the 10-bit word mask, 0x03FF.
                if (bNew1)
                    uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x01ff, ref tmp);
                else if (bNew2)
                    uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x03ff, ref tmp);
                else
                    uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x17, 0xff, ref pNull, 0);       
            }
            else
            {               
                // A single division is committed as the mask 2^iApplyBit; for example, bit 3 gives
                // 8. The word form is used for bNew1 and bNew2 boards, and a single byte
                // otherwise.
                int iApply = (int)Math.Pow(2, iApplyBit);
                if (bNew1 || bNew2)
                    uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, (ushort)iApply, ref tmp);
                else
                    uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x17, (byte)iApply, ref pNull, 0);                
            }

            return uRtn;
        }

        /// <summary>
        /// Stops future FlashTimer ticks. A tick that is already running its burst still finishes.
        /// </summary>
        public void Disabled_Flash_Timer()
        {
            FlashTimer.Enabled = false;
        }

        /// <summary>
        /// Commits what is already in the controller without resending the image; write_to_mcu or
        /// ApplySetting must have sent it first. Any running flash timer is stopped first, and with
        /// -1 a pending software flash is started.
        /// </summary>
        public uint Apply(int iApplyBit = -1)
        {
            uint uRtn = 0;
            ushort tmp = 0;
            
            Disabled_Flash_Timer();

            if (iApplyBit == -1)
            {
                if(bNew1)
                    uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x01ff, ref tmp);
                else if(bNew2)
                    uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x03ff, ref tmp);
                else
                    uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x17, 0xff, ref pNull, 0);

                // PrepareFlashPatch2 reads the timing from division 0, and the timer repeats the
                // burst every wTime_base2 milliseconds. That value must be positive, because
                // System.Timers.Timer rejects an interval of zero or less.
                if (bPatchFlash && !bFlashPatchTaskRunning)
                {                    
                    PrepareFlashPatch2();
                    FlashTimer.Interval = iFlashCycle;
                    FlashTimer.Enabled = true;

                    // The first burst runs on the calling thread, so Apply blocks for iFlashCount
                    // × (on + off) milliseconds. Later bursts run on timer ticks.
                    for (int i = 0; i < iFlashCount; i++)
                    {
                        FlashAction(1);
                        Thread.Sleep(iFlashOnTime);

                        FlashAction(0);
                        Thread.Sleep(iFlashOffTime);
                    }
                }
            }
            else
            {                
                int iApply = (int)Math.Pow(2, iApplyBit);
                if (bNew1 || bNew2)
                    uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, (ushort)iApply, ref tmp);
                else
                    uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x17, (byte)iApply, ref pNull, 0);                
            }

            return uRtn;
        }

        /// <summary>
        /// Cancels all scene tasks and blocks, polling once a second, until SceneTasks has seen
        /// every task end. With no scenes running it does nothing, even if scenes are queued.
        /// </summary>
        public void StopSceneTask()
        {
            if (bSceneRunning)
            {
                cts.Cancel();
                LogFile.wrLog("%%%%%%% [msg_201]: cts.Cancel() is called %%%%%%%", false);

                bStartScenes = false;
                while (bSceneRunning)
                {
                    System.Threading.Thread.Sleep(1000);
                }
                LogFile.wrLog("[msg_251]: MCU_8295.StopsceneTask() is called, all SceneTask is stoped.", false);
            }
        }

        /// <summary>
        /// Sets or clears the white byte (bits 24–31) of one division and commits only that
        /// division. The RGB bits are untouched; for example, 0x00123456 switched on becomes
        /// 0xFF123456.
        /// </summary>
        public uint SwitchWhiteLight(int _iDivis, bool bTurnOn)
        {
            uint uRtn = 0;

            if (lstSData == null || _iDivis > lstSData.Count)
                return ERROR_INVALID_OPERATION;

            DataFormat_8295 _ds = lstSData[_iDivis];
            if (bTurnOn)
            {                
                _ds.dwColor |= 0xff000000;            
            }
            else
            {
                _ds.dwColor &= 0x00ffffff;                
            }
            lstSData[_iDivis] = _ds;
            LogFile.wrLog("[msg_427]: 8295 SwitchWhiteLight() - ApplySetting is called.", false);
            ApplySetting(_iDivis);            

            return uRtn;
        }

        /// <summary>
        /// Turns on the white light of the division selected for calibration. It fails while
        /// calibr_divis is still -1.
        /// </summary>
        public uint Show_WLight()
        {
            uint uRtn = 0;

            if (calibr_divis == -1 || calibr_divis > lstSData.Count)
                return ERROR_INVALID_OPERATION;

            SwitchWhiteLight(calibr_divis, true);

            return uRtn;
        }

        /// <summary>
        /// Writing register 0x1E with 0 is also the last step of Set_RGBStripLight_PinDefine(1).
        /// </summary>
        public uint SaveCurrentSetting()
        {
            return InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x1e, 0, ref pNull, 0);            
        }

        public uint IT8295_Reset()
        {
            return InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x1d, 0, ref pNull, 0);
        }
        
        /// <summary>
        /// Sets the combination of the Mainboard's on-chip coloured LED's.
        /// </summary>
        /// <param name="lPattern"></param>
        public uint SetLedArray(ArrayPattern lPattern, Color fgColor, Color bgColor)
        {
            uint uRtn = 0;

            if (LedArrayCtrl == ArrayCtrl.None)
                return ERROR_INVALID_OPERATION;

            if (LedArrayCtrl == ArrayCtrl.Ver1)
                uRtn = LED_Array_Ctrl_v1(lPattern, fgColor, bgColor);
            else
                uRtn = ERROR_INVALID_OPERATION;

            return uRtn;            
        }
        
        /// <summary>
        /// Maps a scene type to a controller mode, one to one. Any type not listed, Music for
        /// example, gives LMode_8295.Null.
        /// </summary>
        private LMode_8295 Rtn8295LMode(int iScenType)
        {
            LMode_8295 eLedMode = LMode_8295.Null;
            switch ((SceneType)iScenType)
            {
                case SceneType.Still:
                    eLedMode = LMode_8295.Static;
                    break;
                case SceneType.Breath:
                    eLedMode = LMode_8295.Pulse;
                    break;
                case SceneType.Flash:
                    eLedMode = LMode_8295.Flash;
                    break;
                case SceneType.Off:
                    eLedMode = LMode_8295.Off;
                    break;
                case SceneType.DFlash:
                    eLedMode = LMode_8295.DFlash;
                    break;
                case SceneType.Wave:
                    eLedMode = LMode_8295.Wave;
                    break;
                case SceneType.StarSlide:
                    eLedMode = LMode_8295.StarSlide;
                    break;
                case SceneType.Meteor:
                    eLedMode = LMode_8295.Meteor;
                    break;
                case SceneType.Shaking:
                    eLedMode = LMode_8295.Shaking;
                    break;
                case SceneType.Explode:
                    eLedMode = LMode_8295.Explode;
                    break;
                case SceneType.Recover:
                    eLedMode = LMode_8295.Recover;
                    break;
                case SceneType.DoubleMeteor:
                    eLedMode = LMode_8295.DoubleMeteor;
                    break;
                case SceneType.ColorStack:
                    eLedMode = LMode_8295.ColorStack;
                    break;
                case SceneType.ColorRain:
                    eLedMode = LMode_8295.ColorRain;
                    break;
                default:
                    break;
            }

            return eLedMode;
        }

        /// <summary>
        /// Gets registry value
        /// </summary>
        /// <param name="ValName">The name of value.</param>
        /// <param name="obj">The return value object. The default value is 0.</param>
        /// <returns>
        /// Returns ERROR_SUCCESS if the operation succeeds, ERROR_INVALID_OPERATION if the operation fails.
        /// </returns>
        private uint GetRegVal(string ValName, ref object obj)
        {
            uint uRtn = ERROR_SUCCESS;
            // Reads a value from the app's RGBFusion key under HKLM, opened with write access. A
            // missing value gives 0. A missing key or any exception also gives 0 and returns
            // ERROR_INVALID_OPERATION.
            Microsoft.Win32.RegistryKey rgKey = Microsoft.Win32.Registry.LocalMachine;
            string strRGBFusion = @"SOFTWARE\NORRANO\AppCenter\ApInfo\RGBFusion";
            try
            {
                rgKey = rgKey.OpenSubKey(strRGBFusion, true);
                if (rgKey != null)
                {
                    obj = rgKey.GetValue(ValName, 0);
                    // IsFirstRun is read once: a stored 1 is returned and the value is reset to 0
                    // in the same call. The (int) cast assumes the value is stored as a DWORD.
                    if (ValName == "IsFirstRun")
                    {
                        if ((int)obj == 1)
                        {
                            rgKey.SetValue("IsFirstRun", 0);
                        }
                    }
                }
                else
                {
                    obj = 0;
                    uRtn = ERROR_INVALID_OPERATION;
                }
            }
            catch (Exception e)
            {
                obj = 0;
                uRtn = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex338]: GetRegVal(), " + e.Message, true);
            }
            finally
            {
                if (rgKey != null)
                    rgKey.Close();
            }

            return uRtn;
        }

        /// <summary>
        /// Called by the LSpeed setter. It retimes every division according to its current Mode_Sel
        /// from the speed field, then applies all divisions only if at least one of them is Pulse,
        /// Flash, DFlash, Cycle or Wave.
        /// </summary>
        private uint SetSpeed()
        {
            uint uRtn = 0;
            bool bUpdated = false;

            bool bLogged = false;

            if (lstSData == null || lstSData.Count < 1)
                return ERROR_INVALID_OPERATION;

            lock (lockObj)
            {
                for (int i = 0; i < lstSData.Count; i++)
                {
                    DataFormat_8295 _ds = lstSData[i];
                    switch ((LMode_8295)_ds.Mode_Sel)
                    {
                        case LMode_8295.Pulse:
                            _ds.wTime_base0 = (ushort)LEDTiming.PluseTiming[speed, 0];
                            _ds.wTime_base1 = (ushort)LEDTiming.PluseTiming[speed, 1];
                            bUpdated = true;

                            // Only the first division that gets retimed is logged, because all
                            // divisions of the same mode receive the same values.
                            if (!bLogged)
                            {
                                LogFile.wrLog(string.Format("[msg_101]: MCU_8295.SetSpeed(), Set Pulse, wt0 = {0}, wt1 = {1}", _ds.wTime_base0, _ds.wTime_base1), false);
                                bLogged = true;
                            }
                            break;

                        case LMode_8295.Flash:
                        case LMode_8295.DFlash:
                            _ds.wTime_base0 = (ushort)LEDTiming.FlashTiming[speed, 0];
                            _ds.wTime_base1 = (ushort)LEDTiming.FlashTiming[speed, 1];
                            _ds.wTime_base2 = (ushort)LEDTiming.FlashTiming[speed, 2];
                            bUpdated = true;
                            if (!bLogged)
                            {
                                LogFile.wrLog(string.Format("[msg_102]: MCU_8295.SetSpeed(), Set Flash, wt0 = {0}, wt1 = {1}, wt2 = {2}", _ds.wTime_base0, _ds.wTime_base1, _ds.wTime_base2), false);
                                bLogged = true;
                            }                            
                            break;

                        case LMode_8295.Cycle:
                            _ds.wTime_base0 = (ushort)LEDTiming.CycleTiming[speed];
                            bUpdated = true;
                            
                            if (!bLogged)
                            {
                                LogFile.wrLog(string.Format("[msg_103]: MCU_8295.SetSpeed(), Set ColorCycle = {0}", _ds.wTime_base0), false);
                                bLogged = true;
                            }
                            break;

                        case LMode_8295.Wave:
                            _ds.wTime_base0 = (ushort)LEDTiming.WaveTiming[speed];
                            bUpdated = true;
                            break;
                        case LMode_8295.Music:
                            break;
                        case LMode_8295.Static:
                            break;
                    }
                    lstSData[i] = _ds;
                }

                if (bUpdated)
                {
                    LogFile.wrLog("[msg_428]: 8295 SetSpeed() - ApplySetting is called.", false);
                    uRtn = ApplySetting();
                }                
            }

            return uRtn;
        }

        /// <summary>
        /// Builds patchArr, a frame with the same timing but with every division Static and its RGB
        /// cleared, and leaves bPatchFlash set only if every division is Flash and the pause after
        /// each burst is at least 100 ms.
        /// </summary>
        private void PrepareFlashPatch()
        {
            if (lstSData == null || lstSData.Count <1)
                return;

            bPatchFlash = true;
            lstPatchFlashData = lstSData.ToList();

            for (int i = 0; i < lstPatchFlashData.Count; i++ )
            {
                DataFormat_8295 _ds = lstPatchFlashData[i];

                if (_ds.Mode_Sel != (byte)LMode_8295.Flash)
                {
                    bPatchFlash = false;
                    return;
                }
                else
                {
                    // Example: wTime_base1 300 with CtrlVal0 2 gives T1 600; wTime_base2 2000 then
                    // gives T2 1400, which passes the 100 ms test.
                    iPatchT1 = _ds.wTime_base1 * _ds.CtrlVal0;
                    iPatchT2 = _ds.wTime_base2 - iPatchT1;

                    if (iPatchT2 < 100)
                    {
                        bPatchFlash = false;
                        return;
                    }
                }

                _ds.Mode_Sel = (byte)LMode_8295.Static;
                _ds.dwColor &= 0xff000000;
                lstPatchFlashData[i] = _ds;
            }

            DataFormat_8295[] pAry = lstPatchFlashData.ToArray();
            byte buff_size = (byte)(pAry.Length * structSize);

            patchArr = new byte[buff_size];
            // Initialize unmanged memory to hold the array.
            IntPtr buff = Marshal.AllocHGlobal(buff_size);
            for (int i = 0; i < pAry.Length; i++)
            {
                // Copy the array to unmanaged memory.
                Marshal.StructureToPtr(pAry[i], (IntPtr)((long)buff + i * structSize), true);
            }

            Marshal.Copy(buff, patchArr, 0, buff_size);
            Marshal.FreeHGlobal(buff);
        }

        /// <summary>
        /// Derives the software flash timing from division 0 only, so every division flashes in
        /// step. Example: base0 100, base1 300, base2 2000, CtrlVal0 2 give on 100, off 200, pause
        /// 1400, two pulses, and a 2000 ms timer interval.
        /// </summary>
        private void PrepareFlashPatch2()
        {
            if (lstSData == null || lstSData.Count < 1)
                return;

            DataFormat_8295 _ds = lstSData[0];
            iFlashOnTime = _ds.wTime_base0;
            iFlashOffTime = _ds.wTime_base1 - _ds.wTime_base0;
            iFlashCycleTime = _ds.wTime_base2 - (_ds.wTime_base1 * _ds.CtrlVal0);
            iFlashCount = _ds.CtrlVal0;
            iFlashCycle = _ds.wTime_base2;

            LogFile.wrLog(string.Format("[msg_458]: iFlashOnTime= {0}, iOffTime = {1}, iFlashCycleTime = {2}", iFlashOnTime, iFlashOffTime, iFlashCycleTime), false);
        }

        /// <summary>
        /// Turns the scene list into the division's step data. Each step's transition runs from its
        /// own colour to the next step's colour, and the last one wraps to the first; three colours
        /// A, B and C give A→B, B→C and C→A.
        /// </summary>
        private void GetSceneData(int iDivs, List<Color_Sceenes_class> lstCs)
        {
            SceneModeData_8295 _scm = new SceneModeData_8295();
            _scm.m_mcuDivs = iDivs;
            for (int i = 0; i < lstCs.Count; i++)
            {
                Color cSt = Color.FromArgb((int)lstCs[i].Color);
                ScenesData _sd = new ScenesData(cSt, (SceneType)lstCs[i].Scenes_type, (ushort)lstCs[i].Showtime, lstCs[i].Speed, lstCs[i].Bri);
                _scm.m_lstSCD.Add(_sd);
                Color c_End;
                if (i == lstCs.Count - 1)
                    c_End = Color.FromArgb((int)lstCs[0].Color);
                else
                    c_End = Color.FromArgb((int)lstCs[i + 1].Color);

                _scm.m_lstTRD.Add(new TransitionData_8295(cSt, c_End, (ushort)lstCs[i].TransitionsTime));
            }
            lstSCMD.Add(_scm);
            // The first scene is shown at once, so a division already has its starting look before
            // StartSceneTasks runs.
            SetDivLedMode(iDivs, _scm.m_lstSCD[0]);
        }

        /// <summary>
        /// Starts the fade that follows scene trIdx and returns its length in whole units, which
        /// the caller sleeps away in seconds.
        /// </summary>
        private ushort StartTransition(int iTaskIdx, int iDivi, int trIdx)
        {
            SceneModeData_8295 _scm = lstSCMD[iTaskIdx];
            TransitionData_8295 _trd = _scm.m_lstTRD[trIdx];
            int iCend = _trd.cEnd.ToArgb();
            
            ushort iTrTime = _scm.m_lstTRD[trIdx].uTrTime;
            // bright_level is shared by the whole object, so one scene task setting it also
            // changes the brightness that later Flash and Transition calls on other divisions use.
            bright_level = (byte)_scm.m_lstSCD[trIdx].iBrightenss;

            SetDivLedMode(iDivi, LMode_8295.Transition, (uint)iCend, iTrTime,-1,true,true);
            
            return iTrTime;
        }

        /// <summary>
        /// Runs one task per queued division sequence, waits for all of them, then clears the queue
        /// and disposes the token source. Only StopSceneTask ends the tasks.
        /// </summary>
        private void SceneTasks()
        {
            ConcurrentBag<Task> cbTask = new ConcurrentBag<Task>();
            cts = new CancellationTokenSource();
            
            for (int j = 0; j < lstSCMD.Count; j++)
            {
                // A per-iteration copy of the loop index, so each lambda captures its own index
                // rather than the final value of j.
                int iSeq = j;

                Task _t = Task.Factory.StartNew(() => 
                {
                    ScenesTask(iSeq);
                }, cts.Token);
                
                cbTask.Add(_t);
            }

            // This is set only after all tasks have started; StopSceneTask polls it to know when
            // the tasks have really finished.
            bSceneRunning = true;
            Task.WaitAll(cbTask.ToArray());
            bSceneRunning = false;
            lstSCMD.Clear();
            cts.Dispose();
            cts = null;
        }

        /// <summary>
        /// Plays one division's sequence forever. It holds scene 0 for its sTime seconds, fades
        /// toward scene 1, then shows scene 1, 2 and so on in turn, wrapping to 0, with each fade
        /// followed by trTime + 1 seconds of waiting.
        /// </summary>
        private void ScenesTask(int iTask)
        {
            int i = 0;
            int iScene = 1;            

            if (iTask >= lstSCMD.Count)
            {
                LogFile.wrLog("[err_84]: index value is out of lstSCMD.", true);
                return;
            }
            SceneModeData_8295 _sc = lstSCMD[iTask];
            LogFile.wrLog(string.Format("<<<<<<<<<< [msg_85]: ScenesTask_{0} for Divison_{1} started >>>>>>>>>>", iTask, _sc.m_mcuDivs), false);
            // Waits are counted down one second at a time so that a cancel is noticed within about
            // a second. An sTime of 0 skips the hold entirely.
            i = _sc.m_lstSCD[0].sTime;
            for (; i > 0; i--)
            {
                if (cts.Token.IsCancellationRequested)
                {
                    LogFile.wrLog(string.Format("<<<<<<<<<< [msg_87]: ScenesTask_{0} for Divison_{1} break >>>>>>>>>>", iTask, _sc.m_mcuDivs), false);
                    goto L0;
                }
                System.Threading.Thread.Sleep(1000);
            }

            i = StartTransition(iTask, _sc.m_mcuDivs, 0);
            // The extra second lets the controller finish the fade before the next scene is
            // applied.
            i += 1;
            for (; i > 0; i--)
            {
                if (cts.Token.IsCancellationRequested)
                {
                    LogFile.wrLog(string.Format("<<<<<<<<<< [msg_88]: ScenesTask_{0} for Divison_{1} break >>>>>>>>>>", iTask, _sc.m_mcuDivs), false);
                    goto L0;
                }
                System.Threading.Thread.Sleep(1000);
            }

            while (true)
            {
                // Wraps the step index. Example with three scenes: the steps run 1, 2, 0, 1, 2 and
                // so on after the initial scene 0.
                if (iScene == _sc.m_lstSCD.Count)
                    iScene = 0;

                SetDivLedMode(_sc.m_mcuDivs, _sc.m_lstSCD[iScene]);

                i = _sc.m_lstSCD[iScene].sTime;
                for (; i > 0; i--)
                {
                    if (cts.Token.IsCancellationRequested)
                    {
                        LogFile.wrLog(string.Format("<<<<<<<<<< [msg_89]: ScenesTask_{0} for Divison_{1} break >>>>>>>>>>", iTask, _sc.m_mcuDivs), false);
                        goto L0;
                    }
                    System.Threading.Thread.Sleep(1000);
                }

                i = StartTransition(iTask, _sc.m_mcuDivs, iScene);
                i += 1;
                for (; i > 0; i--)
                {
                    if (cts.Token.IsCancellationRequested)
                    {
                        LogFile.wrLog(string.Format("<<<<<<<<<< [msg_90]: ScenesTask_{0} for Divison_{1} break >>>>>>>>>>", iTask, _sc.m_mcuDivs), false);
                        goto L0;
                    }
                    System.Threading.Thread.Sleep(1000);
                }

                iScene++;
            }
            L0:
            LogFile.wrLog(string.Format("<<<<<<<<<< [msg_86]: ScenesTask_{0} for Divison_{1} finished >>>>>>>>>>", iTask, _sc.m_mcuDivs), false);
        }

        /// <summary>
        /// Alternates patchArr and arr until bPatchFlash is cleared. It sleeps T1 − 20 ms, sends
        /// the cleared frame, then sleeps T2 − 20 ms and resends the full image.
        /// </summary>
        private void PatchFlashTask()
        {
            LogFile.wrLog("<<<<<<<<<<<<<<<<<<<<< [msg_792]: MCU_8295.PatchFlashTask is running. >>>>>>>>>>>>>>>>>>>>>>>", false);
            bFlashPatchTaskRunning = true;

            while (bPatchFlash)
            {
                Thread.Sleep(iPatchT1 - 20);
                ApplyPatch(patchArr);

                if (!bPatchFlash)
                    break;

                Thread.Sleep(iPatchT2 - 20);
                ApplyPatch(arr);
            }

            bFlashPatchTaskRunning = false;
            LogFile.wrLog("<<<<<<<<<<<<<<<<<<<<< [msg_793]: MCU_8295.PatchFlashTask is terminated. >>>>>>>>>>>>>>>>>>>>>>>", false);
        }

        /// <summary>
        /// Pulses the beat GPIO iFlashCount times, using the on and off times, then pauses for
        /// iFlashCycleTime. It leaves the GPIO low on every exit path and clears
        /// bFlashPatchTaskRunning.
        /// </summary>
        private void PatchFlashTask2()
        {
            LogFile.wrLog("<<<<<<<<<<<<<<<<<<<<< [msg_794]: MCU_8295.PatchFlashTask2 is running. >>>>>>>>>>>>>>>>>>>>>>>", false);
            bFlashPatchTaskRunning = true;

            while (bPatchFlash)
            {
                for (int i = 0; i < iFlashCount; i++)                                    
                {
                    InvkSMBCtrl.BeatGpioCtrl(1);
                    Thread.Sleep(iFlashOnTime);

                    if (!bPatchFlash)
                        goto L0;

                    InvkSMBCtrl.BeatGpioCtrl(0);
                    Thread.Sleep(iFlashOffTime);
                }

                if (!bPatchFlash)
                    break;

                Thread.Sleep(iFlashCycleTime);

                if (!bPatchFlash)
                    break;
            }
            
             L0:   
            InvkSMBCtrl.BeatGpioCtrl(0);            
            bFlashPatchTaskRunning = false;
            LogFile.wrLog("<<<<<<<<<<<<<<<<<<<<< [msg_795]: MCU_8295.PatchFlashTask2 is terminated. >>>>>>>>>>>>>>>>>>>>>>>", false);
        }

        /// <summary>
        /// Sends the "off" image (off_arr) when iOn is 0, or the current image (arr) otherwise,
        /// then commits every division. In the "off" path, an exception returns before the commit.
        /// </summary>
        private uint FlashAction(int iOn)
        {
            uint uRtn = 0;
            int iTimes = NumOfDivs / 2;
            int i;
            byte lgth = 32;
            byte[] sData = new byte[32];
            ushort tmp = 0;

            if (lstSData == null)
                return ERROR_INVALID_OPERATION;

            // iOn = 0 --> turn off led
            if (iOn == 0)
            {
                for (i = 0; i < iTimes; i++)
                {
                    try
                    {
                        Buffer.BlockCopy(off_arr, i * 32, sData, 0, 32);
                        uRtn = InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, RegIndex[i], ref lgth, sData, 0);
                        if (uRtn != 0)
                            LogFile.wrLog("[err_196]: IT8295_Block_RW() fail.", true);
                    }
                    catch (Exception e)
                    {
                        LogFile.wrLog("[ex748]: " + e.Message, true);
                        return ERROR_INVALID_OPERATION;
                    }
                }
            }
            // iOn = 1 --> turn on led
            else
            {
                for (i = 0; i < iTimes; i++)
                {
                    try
                    {
                        Buffer.BlockCopy(arr, i * 32, sData, 0, 32);
                        uRtn = InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, RegIndex[i], ref lgth, sData, 0);
                        if (uRtn != 0)
                            LogFile.wrLog("[err_198]: IT8295_Block_RW() fail.", true);
                    }
                    catch (Exception e)
                    {
                        LogFile.wrLog("[ex749]: " + e.Message, true);
                        uRtn = ERROR_INVALID_OPERATION;
                    }
                }
            }

            if (bNew1)
                uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x01ff, ref tmp);
            else if(bNew2)
                uRtn = InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x03ff, ref tmp);
            else
                uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x17, 0xff, ref pNull, 0);

            return uRtn;
        }

        /// <summary>
        /// Scales a colour channel to 20% and keeps any nonzero input visible: 255 gives 51, 3
        /// gives 0.6, which truncates to 0 and is raised to 1, and 0 stays 0.
        /// </summary>
        private byte ShrinkColor(byte cVal)
        {
            byte btRtn = 0;
            double fNew = (double)cVal;

            if (cVal > 0)
            {
                fNew = fNew * 0.2;
                btRtn = (byte)fNew;
                if (btRtn == 0)
                    btRtn = 1;
            }

            return btRtn;
        }

        /// <summary>
        /// For ai5 x8.0 Modify set color;
        /// </summary>
        /// <param name="lPattern"></param>
        /// <param name="fgColor"></param>
        /// <param name="bgColor"></param>
        /// <returns></returns>
        private uint LED_Array_Ctrl_v1(ArrayPattern lPattern, Color fgColor, Color bgColor)
        {
            // A nonzero pattern first sets the foreground colour (register 0x33) and the
            // background colour (register 0x34), each as B, G, R and 0, with a 20 ms pause after
            // each. Then the pattern itself is written to register 0x35. Pattern 0 sends only the
            // pattern.
            byte datalen = 4;
            byte[] _Color1 = new byte[datalen];
            byte[] _Color2 = new byte[datalen];
            if ((byte)lPattern != 0)
            {
                //fg_color
                _Color1[3] = 0x00;
                _Color1[2] = (byte)fgColor.R;
                _Color1[1] = (byte)fgColor.G;
                _Color1[0] = (byte)fgColor.B;
                if (InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, 0x33, ref datalen, _Color1, 0) != ERROR_SUCCESS)
                    LogFile.wrLog("[err_914]: LED_Array_Ctrl_v1(), Set array foreground color fail.", true);

                System.Threading.Thread.Sleep(20);

                //bg_color
                _Color2[3] = 0x00;
                _Color2[2] = (byte)bgColor.R;
                _Color2[1] = (byte)bgColor.G;
                _Color2[0] = (byte)bgColor.B;
                if (InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, 0x34, ref datalen, _Color2, 0) != ERROR_SUCCESS)
                    LogFile.wrLog("[err_915]: LED_Array_Ctrl_v1(), Set array background color fail.", true);

                System.Threading.Thread.Sleep(20);
            }

            uint uRtn = InvkSMBCtrl.MCU_Rw(IT2958_slvAddr, 0x35, (byte)lPattern, ref pNull, 0);
            if (uRtn != ERROR_SUCCESS)
                LogFile.wrLog("[err_916]: LED_Array_Ctrl_v1(), Set array pattern fail.", true);

            return uRtn;
        }

        /// <summary>
        /// Applies change.
        /// </summary>
        /// <param name="byteArry"></param>
        /// <returns></returns>
        private uint ApplyPatch(byte[] byteArry)
        {
            int i;
            ushort tmp = 0;
            
            // An empty image is rejected. Otherwise NumOfDivs / 2 blocks are sent, a failed or
            // throwing block is logged and skipped, and all nine bits of the 0x01FF word mask are
            // committed.
            if (byteArry.Length < 1)
                return ERROR_INVALID_OPERATION;

            int iTimes = NumOfDivs / 2;
            byte lgth = 0;
            for (i = 0; i < iTimes; i++)
            {
                byte[] sData = new byte[32];
                lgth = 32;
                try
                {
                    Buffer.BlockCopy(byteArry, i * 32, sData, 0, 32);
                    if (InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, RegIndex[i], ref lgth, sData, 0) != ERROR_SUCCESS)
                        LogFile.wrLog("[err_108]: IT8295_Block_RW() fail.", true);
                }
                catch (Exception e)
                {
                    LogFile.wrLog("[ex743]: " + e.Message, true);
                    continue;
                }
            }

            return InvkSMBCtrl.SMB_Word_RW(IT2958_slvAddr, 0x17, 0x00, 0x01ff, ref tmp);
        }

        /// <summary>
        /// Any speed outside 0–9 becomes 9, the last timing-table row, instead of being rejected.
        /// </summary>
        private int IsValid_Speed(int sp)
        {
            if (sp < 0 || sp > 9)
                return 9;
            else
                return sp;
        }

        /// <summary>
        /// Any brightness level outside 0–9 becomes 9, which LedBrightness maps to 100.
        /// </summary>
        private int IsValid_Brightness(int bri)
        {
            if (bri < 0 || bri > 9)
                return 9;
            else
                return bri;
        }

        /// <summary>
        /// Packs the records back to back at a stride of structSize and copies setting_ary_size
        /// bytes into _array. The target must hold at least that many bytes, which arr and off_arr
        /// do.
        /// </summary>
        private void CopyToArray(DataFormat_8295[] dfAry, ref byte[] _array)
        {
            IntPtr buff = Marshal.AllocHGlobal(setting_ary_size);
            for (int i = 0; i < dfAry.Length; i++)
            {
                // Copy the array to unmanaged memory.
                Marshal.StructureToPtr(dfAry[i], (IntPtr)((long)buff + i * structSize), true);
            }
            // Copy the unmanaged memory to the byte array.
            Marshal.Copy(buff, _array, 0, setting_ary_size);
            Marshal.FreeHGlobal(buff); // Release unmanaged memory.
        }

        /// <summary>
        /// Refreshes arr from lstSData and sends every block, but does not commit; the caller must
        /// follow with Apply or a write to register 0x17. The result is that of the last block.
        /// </summary>
        private uint write_to_mcu()
        {
            uint uRtn = 0;
            int i;
            DataFormat_8295[] dfArry = lstSData.ToArray();
            CopyToArray(dfArry, ref arr);
            int iTimes = NumOfDivs / 2;
            byte lgth = 32;
            for (i = 0; i < iTimes; i++)
            {
                byte[] sData = new byte[32];
                try
                {
                    Buffer.BlockCopy(arr, i * 32, sData, 0, 32);
                    uRtn = InvkSMBCtrl.IT8295_Block_RW(IT2958_slvAddr, RegIndex[i], ref lgth, sData, 0);
                    if (uRtn != 0)
                        LogFile.wrLog("[err_198]: IT8295_Block_RW() fail.", true);
                }
                catch (Exception e)
                {
                    LogFile.wrLog("[ex749]: " + e.Message, true);
                    uRtn = ERROR_INVALID_OPERATION;
                }
            }

            return uRtn;
        }

        /// <summary>
        /// Repeats the software flash burst on each timer tick. Each tick blocks a thread-pool
        /// thread for iFlashCount × (on + off) milliseconds.
        /// </summary>
        private void FlasgTimer_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < iFlashCount; i++)
            {
                FlashAction(1);
                Thread.Sleep(iFlashOnTime);

                FlashAction(0);
                Thread.Sleep(iFlashOffTime);
            }
        }
    }// end of class
}// end of namespace 
