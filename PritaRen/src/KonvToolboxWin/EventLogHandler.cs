using System;
using System.Diagnostics;

namespace KonvToolboxWin
{
    public static class EventLogHandler
    {
        private const string DefaultLog = "Application";

        /// <summary>
        /// Writes the entry under the running program's name in the Application log.
        /// </summary>
        public static void WriteToEventLog(string message, EventLogEntryType type)
        {
            WriteToEventLog(AppDomain.CurrentDomain.FriendlyName, DefaultLog, message, type);
        }

        /// <summary>
        /// Writes the entry to the console and to the event log, registering the source in the log
        /// first when it is new. A log that refuses the entry (no rights to register the source) is
        /// reported on the console only.
        /// </summary>
        public static void WriteToEventLog(string source, string log, string message, EventLogEntryType type)
        {
            Console.WriteLine($"{type}: {message}");
            try
            {
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, log);
                }

                EventLog.WriteEntry(source, message, type);
            }
            catch (Exception e)
            {
                Console.WriteLine($"{EventLogEntryType.Warning}: Event log {log}/{source}: {e.Message}");
            }
        }
    }
}
