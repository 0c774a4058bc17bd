/*
 * Writes a message to the Windows Application event log under the source name given at
 * construction, and separately appends a timestamped line to a text file. The event-log write
 * happens only when bShowMsg is true. The file append happens whenever mLogFile names a file that
 * already exists, whatever bShowMsg says.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace pcar2
{
    public class LogFile
    {
        private string m_Name = "";
        private string m_logfile = "";

        public string mLogFile
        {
            set { m_logfile = value; }
            get { return m_logfile; }
        }

        public LogFile(string Name)
        {
            m_Name = Name;
        }

        public void wrLog(string log, bool bShowMsg = true)
        {
            if (bShowMsg)
            {
                string source = m_Name;
                string Log = "Application";
                // CreateEventSource runs outside the try, so a failure to register the source
                // propagates to the caller instead of being logged.
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, Log);
                }
                try
                {
                    EventLog.WriteEntry(source, log, EventLogEntryType.Information);
                }
                catch (Exception ex)
                {
                    EventLog.WriteEntry(source, "Write eventlog fail - " + ex.Message, EventLogEntryType.Information);
                }
            }
            // The file is only appended to and never created, so if the path does not exist
            // nothing is written.
            if (m_logfile != null && File.Exists(m_logfile))
            {
                using (FileStream fs = new FileStream(m_logfile, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter w = new StreamWriter(fs);

                    DateTime dt = DateTime.Now;
                    // Line layout is the name, a tab, the local time as month/day/year and 24-hour
                    // hour:minute:second, then " - " and the message.
                    String writelog = String.Format("{0}\t{1:MM/dd/yyyy HH:mm:ss} - {2}", m_Name, dt, log);
                    w.WriteLine(writelog);
                    w.Close();
                    fs.Close();

                }
            }
        }
    }
}
