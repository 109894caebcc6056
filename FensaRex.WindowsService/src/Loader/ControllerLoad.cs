/*
 * Finds the plug-in DLLs in the service folder and reads them in two ways. FindControllers
 * inspects each file inside a temporary AppDomain through ExportedTypesWorker and returns its
 * ApiInfo tagged with the file name; InstallPluginHelper.RemovePlugin uses that name to delete the
 * file. LoadAutoPlugins loads the assemblies into the current domain and pairs each auto plug-in
 * type with each configured database that lists it, giving the AutoPlugin entries that Program
 * schedules. Files that cannot be read are logged as warnings and skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FensaRex.WindowsService.Classes;
using IMelroRen;

namespace FensaRex.WindowsService.Loader
{
    /// <summary>
    /// Finds the plug-in assemblies that lie beside the service.
    /// </summary>
    public static class ControllerLoad
    {
        /// <summary>
        /// Files are matched only by extension, so every DLL beside the service except the contract
        /// assembly is tried, ordinary dependencies included; the callers skip those that yield
        /// nothing.
        /// </summary>
        private static IEnumerable<string> PluginFiles()
        {
            // IMelroRen holds the plug-in contract itself, not a plug-in.
            return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
                .Where(f => !Path.GetFileName(f).Equals(typeof(IFBaseTech).Assembly.ManifestModule.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// ApiInfo of each plug-in assembly, read in a separate AppDomain so the files stay unloaded here.
        /// </summary>
        public static List<ApiInfo> FindControllers()
        {
            var lst = new List<ApiInfo>();
            // ApplicationBase is the service folder, so the worker and the plug-ins' dependencies
            // resolve from there.
            var domain = AppDomain.CreateDomain("PluginScan", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                // The worker is created inside the scan domain and unwrapped for use here; every
                // file is passed to this one instance.
                var worker = (ExportedTypesWorker)domain.CreateInstanceFromAndUnwrap(typeof(ExportedTypesWorker).Assembly.Location, typeof(ExportedTypesWorker).FullName);
                foreach (var file in PluginFiles())
                {
                    try
                    {
                        var info = worker.GetExportedTypes(file);
                        // A null result means the file holds no plug-in, and it is left out of the
                        // list.
                        if (info == null)
                            continue;
                        info.ControllerFile = Path.GetFileName(file);
                        lst.Add(info);
                    }
                    catch (Exception e)
                    {
                        // A failure on one file skips only that file; the scan goes on with the
                        // rest.
                        LogHandler.HandleMessage(System.Diagnostics.EventLogEntryType.Warning, $"{file} kunne ikke læses: {e.Message}", true);
                    }
                }
            }
            finally
            {
                // The domain is unloaded in finally, so the assemblies loaded for the scan are
                // released even when the worker throws.
                AppDomain.Unload(domain);
            }
            return lst;
        }

        /// <summary>
        /// One AutoPlugin per database and auto plug-in installed on it, with the database's plug-in settings.
        /// </summary>
        public static List<AutoPlugin> LoadAutoPlugins(FensaRexSetting settings)
        {
            var list = new List<AutoPlugin>();
            foreach (var file in PluginFiles())
            {
                try
                {
                    // Unlike FindControllers, these assemblies load into the service's own domain.
                    // If GetTypes throws for any type, the whole file is logged and skipped.
                    foreach (var type in Assembly.LoadFrom(file).GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetInterface("IFFensaRexAutoPlugin") != null))
                    {
                        if (!(Activator.CreateInstance(type) is IFFensaRexAutoPlugin plugin))
                            continue;
                        foreach (var database in settings.Databases ?? new FensaRexSettingDatabase[0])
                        {
                            // A database entry matches on either ProgramCode or LicenseCode, and
                            // only the first match in each database is used.
                            var databasePlugin = database.Plugins?.FirstOrDefault(p => p.ProgramCode == plugin.ProgramCode || p.ProgramCode == plugin.LicenseCode);
                            // Databases without this plug-in or without a connection get no entry,
                            // so one plug-in yields as many AutoPlugins as there are matching
                            // databases.
                            if (databasePlugin == null || database.Connection == null)
                                continue;
                            var autoPlugin = new AutoPlugin
                            {
                                ProgramCode = plugin.ProgramCode,
                                LicenseCode = plugin.LicenseCode,
                                PluginName = plugin.CaptionString,
                                PluginAssemblyName = file,
                                DbName = database.Name?.Value,
                                DbConnectionString = EncryptionSecurity.Decrypt(database.Connection.Value)
                            };
                            // Settings that lack a type or a value are dropped; the rest are kept
                            // in order, including the Cron entry that Program.StartPlugins looks
                            // for.
                            foreach (var setting in databasePlugin.Settings ?? new FensaRexSettingDatabasePluginSetting[0])
                                if (setting.DataType.HasValue && setting.Data != null)
                                    autoPlugin.Data.Add((SettingsType)setting.DataType.Value, setting.Data.Value);
                            list.Add(autoPlugin);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHandler.HandleMessage(System.Diagnostics.EventLogEntryType.Warning, $"{file} kunne ikke indlæses: {e.Message}", true);
                }
            }
            LogHandler.HandleMessage(System.Diagnostics.EventLogEntryType.Information, $"{list.Count} plugin(s) indlæst", true);
            return list;
        }
    }
}
