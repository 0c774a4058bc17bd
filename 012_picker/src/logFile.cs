/*
 * Writes messages to the Windows Application event log under the source "picker", registering that
 * source first if it is missing.
 */
using System.Diagnostics;
using System.Security;

namespace picker
{
    public class LogFile
    {
        /// <summary>
        /// Nothing is written when bShowMsg is false. A SecurityException from these calls is
        /// swallowed, so the message is silently dropped.
        /// </summary>
        public void wrLog(string log,  bool bShowMsg = true)
        {
            if (bShowMsg == true)
            {
                string sSource = "picker";
                string sLog = "Application";
                try
                {
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }

                    EventLog.WriteEntry(sSource, log, EventLogEntryType.Information);
                }
                catch (SecurityException)
                {
                }
            }
        }
    }
}
