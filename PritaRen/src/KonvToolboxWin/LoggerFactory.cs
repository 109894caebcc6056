/*
 * Makes Microsoft.Extensions.Logging loggers that send each entry to the console and to the
 * Windows Application event log through EventLogHandler. The logger's name is used as the event
 * source, so each name appears as its own source.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace KonvToolboxWin
{
    /// <summary>
    /// Loggers that write through EventLogHandler, with the category as event source.
    /// </summary>
    public static class LoggerFactory
    {
        /// <summary>
        /// A logger named after the calling assembly.
        /// </summary>
        public static ILogger CreateLogger()
        {
            // The name comes from the assembly whose code called this method, not from this
            // library.
            return CreateLogger(Assembly.GetCallingAssembly().GetName().Name);
        }

        public static ILogger<T> CreateLogger<T>()
        {
            // The event source is the full name of T, namespace included.
            return new EventLogLogger<T>(typeof(T).FullName);
        }

        public static ILogger CreateLogger(string name)
        {
            return new EventLogLogger<object>(name);
        }

        private class EventLogLogger<T> : ILogger<T>
        {
            private readonly string _name;

            public EventLogLogger(string name)
            {
                _name = name;
            }

            public IDisposable BeginScope<TState>(TState state)
            {
                return null;
            }

            public bool IsEnabled(LogLevel logLevel)
            {
                // Information, Warning, Error and Critical pass, while Trace and Debug are
                // dropped. None is excluded even though it ranks above Critical.
                return logLevel >= LogLevel.Information && logLevel != LogLevel.None;
            }

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception,
                Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                {
                    return;
                }

                var message = formatter(state, exception);
                if (exception != null)
                {
                    // Every message of the exception chain, one per line, follows the formatted
                    // text.
                    message += Environment.NewLine + PritaRen.WinApiHelper.FlattenException(exception);
                }

                // Error and Critical become error entries and Warning becomes a warning entry.
                // Information, the only other level that passes IsEnabled, becomes an information
                // entry.
                var type = logLevel >= LogLevel.Error ? EventLogEntryType.Error
                    : logLevel == LogLevel.Warning ? EventLogEntryType.Warning
                    : EventLogEntryType.Information;
                EventLogHandler.WriteToEventLog(_name, "Application", message, type);
            }
        }
    }
}
