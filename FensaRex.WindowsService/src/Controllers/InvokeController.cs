/*
 * Exposes HTTP GET endpoints that run automation plugins against the configured databases. Each
 * endpoint reads the server settings, finds databases and their registered plugins by program
 * code, and hands each pair to ExecutePluginOnDatabase. That method decrypts the connection
 * string, builds an InitInfo and looks up the plugin's assembly path in Program.PluginList.
 * ExecutePluginByFileName then loads that assembly on a thread-pool task, creates the first type
 * implementing IFFensaRexAutoPlugin, calls Init before ExecuteFromClient and returns its response.
 * One endpoint fans out over every database, while the other two stop at the first match within a
 * named database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using FensaRex.WindowsService.Classes;
using IMelroRen;
using PritaRen;
using KonvToolboxWin;

namespace FensaRex.WindowsService.Controllers
{
    public class InvokeController : ApiController
    {
        [HttpGet]
        [Route("Invoke/StartPluginFromProgramCode")]
        public async Task<IHttpActionResult> StartPluginFromProgramCode(int programCode)
        {
            // Only a non-null, empty plugin list short-circuits to 404. A null list is not treated
            // as empty here, so the database loop still runs.
            if (Program.PluginList != null && !Program.PluginList.Any())
            {
                EventLogHandler.WriteToEventLog("FensaRexServer", "Application",
                    $"Plugin med program kode: {programCode} blev ikke fundet", System.Diagnostics.EventLogEntryType.Warning);
                return NotFound();
            }

            // The list holds one response per database/plugin pair that actually produced one. An
            // exception rethrown by the loop escapes this action, since it has no try block.
            var response = await LoopDatabasesAndExecuteEachPlugin(programCode);
            // An empty list covers both the case of no configured databases and the case of no
            // database with a plugin matching programCode, so both give 400 rather than 404.
            if (response.Count == 0)
            {
                EventLogHandler.WriteToEventLog("FensaRexServer", "Application", $"Ingen databaser har installeret et plugin med den angivne program kode: {programCode}", System.Diagnostics.EventLogEntryType.Warning);
                return BadRequest("Ingen databaser har installeret et plugin med den angivne program kode");
            }

            // Only the concrete SimpleAutoPluginResponse type carries Code and Message. If at
            // least one response is of that type, only those responses are logged; if none are, a
            // single generic entry is written instead.
            List<SimpleAutoPluginResponse> responseList = response.OfType<SimpleAutoPluginResponse>().ToList();
            if(responseList.Any())
            {
                foreach (SimpleAutoPluginResponse autoPluginResponse in responseList)
                {
                    EventLogHandler.WriteToEventLog("FensaRexServer", "Application",
                       $"Plugin med program kode: {programCode} blev kørt med svar: " +
                       $"{Environment.NewLine} Kode: {autoPluginResponse.Code} " + Environment.NewLine +
                       $" Besked: " + autoPluginResponse.Message + " ", System.Diagnostics.EventLogEntryType.Information);
                }
            }
            else
            {
                EventLogHandler.WriteToEventLog("FensaRexServer", "Application",
                    $"Plugin med program kode: {programCode} blev kørt med response", System.Diagnostics.EventLogEntryType.Information);
            }
            
            // Returns the whole list of response objects, unlike the single-database endpoints,
            // which return only PluginResponse.
            return Ok(response);
        }

        [HttpGet]
        [Route("Invoke/StartPluginFromProgramCodeOnDatabase")]
        public async Task<IHttpActionResult> StartPluginFromProgramCodeOnDatabase(int programCode, string databaseName)
        {
            
            try
            {
                // When the plugin list is null or empty, the try block does nothing and control
                // reaches the 400 at the end of the method.
                if (Program.PluginList != null && Program.PluginList.Any())
                {
                    var response = await LoopDatabasesAndExecutePlugin(programCode, databaseName);
                    // Null means either that no database named databaseName has a plugin with this
                    // code, or that the matched run yielded no response.
                    if (response == null)
                    {
                        EventLogHandler.WriteToEventLog("FensaRexServer", "Application",
                            $"Plugin med program kode: {programCode} blev ikke fundet", System.Diagnostics.EventLogEntryType.Warning);
                        return NotFound();
                    }
                    SimpleAutoPluginResponse autoPluginResponse = response as SimpleAutoPluginResponse;
                    if (autoPluginResponse != null)
                    {
                        EventLogHandler.WriteToEventLog("FensaRexServer", "Application",
                            $"Plugin med program kode: {programCode} blev kørt med svar: " +
                            $"{Environment.NewLine} Kode: {autoPluginResponse.Code} " + Environment.NewLine +
                            $" Besked: " + autoPluginResponse.Message + " ", System.Diagnostics.EventLogEntryType.Information);

                    }
                    
                    // This entry is written for every response type, so a SimpleAutoPluginResponse
                    // is logged twice: once with Code and Message above, and once here.
                    EventLogHandler.WriteToEventLog("FensaRexServer", "Application",
                        $"Plugin med program kode: {programCode} blev kørt med svar: {response.PluginResponse}", System.Diagnostics.EventLogEntryType.Information);
                    return Ok(response.PluginResponse);
                }
            }
            catch (Exception e)
            {
                // Exceptions from settings loading, decryption or the lookup end up here and
                // become a 500 that carries the exception.
                EventLogHandler.WriteToEventLog("FensaRexServer", "Application", WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Error);
                return InternalServerError(e);
            }
            // A new exception wrapping the current stack trace text is flattened only to record
            // where this fallback was reached; nothing is thrown.
            EventLogHandler.WriteToEventLog("FensaRexServer", "Application", $"Ingen installerede plugins. Der blev ikke kørt en request. Fejl: {WinApiHelper.FlattenException(new Exception(new System.Diagnostics.StackTrace().ToString()))}", System.Diagnostics.EventLogEntryType.Warning);
            return BadRequest("Ingen installerede plugins");
        }

        [HttpGet]
        [Route("Invoke/StartPluginFromProgramCodeOnDatabaseWithParameter")]
        public async Task<IHttpActionResult> StartPluginFromProgramCodeOnDatabaseWithParameter(int programCode, string databaseName, string parameter)
        {
            try
            {
                // Follows the same flow as StartPluginFromProgramCodeOnDatabase, but passes
                // parameter through to the plugin as CallerData and writes no event log entries on
                // any path.
                if (Program.PluginList != null && Program.PluginList.Any())
                {
                    var response = await LoopDatabasesAndExecutePlugin(programCode, databaseName, parameter);
                    if (response == null)
                        return NotFound();

                    return Ok(response.PluginResponse);
                }
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }

            return BadRequest("Ingen installerede plugins");
        }



        /// <summary>
        /// Walks every configured database and offers each of its plugins to
        /// ExecutePluginOnDatabase. The program-code filter lives inside that call, which returns
        /// null for plugins that don't match. Example: database A has plugins {5,7} and B has {7};
        /// code 7 gives two results, code 5 gives one, and code 9 gives an empty list.
        /// </summary>
        private async Task<List<object>> LoopDatabasesAndExecuteEachPlugin(int pluginProgramCode)
        {
            FensaRexSetting settings = SettingsLoader.GetServerSettings(null);

            var results = new List<object>();
            if (settings.Databases != null)
            {
                foreach (FensaRexSettingDatabase database in settings.Databases)
                {
                    // Tracks whether any plugin produced a response on this database, and is used
                    // only to report databases where nothing ran.
                    bool ranOnDatabase = false;
                    if (database.Plugins != null)
                    {
                        foreach (FensaRexSettingDatabasePlugin plugin in database.Plugins)
                        {
                            try
                            {
                                IFAutoPluginResponse result = await ExecutePluginOnDatabase(plugin, database, settings, pluginProgramCode);
                                if (result != null)
                                {
                                    results.Add(result);
                                    ranOnDatabase = true;
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e);
                                // Rethrowing abandons the remaining plugins and databases and
                                // discards the results gathered so far.
                                throw;
                            }
                        }
                    }

                    if (!ranOnDatabase)
                        Console.Write($"Plugin kørte ikke på {database.Name}.");
                }
            }
            else
            {
                // Without databases the empty list is returned, which StartPluginFromProgramCode
                // turns into a 400.
                EventLogHandler.WriteToEventLog("Der er ikke opsat nogen databaser i systemet.", System.Diagnostics.EventLogEntryType.Warning);
            }

            return results;
        }

        /// <summary>
        /// Returns the response of the first plugin whose ProgramCode equals pluginProgramCode, in
        /// the first database whose name equals databaseName using ordinal, case-sensitive string
        /// equality. Later matches are never tried, even when the first one returns null.
        /// </summary>
        private async Task<IFAutoPluginResponse> LoopDatabasesAndExecutePlugin(int pluginProgramCode, string databaseName)
        {
            FensaRexSetting settings = SettingsLoader.GetServerSettings(null);
            if (settings.Databases != null)
            {
                foreach (FensaRexSettingDatabase database in settings.Databases)
                {
                    // A database with a null Name matches only when databaseName is also null. In
                    // that case ExecutePluginOnDatabase returns null, because it requires a name.
                    if (database.Name?.Value == databaseName && database.Plugins != null)
                    {
                        foreach (FensaRexSettingDatabasePlugin plugin in database.Plugins)
                        {
                            if (plugin.ProgramCode == pluginProgramCode)
                                return await ExecutePluginOnDatabase(plugin, database, settings, pluginProgramCode);
                        }
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// This overload also forwards parameter to the plugin and writes each comparison to the
        /// console. Its matching rules are the same as in the two-argument version.
        /// </summary>
        private async Task<IFAutoPluginResponse> LoopDatabasesAndExecutePlugin(int pluginProgramCode, string databaseName, string parameter)
        {
            Console.WriteLine($"/LoopDatabasesAndExecutePlugin data retrieved plugin: [{pluginProgramCode}] database: [{databaseName}] input:[{parameter}]");
            FensaRexSetting settings = SettingsLoader.GetServerSettings(null);
            if (settings.Databases != null)
            {
                foreach (FensaRexSettingDatabase database in settings.Databases)
                {
                    Console.WriteLine($"/LoopDatabasesAndExecutePlugin comparing {databaseName} == {database.Name}");
                    if (database.Name?.Value == databaseName && database.Plugins != null)
                    {
                        foreach (FensaRexSettingDatabasePlugin plugin in database.Plugins)
                        {
                            Console.WriteLine($"/LoopDatabasesAndExecutePlugin comparing plugin code {pluginProgramCode} == {plugin.ProgramCode}");
                            if (plugin.ProgramCode == pluginProgramCode)
                            {
                                Console.WriteLine("LoopDatabasesAndExecutePlugin plugin and database found");
                                return await ExecutePluginOnDatabase(plugin, database, settings, pluginProgramCode, parameter);
                            }
                        }
                    }
                }

            }

            return null;
        }


        /// <summary>
        /// Runs only when the plugin's code matches and the database has a connection; otherwise it
        /// returns null, which is how the fan-out loop skips non-matching plugins. The assembly
        /// path comes from Program.PluginList, so the settings entry supplies only configuration
        /// data.
        /// </summary>
        private async Task<IFAutoPluginResponse> ExecutePluginOnDatabase(FensaRexSettingDatabasePlugin plugin, FensaRexSettingDatabase database, FensaRexSetting settings, int pluginProgramCode, string parameter)
        {
            Console.WriteLine("/ExecutePluginOnDatabase");
            if (plugin.ProgramCode.Equals(pluginProgramCode) && database.Connection != null)
            {
                // The stored connection value is encrypted; the plugin receives the decrypted
                // string through InitInfo.
                string connectionstring = EncryptionSecurity.Decrypt(database.Connection.Value);

                InitInfo initInfo = new InitInfo
                {
                    ConnectionString = connectionstring,
                    LicenseDatabase = settings.Setting?.Database?.Value,
                    PluginTargetDatabase = database.Name?.Value,
                    ApiKey = "YOUR_API_KEY",
                    ClientKey = "DataLookup",
                    ClientSecret = "YOUR_CLIENT_SECRET",
                    ServerUrl = $"http://127.0.0.1:{Program.GetApiPort()}"
                };

                if (plugin.Settings != null)
                {
                    foreach (FensaRexSettingDatabasePluginSetting setting in plugin.Settings)
                    {
                        // Settings that lack either a DataType or Data are skipped. DataType is
                        // cast to SettingsType and Data to string, and the two become the
                        // arguments to Data.Add.
                        if (setting.DataType.HasValue && setting.Data != null)
                            initInfo.Data.Add((SettingsType)setting.DataType.Value, (string)setting.Data);
                    }
                }

                // CallerData carries the request's parameter string; setting it is the only step
                // the four-argument overload lacks.
                initInfo.CallerData = parameter;

               
                if (Program.PluginList != null)
                {
                    // Find returns the first entry whose ProgramCode or LicenseCode equals the
                    // code. An entry that matches only by license code can therefore be chosen if
                    // it comes earlier in the list.
                    AutoPlugin autoPlugin = Program.PluginList.Find(p => p.ProgramCode.Equals(pluginProgramCode) || p.LicenseCode.Equals(pluginProgramCode));
                    if (autoPlugin != null && autoPlugin.PluginAssemblyName != null && (database.Name != null))
                    {
                        var response = await ExecutePluginByFileName(autoPlugin.PluginAssemblyName, database.Name.Value, initInfo);
                        if (response != null)
                        {
                            Console.WriteLine($"/ExecutePluginOnDatabase done result :{response} {response.PluginResponse}");
                            return  response;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Performs the same steps as the five-argument overload, without setting CallerData and
        /// without console tracing.
        /// </summary>
        private async Task<IFAutoPluginResponse> ExecutePluginOnDatabase(FensaRexSettingDatabasePlugin plugin, FensaRexSettingDatabase database, FensaRexSetting settings, int pluginProgramCode)
        {
            if (plugin.ProgramCode.Equals(pluginProgramCode) && database.Connection != null)
            {
                string connectionstring = EncryptionSecurity.Decrypt(database.Connection.Value);

                InitInfo initInfo = new InitInfo
                {
                    ConnectionString = connectionstring,
                    LicenseDatabase = settings.Setting?.Database?.Value,
                    PluginTargetDatabase = database.Name?.Value,
                    ApiKey = "YOUR_API_KEY",
                    ClientKey = "DataLookup",
                    ClientSecret = "YOUR_CLIENT_SECRET",
                    ServerUrl = $"http://127.0.0.1:{Program.GetApiPort()}"
                };

                if (plugin.Settings != null)
                {
                    foreach (FensaRexSettingDatabasePluginSetting setting in plugin.Settings)
                    {
                        if (setting.DataType.HasValue && setting.Data != null)
                            initInfo.Data.Add((SettingsType)setting.DataType.Value, (string)setting.Data);
                    }
                }

                if (Program.PluginList != null)
                {
                    AutoPlugin autoPlugin = Program.PluginList.Find(p => p.ProgramCode.Equals(pluginProgramCode) || p.LicenseCode.Equals(pluginProgramCode));
                    if (autoPlugin != null && autoPlugin.PluginAssemblyName != null && (database.Name != null))
                    {
                        var response = await ExecutePluginByFileName(autoPlugin.PluginAssemblyName, database.Name.Value, initInfo);
                        if (response != null)
                        {
                            return  response;
                        }
                    }
                }
            }
            return null;
        }

       

        /// <summary>
        /// Loads the assembly at filename and scans its types in GetTypes order for one
        /// implementing IFFensaRexAutoPlugin, returning that instance's ExecuteFromClient result.
        /// If a type throws during creation, Init or execution, the error is logged and the scan
        /// moves on. A failure loading the assembly or listing its types is logged once, and null
        /// is returned. Task.Run moves the synchronous plugin calls onto a thread-pool thread.
        /// </summary>
        private Task<IFAutoPluginResponse> ExecutePluginByFileName(string filename, string databaseName, IFInitInfo initInfo)
        {
            Console.WriteLine($"/ExecutePluginByFileName : " + filename);
            return Task.Run(() =>
            {
                try
                {
                    try
                    {
                        var assembly = System.Reflection.Assembly.LoadFrom(filename);

                        foreach (Type type in assembly.GetTypes())
                        {
                            // GetInterface matches by interface name only, so the type must also
                            // pass the is-check below before it is used.
                            if (type.GetInterface("IFFensaRexAutoPlugin") != null)
                            {
                                try
                                {
                                    if (Activator.CreateInstance(type) is IFFensaRexAutoPlugin plugin)
                                    {
                                        EventLogHandler.WriteToEventLog("Starter kørsel af " + plugin.CaptionString + ".", System.Diagnostics.EventLogEntryType.Information);
                                      
                                        Console.WriteLine($"/ExecutePluginByFileName trying to init {plugin.ProgramCode}");
                                        // Init has to run before ExecuteFromClient; it receives
                                        // the database name and the InitInfo built by
                                        // ExecutePluginOnDatabase.
                                        plugin.Init(databaseName, initInfo);
                                        Console.WriteLine($"/ExecutePluginByFileName init done, trying to ExecuteFromClient {plugin.ProgramCode}");
                                        var pluginResponse = plugin.ExecuteFromClient();
                                        EventLogHandler.WriteToEventLog("Kørsel af " + plugin.CaptionString + " er afsluttet.", System.Diagnostics.EventLogEntryType.Information);
                                        // The first type that runs without throwing ends the scan,
                                        // even if its response is null; callers then treat the run
                                        // as having produced nothing.
                                        return pluginResponse;
                                    }
                                }
                                catch (Exception e)
                                {
                                    EventLogHandler.WriteToEventLog(databaseName + " fejlede ved init eller kørsel: " + WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Error);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        EventLogHandler.WriteToEventLog(databaseName + " fejlede under DLL indlæsning: " + WinApiHelper.FlattenException(e), System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                catch
                {
                    // Continue
                }

                // Reached when no matching type exists or every attempt threw.
                return null;
            });

           
        }
    }
}
