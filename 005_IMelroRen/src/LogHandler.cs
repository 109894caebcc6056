using KonvToolboxWin;
using System;

namespace IMelroRen
{
    public class LogHandler
    {
        /// <summary>
        /// When run interactively, the message goes to the console only, whatever onlyConsole says.
        /// When run as a service, the message goes to the event log unless onlyConsole is set, in
        /// which case it is dropped.
        /// </summary>
        public static void HandleMessage(System.Diagnostics.EventLogEntryType eventLogEntryType, string info, bool onlyConsole)
        {
            if (Environment.UserInteractive)
            {
                Console.WriteLine($"{eventLogEntryType}: {info}");
            }
            else
                if (!onlyConsole)
                    EventLogHandler.WriteToEventLog("FensaRexService", "Program", info, eventLogEntryType);
        }
    }
}
