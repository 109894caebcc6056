/*
 * Runs one scheduled auto plug-in. Quartz calls Execute with the AutoPlugin that
 * Program.StartPlugins stored in the job's data map. The job builds InitInfo from that plug-in's
 * database and the server settings, loads the plug-in's assembly, and calls Init then Execute on
 * each matching type. Failures go to the event log and are swallowed, so the job returns a
 * completed task on every run.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using IMelroRen;
using KonvToolboxWin;
using PritaRen;
using Quartz;

namespace FensaRex.WindowsService.Classes
{
    /// <summary>
    /// Quartz job: runs one database's auto plug-in (Init, then Execute) on its Cron schedule.
    /// </summary>
    public class AutoPluginJob : IJob
    {
        /// <summary>
        /// StartPlugins stores the AutoPlugin under this key and Execute reads it back under the
        /// same key, so both sides must use this constant.
        /// </summary>
        public const string PluginKey = "plugin";

        public Task Execute(IJobExecutionContext context)
        {
            var autoPlugin = (AutoPlugin)context.MergedJobDataMap[PluginKey];
            try
            {
                // The settings are fetched on every run, not once when the job is scheduled.
                var settings = SettingsLoader.GetServerSettings(null);
                // The plug-in is pointed at this service's own Web API on the configured port, and
                // receives the database's plug-in settings (such as its Cron entry) as Data.
                var initInfo = new InitInfo
                {
                    ConnectionString = autoPlugin.DbConnectionString,
                    LicenseDatabase = settings.Setting?.Database?.Value,
                    PluginTargetDatabase = autoPlugin.DbName,
                    ApiKey = "YOUR_API_KEY",
                    ClientKey = "DataLookup",
                    ClientSecret = "YOUR_CLIENT_SECRET",
                    ServerUrl = $"http://127.0.0.1:{Program.GetApiPort()}",
                    Data = autoPlugin.Data
                };

                foreach (var type in Assembly.LoadFrom(autoPlugin.PluginAssemblyName).GetTypes())
                {
                    // A type runs only if it implements the interface and has the same
                    // ProgramCode, so an assembly with several matching types runs each one. A
                    // type without a parameterless constructor makes CreateInstance throw, which
                    // ends the whole run in the catch below.
                    if (type.GetInterface("IFFensaRexAutoPlugin") != null && Activator.CreateInstance(type) is IFFensaRexAutoPlugin plugin && plugin.ProgramCode == autoPlugin.ProgramCode)
                    {
                        EventLogHandler.WriteToEventLog("Starter kørsel af " + plugin.CaptionString + ".", System.Diagnostics.EventLogEntryType.Information);
                        plugin.Init(autoPlugin.DbName, initInfo);
                        plugin.Execute();
                        EventLogHandler.WriteToEventLog("Kørsel af " + plugin.CaptionString + " er afsluttet.", System.Diagnostics.EventLogEntryType.Information);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from loading, creating, Init or Execute ends up here and is not
                // passed on to Quartz.
                EventLogHandler.WriteToEventLog(autoPlugin.DbName + " fejlede ved init eller kørsel: " + WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Error);
            }
            return Task.CompletedTask;
        }
    }
}
