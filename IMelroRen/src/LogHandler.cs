using KonvToolboxWin;
using Microsoft.Extensions.Logging;
using System;

namespace IMelroRen
{
    public class LogHandler
    {
        /// <summary>
        /// The service's logger; entries go to the console and the event log under FensaRexService.
        /// </summary>
        public static ILogger Logger { get; } = LoggerFactory.CreateLogger("FensaRexService");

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
