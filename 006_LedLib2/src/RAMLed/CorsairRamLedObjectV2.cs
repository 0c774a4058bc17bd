/*
 * Finds memory modules whose reported manufacturer is corsair and whose part number starts with
 * cmw, probes eight bus addresses for controllers that answer, and then sends lighting commands to
 * each address found. The constructor runs detection once, which fills DDR_ADDR and sets
 * bCanControl. Every later command loops over DDR_ADDR; when bSkxCpu is set it routes each address
 * to controller 0 or 1, and otherwise it calls MCU_Rw. SetLedEffect maps an incoming RAM_LedMode
 * onto an effect number and stores it in one shared Cosair_DDR_Effect. It writes that effect block
 * to every module, then sends a follow-up 0x82 write to every module. For animated modes it also
 * arms a timer that periodically sends 0xC0 to all modules; static modes leave that timer stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using LedLib2.LED_V4;
namespace LedLib2.RAMLed
{
    public class CorsairRamLedObjectV2
    {
        
        /// <summary>
        /// Returned by SetLedEffect when bCanControl is false. The check runs after that call's
        /// writes have already been attempted.
        /// </summary>
        public const UInt32 ERROR_INVALID_OPERATION = 4317;

        /// <summary>
        /// Holds the bus addresses of controllers that answered the probe, taken from 0xB0–0xBE in
        /// ascending order. Every command method iterates this list, so an empty list makes them
        /// send nothing.
        /// </summary>
        public List<byte> DDR_ADDR = new List<byte>();

        /// <summary>
        /// Selects the two-controller path. Addresses below 184 (0xB8) go to controller 0 and
        /// higher ones to controller 1, so 0xB0–0xB6 use 0 and 0xB8–0xBE use 1.
        /// </summary>
        private bool bSkxCpu = false;

        private McuOnMB csMcuOnMb;

        private MBIdentify csMbId;

        /// <summary>
        /// True when detection passed the part checks and finished probing without an exception.
        /// This alone does not mean DDR_ADDR holds any address.
        /// </summary>
        public bool bCanControl { get; private set; }

        /// <summary>
        /// Records the last mode chosen by SetLedEffect, not a value read back from the modules. It
        /// stays Unknown until the first call.
        /// </summary>
        public CorsairLedMode2 CurrentLedMode { get; private set; }

        /// <summary>
        /// A single effect block shared across SetLedEffect calls. Its colors keep their previous
        /// values when a call passes -1 as the color, and they start at 0 (black) until a color is
        /// set.
        /// </summary>
        private Cosair_DDR_Effect Set_Effect_Seting;

        /// <summary>
        /// Created with no due time or period, so it never fires until SetLedEffect calls Change.
        /// Its callback, Sync_Timer, runs on a thread-pool thread.
        /// </summary>
        private Timer Sync_timer;
        
        public const UInt32 ERROR_SUCCESS = 0;
        /// <summary>
        /// These values match the Effect_ID bytes SetLedEffect writes: Color_Pulse 1, Rainbow_Wave
        /// 3, Rainbow 8 and Static 0x10 (16). Unknown appears only as the initial state.
        /// </summary>
        public enum CorsairLedMode2
        {
            Unknown = -1,
            Color_Shift = 0,
            Color_Pulse = 1,
            Spiral_RainBow = 2,
            Rainbow_Wave = 3,
            Color_Wave = 4, 
            Visor = 5,
            Rain = 6,
            Marquee = 7,
            Rainbow = 8,
            Sequential = 9,
            Static = 0x10

        }
        /// <summary>
        /// Fields follow the order in which Set_Effect_Mcu sends them: Effect_ID, Speed,
        /// Color_Type, Direction, then the first and second RGB triples.
        /// </summary>
        private class Cosair_DDR_Effect
        {
            public byte Effect_ID;

            public byte Speed ;

            public byte Color_Type ;

            public byte Direction ;

            public byte R1 ;

            public byte G1;


            public byte B1 ;

        

            public byte R2 ;

            public byte G2;


            public byte B2 ;


        }

        /// <summary>
        /// Stores the bus helpers and the platform flag before detection, because
        /// IsCorsairLedRamModule_V2 reads bSkxCpu to route its probes. Exceptions thrown while
        /// checking and probing modules are caught inside detection, but a null lstRamInfos throws
        /// at its Count check, which sits outside the try block.
        /// </summary>
        public CorsairRamLedObjectV2(List<RamModuleInfo> lstRamInfos,McuOnMB mom, MBIdentify mb_id,bool bIsSkx = false)
        {
            bCanControl = false;

            // Must be assigned before the detection call below, which reads it for every probe.
            bSkxCpu = bIsSkx;

            csMcuOnMb = mom;

            csMbId = mb_id;

            CurrentLedMode = CorsairLedMode2.Unknown;

            Set_Effect_Seting = new Cosair_DDR_Effect();

            // Detection also rebuilds DDR_ADDR, so this line both sets the flag and fixes which
            // addresses all later commands reach.
            bCanControl = IsCorsairLedRamModule_V2(lstRamInfos);

           
            // The callback-only Timer constructor leaves the timer disarmed; SetLedEffect arms it
            // with Change.
            Sync_timer = new Timer(Sync_Timer);
        }
        /// <summary>
        /// Timer callback: sends register 192 (0xC0) with data 0 to every module, the same write
        /// Set_Sync_Mcu makes. Return codes are ignored, so a module that fails does not stop the
        /// rest from being sent.
        /// </summary>
        private void Sync_Timer(System.Object Sender)
        {
            byte data_MCU = 0;

            foreach (byte item in DDR_ADDR)
            {
                // Same address split as every other loop: below 184 goes to controller 0,
                // otherwise controller 1.
                if (bSkxCpu)
                {
                    if (item < 184)
                    {
                        InvkSMBCtrl.Skx_SMB_ByteRW(0, item, 192, 0, ref data_MCU, 0);
                    }
                    else
                    {
                        InvkSMBCtrl.Skx_SMB_ByteRW(1, item, 192, 0, ref data_MCU, 0);
                    }
                }
                else
                {
                    InvkSMBCtrl.MCU_Rw(item, 192, 0, ref data_MCU, 0, 0);
                }
             

            }


        }
        /// <summary>
        /// Sends reset (0x23) to each module in turn, with 150 ms between modules. On SKX each
        /// address goes to controller 0 or 1 by the same split as the other loops.
        /// </summary>
        public void Reset()
        {
            foreach (byte item in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item < 184)
                    {
                        Set_Reset_Mcu_SKY(0, item);
                    }
                    else
                    {
                        Set_Reset_Mcu_SKY(1, item);
                    }
                }
                else
                {
                    Set_Reset_Mcu(item);
                }
                Thread.Sleep(150);
            }
        }
        /// <summary>
        /// Returns ERROR_SUCCESS, or ERROR_INVALID_OPERATION when bCanControl is false. Every case
        /// writes an effect block through SetPattern. The static cases first send the per-LED color
        /// table through SetColor.
        /// </summary>
        public UInt32 SetLedEffect(int _pattern, int _color, int brightness, int speed)
        {
            UInt32 bRtn = ERROR_SUCCESS;

            // A due time of -1 (Timeout.Infinite) disarms the timer, so no 0xC0 tick is scheduled
            // while the new effect is written. A callback that is already running is not waited
            // for.
            Sync_timer.Change(-1, 8192);

            // Color
            Color Color_obj = System.Drawing.Color.FromArgb(_color);
            // Color.FromArgb reads 0xAARRGGBB; for example, 0x00FF8000 gives R=255, G=128, B=0,
            // and both color slots get that same triple. -1 (0xFFFFFFFF) keeps the stored colors
            // rather than setting white.
            if (_color != -1)
            {
                Set_Effect_Seting.R1 = Color_obj.R;
                Set_Effect_Seting.G1 = Color_obj.G;
                Set_Effect_Seting.B1 = Color_obj.B;

                Set_Effect_Seting.R2 = Color_obj.R;
                Set_Effect_Seting.G2 = Color_obj.G;
                Set_Effect_Seting.B2 = Color_obj.B;
            }

            // The int is cast to RAM_LedMode. Any value not listed below, including an undefined
            // one, falls to the default static case.
            switch ((RAM_LedMode)_pattern)
            {
                // if the source pattern is Breath
                // then convert it to be a corsair's pattern of Color_Pulse
                case RAM_LedMode.Breath:
                    // Breath becomes effect 1 with direction 0, color type 1 and speed 2, using
                    // the stored colors.
                    CurrentLedMode = CorsairLedMode2.Color_Pulse;
                    Set_Effect_Seting.Effect_ID = 1;
                    Set_Effect_Seting.Direction = 0;
                    Set_Effect_Seting.Color_Type = 1;
                    Set_Effect_Seting.Speed = 2;

                    SetPattern(Set_Effect_Seting);

                    // The first 0xC0 tick comes 150 ms after SetPattern returns and then repeats
                    // every 8192 ms, until the next SetLedEffect call disarms the timer.
                    Sync_timer.Change(150, 8192);

                    break;
                // source pattern Cycle -> Rainbow
                case RAM_LedMode.Cycle:
                    // Cycle becomes effect 8 with direction 1 and color type 0, where the static
                    // and pulse cases use 1.
                    CurrentLedMode = CorsairLedMode2.Rainbow;
                    Set_Effect_Seting.Effect_ID = 8;
                    Set_Effect_Seting.Direction = 1;
                    Set_Effect_Seting.Color_Type = 0;
                    Set_Effect_Seting.Speed = 1;


             
                    SetPattern(Set_Effect_Seting);

                    // The rainbow modes repeat every 20000 ms instead of 8192 ms.
                    Sync_timer.Change(150, 20000);

                    break;

                // Off writes black even when a color was passed: it overrides the triples set
                // above and leaves the timer disarmed.
                case RAM_LedMode.Off:
                    CurrentLedMode = CorsairLedMode2.Static;
                    // static black
                    Set_Effect_Seting.R1 = 0;
                    Set_Effect_Seting.G1 = 0;
                    Set_Effect_Seting.B1 = 0;

                    Set_Effect_Seting.R2 = 0;
                    Set_Effect_Seting.G2 = 0;
                    Set_Effect_Seting.B2 = 0;

                    // 16 is CorsairLedMode2.Static (0x10).
                    Set_Effect_Seting.Effect_ID = 16;
                    Set_Effect_Seting.Direction = 0;
                    Set_Effect_Seting.Color_Type = 1;
                    Set_Effect_Seting.Speed = 0;

                    // The color table and its 0x82/2 write go out before SetPattern's effect block
                    // and 0x82/1 write. Each call ends with a 150 ms pause, so this path takes at
                    // least 300 ms.
                    SetColor(Set_Effect_Seting.R1, Set_Effect_Seting.G1, Set_Effect_Seting.B1);

                    SetPattern(Set_Effect_Seting);
                    break;

                case RAM_LedMode.Rainbow:
                    // Rainbow maps to Rainbow_Wave, effect 3, with the same direction, color type
                    // and speed as Cycle.
                    CurrentLedMode = CorsairLedMode2.Rainbow_Wave;
                    Set_Effect_Seting.Effect_ID = 3;
                    Set_Effect_Seting.Direction = 1;
                    Set_Effect_Seting.Color_Type = 0;
                    Set_Effect_Seting.Speed = 1;

                    SetPattern(Set_Effect_Seting);

                    Sync_timer.Change(150, 20000);

                    break;
                default:
                    // Any other pattern is static with the stored color. That is the new triple
                    // when _color is not -1, otherwise the previous triple, or black if no color
                    // was ever set.
                    CurrentLedMode = CorsairLedMode2.Static;
                    Set_Effect_Seting.Effect_ID = 16;
                    Set_Effect_Seting.Direction = 0;
                    Set_Effect_Seting.Color_Type = 1;
                    Set_Effect_Seting.Speed = 0;

                    SetColor(Set_Effect_Seting.R1, Set_Effect_Seting.G1, Set_Effect_Seting.B1);

                    SetPattern(Set_Effect_Seting);
                    break;
            }

            // Detection can fail before probing; in that case it never filled DDR_ADDR, so the
            // loops above sent nothing.
            if (!bCanControl)
            {
                return ERROR_INVALID_OPERATION;
            }

            return bRtn;

        }
        /// <summary>
        /// 設定進入某種效果
        /// </summary>
        /// <param name="Setting_Effect"></param>
        /// <returns></returns>
        private UInt32 SetPattern(Cosair_DDR_Effect Setting_Effect)
        {
           
            // Works in two passes. The first pass writes the full effect block to every module;
            // the second sends register 0x82 with 1 to each of them. No module gets its 0x82 write
            // until all blocks are written. dTime1 and dTime2 hold the time around each non-SKX
            // block write, indexed by iCount in module order.
            DateTime[] dTime1 = new DateTime[DDR_ADDR.Count];
            DateTime[] dTime2 = new DateTime[DDR_ADDR.Count];
            int iCount = 0;
            UInt32 bRtn = ERROR_SUCCESS;

            foreach (byte item in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item < 184)
                    {                        
                        Set_Effect_Mcu_SKY(0, Setting_Effect.Effect_ID, Setting_Effect.Speed, Setting_Effect.Color_Type, Setting_Effect.Direction, Setting_Effect.R1, Setting_Effect.G1, Setting_Effect.B1, Setting_Effect.R2, Setting_Effect.G2, Setting_Effect.B2, item);
                    }
                    else
                    {
                        
                        Set_Effect_Mcu_SKY(1, Setting_Effect.Effect_ID, Setting_Effect.Speed, Setting_Effect.Color_Type, Setting_Effect.Direction, Setting_Effect.R1, Setting_Effect.G1, Setting_Effect.B1, Setting_Effect.R2, Setting_Effect.G2, Setting_Effect.B2, item);
                    }

                }
                else
                {
                    dTime1[iCount] = DateTime.Now;

                    Set_Effect_Mcu(Setting_Effect.Effect_ID, Setting_Effect.Speed, Setting_Effect.Color_Type, Setting_Effect.Direction, Setting_Effect.R1, Setting_Effect.G1, Setting_Effect.B1, Setting_Effect.R2, Setting_Effect.G2, Setting_Effect.B2, item);
                    dTime2[iCount] = DateTime.Now;
                    iCount++;
                }
                
            }

            // The second pass reuses the same address split, so each module receives its 0x82
            // write on the same controller as its effect block.
            foreach (byte item1 in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item1 < 184)
                    {
                        Set_OK_SKY(0, item1, 1);
                    }
                    else
                    {
                        Set_OK_SKY(1, item1, 1);
                    }
                }
                else
                {
                    Set_OK(item1, 1);
                }
                
            }


            // Pauses 150 ms after the last 0x82 write; SetLedEffect then arms the timer with a
            // further 150 ms due time.
            Thread.Sleep(150);

            // Bus return codes are not collected, so this returns ERROR_SUCCESS whenever the loops
            // finish.
            return bRtn;
        }
        /// <summary>
        /// Multiplies the level by 10, then casts it to byte for register 0x10 on each module.
        /// Levels 1..25 give 10..250, while 26 gives 260, which the unchecked cast wraps to 4.
        /// </summary>
        private UInt32 SetBrightness(int briLevel)
        {
            // 1~25
            briLevel = briLevel * 10;

            UInt32 bRtn = ERROR_SUCCESS;

            foreach (byte item in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item < 184)
                    {

                        Set_Brighness_Mcu_SKY(0, (byte)briLevel, item);
                    }
                    else
                    {

                        Set_Brighness_Mcu_SKY(1, (byte)briLevel, item);
                    }
                }
                else
                {
                    Set_Brighness_Mcu((byte)briLevel, item);
                }         
            }

            return bRtn;
        }
        /// <summary>
        /// Sends the same seven-slot color table to every module, then 0x82 with 2 to every module,
        /// then pauses 150 ms. The int arguments are cast to byte, so values above 255 keep only
        /// their low 8 bits; for example, 300 becomes 44.
        /// </summary>
        private UInt32 SetColor(int R, int G, int B)
        {
            UInt32 bRtn = ERROR_SUCCESS;

            foreach (byte item in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item < 184)
                    {
                        Set_Static_Color_MCU_SKY(0, (byte)R, (byte)G, (byte)B, item);
                    }
                    else
                    {
                        Set_Static_Color_MCU_SKY(1, (byte)R, (byte)G, (byte)B, item);
                    }
                }
                else
                {
                    Set_Static_Color_MCU((byte)R, (byte)G, (byte)B, item);
                }
            }


            // As in SetPattern, every table is written before any module gets its 0x82 write.
            foreach (byte item1 in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item1 < 184)
                    {
                        Set_OK_SKY(0, item1, 2);
                    }
                    else
                    {
                        Set_OK_SKY(1, item1, 2);
                    }
                }
                else
                {
                    Set_OK(item1, 2);
                }
                
            }


            Thread.Sleep(150);

            return bRtn;
        }
        /// <summary>
        /// Calls SetLedEffect with pattern 0 and color 0. Since 0 is not -1, both stored triples
        /// become black before the pattern is applied. Returns 0 whatever SetLedEffect returns.
        /// </summary>
        public UInt32 TurnOff()
        {
            int iRtn = 0;

            SetLedEffect(0, 0, 0, 0);

            
            return (UInt32)iRtn;
        }
        /// <summary>
        /// Returns false for an empty list, or for any module whose trimmed, lower-cased
        /// manufacturer is not "corsair" or whose part number is null, empty or not prefixed "cmw".
        /// Only then is DDR_ADDR cleared and rebuilt by probing. The result is true even if no
        /// address answers, and false when an exception reaches the catch.
        /// </summary>
        private bool IsCorsairLedRamModule_V2(List<RamModuleInfo> lstRam)
        {
            // One buffer is shared across all probes. It starts at 0xff, which is outside the
            // accepted values 1–3.
            byte data_MCU = 0xff;

            bool bRtn = true;

            //動態燈條
            List<byte> CorAddr = new List<byte>() { 0xb0, 0xb2, 0xb4, 0xb6, 0xb8, 0xba, 0xbc, 0xbe };

            // module count must >= 1
            if (lstRam.Count < 1)
            {
                // not exists
                return false;
            }

            // A null manufacturer throws in ToLower. A part number shorter than three characters
            // after trimming, such as "cm", throws in Substring. Both exceptions land in the catch
            // and make the result false.
            try
            {
                // all modules manufacturer must be corsair
                foreach (RamModuleInfo item in lstRam)
                {
                    if (item.mManufacture.ToLower().Trim() != "corsair")
                    {
                        return false;
                    }

                    if (string.IsNullOrEmpty(item.mPartNumber))
                    {
                        return false;
                    }

                    if (item.mPartNumber.ToLower().Trim().Substring(0, 3) != "cmw")
                    {
                        return false;
                    }
                }

                // Cleared only after every module passes the part checks.
                DDR_ADDR.Clear();

                // Eight candidate addresses, 0xB0 to 0xBE in steps of 2, are probed in ascending
                // order, so DDR_ADDR stays sorted.
                foreach (byte item in CorAddr)
                {

                    if (bSkxCpu)
                    {
                        if (item < 184)
                        {
                            
                            // Probes register 0x44 with data 0x02 and 1 as the last argument. A
                            // zero return with data_MCU equal to 1, 2 or 3 marks a controller; on
                            // this path each address is tried once.
                            if (0 == InvkSMBCtrl.Skx_SMB_ByteRW(0, item, 0x44, 0x02, ref data_MCU, (1)))
                            {
                                if (data_MCU == 3 || data_MCU == 2 || data_MCU == 1)
                                {
                                    DDR_ADDR.Add(item);
                                }
                            }
                        }
                        else
                        {
                            //CPU2
                            if (0 == InvkSMBCtrl.Skx_SMB_ByteRW(1, item, 0x44, 0x02, ref data_MCU, (1)))
                            {
                                if (data_MCU == 3 || data_MCU == 2 || data_MCU == 1)
                                {
                                    DDR_ADDR.Add(item);
                                }
                            }
                        }

                    }
                    else
                    {
                        // Tries each address up to five times. A nonzero return or a value outside
                        // 1–3 triggers another try. The first match adds the address and breaks,
                        // so an address is never added twice.
                        for (int i = 5; i > 0; i--)
                        {
                            if (0 == InvkSMBCtrl.MCU_Rw(item, 0x44, 0x02, ref data_MCU, (1), 0))
                            {

                                if (data_MCU == 3 || data_MCU == 2 || data_MCU == 1)
                                {
                                    DDR_ADDR.Add(item);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

                // Addresses already added to DDR_ADDR before the exception stay in the list.
                bRtn = false;                
            }

            

            return bRtn;
        }

        /// <summary>
        /// Reset所有MCU
        /// </summary>
        /// <param name="Sel_Control"></param>
        /// <param name="Mcu_Addr"></param>
        /// <returns></returns>
        private UInt32 Set_Reset_Mcu_SKY(byte Sel_Control, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            // Register 0x23 with data 1 and a final argument of 0.
            return InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, 0x23, 1, ref Data_MCU, 0);
        }

        /// <summary>
        /// Reset所有MCU
        /// </summary>
        /// <param name="Mcu_Addr"></param>
        /// <returns></returns>
        private UInt32 Set_Reset_Mcu(byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            UInt32 dwWaitMs = 0;


            // Same 0x23/1 write through MCU_Rw, passing a wait of 0.
            return InvkSMBCtrl.MCU_Rw(Mcu_Addr, 0x23, 1, ref Data_MCU, 0, dwWaitMs);
        }
        /// <summary>
        /// Sends the same per-module 0xC0 write as the timer callback, once, on demand. Returns
        /// ERROR_SUCCESS whenever the loop finishes.
        /// </summary>
        private UInt32 Sync_Mcu()
        {
            UInt32 bRtn = ERROR_SUCCESS;

            foreach (byte item in DDR_ADDR)
            {
                if (bSkxCpu)
                {
                    if (item < 184)
                    {
                        Set_Sync_Mcu_SKY(0, item);
                    }
                    else
                    {
                        Set_Sync_Mcu_SKY(1, item);
                    }
                }
                else
                {
                    Set_Sync_Mcu(item);
                }
               
            }
            return bRtn;
        }

        private UInt32 Set_Sync_Mcu_SKY(byte Sel_Control, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            // Register 0xC0 (192) with data 0, the write the timer repeats.
            return InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, 0xc0, 0, ref Data_MCU, 0);
        }

        private UInt32 Set_Sync_Mcu(byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            UInt32 dwWaitMs = 0;


            return InvkSMBCtrl.MCU_Rw(Mcu_Addr, 0xc0, 0, ref Data_MCU, 0, dwWaitMs);
        }

        private UInt32 Set_Brighness_Mcu_SKY(byte Sel_Control, byte Bri, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            // Register 0x10 takes the brightness byte directly; this call has no wait argument.
            return InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, 0x10, Bri, ref Data_MCU, 0);
        }

        private UInt32 Set_Brighness_Mcu(byte Bri, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            // This wait of 150 is passed with each non-SKX brightness write, one module at a time.
            UInt32 dwWaitMs = 150;


            return InvkSMBCtrl.MCU_Rw(Mcu_Addr, 0x10, Bri, ref Data_MCU, 0, dwWaitMs);
        }

        /// <summary>
        /// Decimal 33 and 32 are the 0x21 and 0x20 registers that Set_Effect_Mcu uses. It writes
        /// 0x21 with 0, then a byte stream on 0x20: effect ID, speed, color type, direction, R1 G1
        /// B1, 0xFF, R2 G2 B2, 0xFF, then zero padding. Each byte's meaning depends on its
        /// position, so reordering these calls changes what the controller receives.
        /// </summary>
        private void Set_Effect_Mcu_SKY(byte Sel_Control, byte Effect_ID, byte Speed, byte Color_Type, byte Direction, byte R1, byte G1, byte B1, byte R2, byte G2,byte B2, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)33, (byte)0, ref Data_MCU, 0);//LED ALL 
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, Effect_ID, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, Speed, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, Color_Type, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, Direction, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, R1, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, G1, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, B1, ref Data_MCU, (byte)0);
            // 0xFF follows each RGB triple, as in the static color table.
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)255, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, R2, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, G2, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, B2, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)255, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)32, (byte)0, ref Data_MCU, (byte)0);

        }

        /// <summary>
        /// Sends the same 0x21 then 0x20 byte stream as the SKX form, through MCU_Rw. Only the
        /// first call passes an explicit wait of 0; the 0x20 writes use the five-argument call.
        /// </summary>
        private void Set_Effect_Mcu(byte Effect_ID, byte Speed, byte Color_Type, byte Direction, byte R1, byte G1, byte B1, byte R2, byte G2, byte B2, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            UInt32 dwWaitMs = 0;

            // 0x21 with 0 always precedes the first 0x20 data byte.
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, 0x21, 0, ref Data_MCU, 0, dwWaitMs);//LED ALL 
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, Effect_ID, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, Speed, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, Color_Type, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, Direction, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, R1, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, G1, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, B1, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)255, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, R2, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, G2, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, B2, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)255, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0, ref Data_MCU, (byte)0);

        }
        /// <summary>
        /// Writes 0x21 with 0, then 28 bytes to 0x20: seven repeats of R, G, B, 0xFF, so all seven
        /// slots get the same color. The numbered comments give each byte's position in that
        /// stream.
        /// </summary>
        private void Set_Static_Color_MCU_SKY(byte Sel_Control, byte R, byte G, byte B, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            //0.LED ALL
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x21, (byte)0, ref Data_MCU, 0);

            //1.R1
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //2. G1
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //3.B1
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //4.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //5.R2
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //6.G2
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //7.B2
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //8.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //9.R3
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //10.G3
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //11.B3
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //12.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //13.R4
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //14.G4
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //15.B4
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //16.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //17.R5
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //18.G5
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //19.B5
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //20.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //21.R6
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //22.G6
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //23.B6
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //24.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //25.R7
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //26.G7
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //27.B7
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //28.Fixed Value
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, (byte)0x20, (byte)(0xff), ref Data_MCU, (byte)0);

        }

        /// <summary>
        /// Same 0x21 write plus 28-byte 0x20 stream through MCU_Rw, with the first call passing a
        /// wait of 0.
        /// </summary>
        private void Set_Static_Color_MCU(byte R, byte G, byte B, byte Mcu_Addr)
        {
            byte Data_MCU = 0xff;

            UInt32 dWaitMs = 0;

            //0.LED ALL
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, 0x21, 0, ref Data_MCU, 0, dWaitMs);

            //1.R1
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //2. G1
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //3.B1
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //4.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //5.R2
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //6.G2
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //7.B2
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //8.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //9.R3
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //10.G3
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //11.B3
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //12.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //13.R4
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //14.G4
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //15.B4
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //16.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //17.R5
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //18.G5
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //19.B5
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //20.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //21.R6
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //22.G6
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //23.B6
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //24.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)0xff, ref Data_MCU, (byte)0);

            //25.R7
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(R), ref Data_MCU, (byte)0);

            //26.G7
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(G), ref Data_MCU, (byte)0);

            //27.B7
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(B), ref Data_MCU, (byte)0);

            //28.Fixed Value
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, (byte)0x20, (byte)(0xff), ref Data_MCU, (byte)0);

        }
        /// <summary>
        /// Writes register 0x82 with the command byte: SetPattern sends 1 after the effect blocks,
        /// and SetColor sends 2 after the color tables. Nothing is returned, so a failed write goes
        /// unreported.
        /// </summary>
        private void Set_OK_SKY( byte Sel_Control, byte Mcu_Addr, byte Command)
        {
            byte Data_MCU = 0xff;
            InvkSMBCtrl.Skx_SMB_ByteRW(Sel_Control, Mcu_Addr, 0x82, Command, ref Data_MCU, (byte)0);
        }
        /// <summary>
        /// Same 0x82 write through MCU_Rw, with a wait of 0.
        /// </summary>
        private void Set_OK(byte Mcu_Addr, byte Command)
        {
            byte Data_MCU = 0xff;
            InvkSMBCtrl.MCU_Rw(Mcu_Addr, 0x82, Command, ref Data_MCU, (byte)0, (UInt32)0);
        }

    }
}
