using System;
using System.Threading;

namespace Norrano.ULightingEffects
{
    /// <summary>
    /// The system-wide mutex that every program touching the SMBus holds around its transfers.
    /// </summary>
    public static class UleMutexAssistant
    {
        private const string MUTEX_NAME = "Global\\Access_SMBUS.HTP.Method";
        private static Mutex smbMutex;

        public static void Open()
        {
            if (smbMutex == null)
                smbMutex = new Mutex(false, MUTEX_NAME);
        }

        /// <summary>
        /// Waits for the bus; -1 waits without a limit. An abandoned mutex counts as acquired.
        /// </summary>
        public static bool WaitSmBus(int millisecondsTimeout)
        {
            Open();
            try
            {
                return smbMutex.WaitOne(millisecondsTimeout);
            }
            catch (AbandonedMutexException)
            {
                return true;
            }
        }

        public static void ReleaseSmBus()
        {
            try
            {
                smbMutex?.ReleaseMutex();
            }
            catch (ApplicationException)
            {
                // Not held by this thread.
            }
        }
    }
}
