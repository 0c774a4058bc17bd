/*
 * Drives LEDs on a set of M.2 SSDs reached through an NCT5945 channel switch on SMBus. Before
 * writing each SSD's effect, SetLedEffect selects that SSD's smbus_ch on the switch, and
 * afterwards it selects channel 1 again. Write_NCT5945 does nothing and returns 0 when
 * bSwitchExist is false; otherwise it uses a named mutex so that switch access is serialized
 * across processes.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows;
using LedLib2.LED_V4;


namespace LedLib2.LedDevsUseIT8232
{
    public class AorMDot2Collection
    {
        internal const uint ERROR_SUCCESS = 0x00000000;
        internal const uint ERROR_INVALID_OPERATION = 0x0000010DD;
        internal const byte NCT5945_SMBus_SlaveAddr = 0xEE;
        internal const byte NCT5945_SMBus_SlaveAddr_New = 0xE8;

        public List<AOR_MDot2SSD> lstSSD = new List<AOR_MDot2SSD>();
        /// <summary>
        /// Only Add refreshes this count, so the index checks in SetLedEffect depend on devices
        /// being added through Add.
        /// </summary>
        public int DevicesCount { get; private set; }
        public MBIdentify MbIden { get; set; }
        public bool bSwitchExist { get; set; }
        private string NCT5945MutexName = "NCT5945_Mutext";

        public AorMDot2Collection()
        {
            DevicesCount = 0;
            MbIden = MBIdentify.UnknownMB;
            bSwitchExist = false;
        }

        public uint SetLedEffect(IT8232_LedMode mode, int iColor, int speedLv, int BrightnessLv, int DevIndex = -1, bool bApplyNow = true)
        {
            uint u = 0;

            if (DevicesCount < 1)
            {
                return ERROR_INVALID_OPERATION;
            }

            // -1 means every device in lstSSD; u then holds only the last device's result, and the
            // switch results are not checked.
            if (DevIndex == -1)
            {
                //for all devices
                foreach (AOR_MDot2SSD preDev in lstSSD)
                {
                    Write_NCT5945(preDev.smbus_ch);
                    u = preDev.SetLedEffect(mode, iColor, speedLv, BrightnessLv, true);
                }
                Write_NCT5945(1);
            }
            else
            {
                // only for selected dev
                if (DevIndex >= DevicesCount)
                {
                    return ERROR_INVALID_OPERATION;
                }

                Write_NCT5945(lstSSD[DevIndex].smbus_ch);
                u = lstSSD[DevIndex].SetLedEffect(mode, iColor, speedLv, BrightnessLv, true);
                Write_NCT5945(1);
            }

            return u;
        }

        public void Add(AOR_MDot2SSD ssd)
        {
            lstSSD.Add(ssd);
            DevicesCount = lstSSD.Count;
        }

        public uint TurnOff()
        {
            // Uses Static mode with color 0, speed 0 and brightness level 9 on every device.
            return SetLedEffect(IT8232_LedMode.Static, 0, 0, 9, -1);
        }

        private uint Write_NCT5945(byte ch)
        {
            uint u = 0;
            byte p = 0x00;
            byte _TEMP_NCT5945_SLAVEADDR = NCT5945_SMBus_SlaveAddr_New;
            bool firstLock = false;
            Mutex gMutext = null;
            if (!bSwitchExist)
            {
                return u;
            }
            try
            {

                // Requests ownership of the named mutex when creating it. If it already existed,
                // firstLock is false and the call blocks in WaitOne until the mutex is free. The
                // finally block releases it in both cases.
                gMutext = new Mutex(true, NCT5945MutexName, out firstLock);
                if (!firstLock)
                {
                    gMutext.WaitOne();
                }
                // The I_X299G board uses switch address 0xEE; every other board uses 0xE8.
                if (MbIden == MBIdentify.I_X299G)
                {
                    _TEMP_NCT5945_SLAVEADDR = NCT5945_SMBus_SlaveAddr;
                }
                // Writes ch to register 0x00 of the switch. A thrown exception is logged and
                // reported as ERROR_INVALID_OPERATION.
                u = InvkSMBCtrl.MCU_Rw(_TEMP_NCT5945_SLAVEADDR, 0x00, ch, ref p, 0, 0);
            }
            catch (Exception ex)
            {
                u = ERROR_INVALID_OPERATION;
                LogFile.wrLog("[ex747]: Write_NCT5945(), " + ex.Message);
            }
            finally
            {
                if (gMutext != null)
                {
                    gMutext.ReleaseMutex();
                }
            }

            return u;
        }

    }//end of class

}//end of namespace
