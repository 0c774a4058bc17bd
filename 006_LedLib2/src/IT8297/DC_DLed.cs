/*
 * Streams an RGB byte frame to an HID LED strip controller. Callers put a frame into
 * display_buffer with update_buffer, and OutputLED(true) starts a background thread that every 60
 * ms copies the frame under buff_token and sends it as a series of 64-byte reports. Initial or
 * ResizeCtrlLen must run first, because nData, times and iLed set how many bytes are copied and
 * how they are split; OutputLED(false) aborts the thread.
 */
using System;
using System.Threading;

namespace LedLib2.IT8297
{
    public class DC_DLED
    {
        internal const uint ERROR_SUCCESS = 0x00000000;
        internal const uint ERROR_INVALID_OPERATION = 0x000010DD;

        private byte hDevice = 0;
        public LED_Strip DLed { get; private set; }
        public bool bStarted { get; private set; }

        private byte m_reportId = 0xCC;//204
        /// <summary>
        /// Holds the latest frame. Only the first nData bytes are copied in or out, so nData may
        /// not exceed 3000, which is 1000 LEDs.
        /// </summary>
        private byte[] display_buffer = new byte[3000];
        private byte[] usb_data_buffer = new byte[64];
        private byte[] tmpBuf = new byte[8];
        private ushort m_vid = 0x048D;
        private ushort m_pid = 0x8297;
        private ushort devUp = (ushort)(0xff89);
        /// <summary>
        /// Guards display_buffer together with nData, times and iLed, so the sender thread never
        /// sees a resize half done.
        /// </summary>
        private object buff_token = new object();
        private int times = 0;
        private int iLed = 0;
        private int nData = 0;
        private Thread OutLedThd;

        public DC_DLED(LED_Strip strip)
        {
            DLed = strip;
            bStarted = false;
        }

        public void Initial(byte hDev, int nLED)
        {
            hDevice = hDev;
            ResizeCtrlLen(nLED);
        }

        public void ResizeCtrlLen(int nLeds) // bug fix- resizing Dled crash
        {
            lock (buff_token)
            {
                // Each LED takes three bytes, split into full 57-byte chunks plus a remainder: 40
                // LEDs gives nData 120, times 2 and iLed 6.
                nData = nLeds * 3;
                times = nData / 57;
                iLed = nData % 57;
            }
        }


        public void update_buffer(byte[] buf)
        {
            // buf must hold at least nData bytes. The tmpBuf field only fills the ref parameter
            // here, because the write path never touches OutData.
            access_display_buffer(1, buf,ref tmpBuf);
        }

        public void OutputLED(bool bStart)
        {
            int intv = 60;

            if (bStarted != bStart)
            {
                if (!bStarted)
                {
                    OutLedThd = new Thread(show_frame_thread);
                    OutLedThd.IsBackground = true;
                    OutLedThd.Start(intv);
                    bStarted = true;
                }
                else
                {
                    OutLedThd.Abort();
                    OutLedThd = null;
                    bStarted = false;
                }

                bStarted = bStart;
            }
        }

        private void access_display_buffer(int rw, byte[] InData, ref byte[] OutData)
        {
            lock (buff_token)
            {
                if (rw == 0)
                {
                    Array.Copy(display_buffer, OutData, nData);
                }
                else
                {
                    Array.Copy(InData, display_buffer, nData);
                }
            }
        }



        private void OutputLED(byte[] lBuf)
        {
            int i = 0;
            int idx;
            byte[] usb_buff = new byte[64];
            for (idx = 0; idx < times; idx++)
            {
                Array.Clear(usb_buff, 0, usb_buff.Length);
                // Report layout: byte 0 is the report id, byte 1 the strip value, bytes 2-3 the
                // byte offset low then high, byte 4 the payload length, and the payload follows
                // from byte 5.
                usb_buff[0] = m_reportId;
                usb_buff[1] = (byte)DLed;
                usb_buff[2] = (byte)(i & 0xff);
                usb_buff[3] = (byte)((i >> 8) & 0xff);
                usb_buff[4] = 57;
                Array.Copy(lBuf, i, usb_buff, 5, 57);
                InvkGHidApi.WriteDataToDevice(m_vid, m_pid, hDevice, usb_buff, 64);
                i += 57;
            }

            //Send data buffer for the last time.
            Array.Clear(usb_buff, 0, usb_buff.Length);
            // The remainder report is always sent, at offset i with length iLed. With 120 bytes it
            // carries bytes 114 to 119. With an exact multiple of 57 it goes out with length 0.
            usb_buff[0] = m_reportId;
            usb_buff[1] = (byte)DLed;
            usb_buff[2] = (byte)(i & 0xff);
            usb_buff[3] = (byte)((i >> 8) & 0xff);
            usb_buff[4] = (byte)iLed;
            Array.Copy(lBuf, i, usb_buff, 5, iLed);
            InvkGHidApi.WriteDataToDevice(m_vid, m_pid, hDevice, usb_buff, 64);
        }

        private void show_frame_thread(object _obj)
        {
            int intv = (int)_obj;
            // Sized from nData when the thread starts, and grown when nData grows.
            byte[] tmpBuf = new byte[nData];
            while (true)
            {
                lock (buff_token)
                {
                    if (tmpBuf.Length < nData)
                        tmpBuf = new byte[nData];
                    // The local tmpBuf receives the copy. The lock inside access_display_buffer is
                    // the same monitor, which this thread can re-enter. Holding the lock through
                    // OutputLED keeps a resize from changing times or iLed in the middle of a
                    // frame.
                    access_display_buffer(0, this.tmpBuf ,ref tmpBuf);
                    OutputLED(tmpBuf);
                }
                Thread.Sleep((int)intv);
            }


        }

    }//end of class
}//end of namespace
