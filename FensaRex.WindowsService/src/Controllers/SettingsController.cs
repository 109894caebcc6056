/*
 * Serves the service's stored settings over HTTP routes under "Settings/": server settings,
 * per-database plugin data, plugin lists, users and databases. Every action first reads the whole
 * settings object through SettingsLoader.GetServerSettings, and each write action edits that
 * object and saves it back whole with SetServerSettings. The plugin-list actions decrypt the
 * stored license database connection string, read service details from that database and pass its
 * Debitor to ModuleCaller for controller info, which they then filter by stored plugins or by a
 * user's plugin codes. Failures there are logged, and the caller gets whatever list was built.
 * User lookups go by name, and ValidateUser also applies the configured login type.
 */
using FensaRex.WindowsService.Loader;
using DevExpress.Utils.Extensions;
using IMelroRen;
using PritaRen;
using Microsoft.Extensions.Logging;
using ModuleCaller.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace FensaRex.WindowsService.Controllers
{
    public class SettingsController : ApiController
    {
        #region Server
        [HttpGet]
        [Route("Settings/Settings")]
        public FensaRexSetting ServerSettings()
        {
            return SettingsLoader.GetServerSettings(null);
        }

        [HttpGet]
        [Route("Settings/LicenseDatabase")]
        public string LicenseDatabase()
        {
            var settings = SettingsLoader.GetServerSettings(null);
            // Returns null rather than throwing when the settings have no Setting or Database
            // entry.
            return settings.Setting?.Database?.Value;
        }

        [HttpPost]
        [Route("Settings/Settings")]
        public void ServerSettings(FensaRexSetting settings)
        {
            // The posted object becomes the whole stored server settings, replacing what was
            // there.
            SettingsLoader.SetServerSettings(settings, null);
        }


        [HttpGet]
        [Route("Settings/PluginSettings")]
        public string PluginSettings(string databaseName, int programCode)
        {
            var settings = SettingsLoader.GetServerSettings(null);
            // Walks from the database matched by name, to the plugin matched by program code, to
            // its setting whose DataType is StoredValues. The first match wins at each step, and
            // any missing step makes the result null.
            var data = settings
                .Databases
                ?.FirstOrDefault(settingDatabase => settingDatabase.Name != null && (string)settingDatabase.Name == databaseName)
                ?.Plugins
                ?.FirstOrDefault(databasePlugin => databasePlugin.ProgramCode == programCode)
                ?.Settings
                ?.FirstOrDefault(setting => setting.DataType == (byte)SettingsType.StoredValues)?.Data;
            return data?.Value;
        }


        [HttpPost]
        [Route("Settings/PluginSettings")]
        public void PluginSettings([FromBody] string databaseName, int programCode, string data)
        {
            var settings = SettingsLoader.GetServerSettings(null);
            var item = settings
                .Databases
                ?.FirstOrDefault(settingDatabase => settingDatabase.Name != null && (string)settingDatabase.Name == databaseName)
                ?.Plugins
                ?.FirstOrDefault(databasePlugin => databasePlugin.ProgramCode == programCode);
            // Nothing is saved when the database, the plugin or its Settings array is missing, so
            // this only updates an existing plugin entry.
            if (item?.Settings == null)
                return;

            var pluginData = item.Settings
                .FirstOrDefault(setting => setting.DataType == (byte)SettingsType.StoredValues);
            // A plugin without a StoredValues entry gets a new one, which is appended below.
            if (pluginData == null)
                pluginData = new FensaRexSettingDatabasePluginSetting { DataType = (byte)SettingsType.StoredValues };
            pluginData.Data = (CData)data;

            // A newly created entry is not yet in the array, so index is -1 and the array is
            // rebuilt one longer, e.g. 2 settings become 3. A found entry is written back at its
            // own position.
            var index = item.Settings.IndexOf(setting => setting.Equals(pluginData));
            if (index < 0)
                item.Settings = item.Settings.Concat(new[] { pluginData }).ToArray();
            else
                item.Settings[index] = pluginData;
            // The whole settings object is written back, not just this plugin.
            SettingsLoader.SetServerSettings(settings, null);
        }

        [HttpGet]
        [Route("Settings/PluginList")]
        public List<ApiInfo> PluginList()
        {
            // Lists controllers found by ControllerLoad, while the routes below ask ModuleCaller
            // instead.
            return ControllerLoad.FindControllers();
        }

        [HttpGet]
        [Route("Settings/FullPluginList")]
        public List<ControllerInfoItem> FullPluginList()
        {
            var lst = new List<ControllerInfoItem>();

            try
            {
                var settings = SettingsLoader.GetServerSettings(null);
                if (settings.Setting?.Database != null)
                {
                    // The stored Database value is encrypted, and it is decrypted here into the
                    // license database connection string.
                    var uploadDatabase = new KonvBririZaToolbox.Db.BririZaDatabase(false)
                    {
                        Connectionstring = EncryptionSecurity.Decrypt(settings.Setting.Database.ToString()),
                    };

                    // The service details supply the Debitor that ModuleCaller needs to return
                    // controller info.
                    var serviceDetaljer = uploadDatabase.FindServiceDetaljer(true);

                    var list = ModuleCaller.ModuleCaller.GetTechControllerInfo("YOUR-APP-CODE", "DataLookup", "YOUR-LICENSE-KEY", serviceDetaljer.Debitor);
                    // A null result from ModuleCaller leaves the answer empty.
                    if (list != null)
                    {
                        foreach (var item in list)
                        {
                            lst.Add(item);
                        }
                    }
                }

                return lst;
            }
            catch (Exception e)
            {
                // Any failure is logged, and the caller receives the items gathered so far,
                // possibly none.
                LogHandler.Logger.LogError(e, "Fejl under indlæsning af plugins {Exception}");
            }

            return lst;
        }

        [HttpGet]
        [Route("Settings/LicensedPluginList")]
        public List<ControllerInfoItem> LicensedPluginList()
        {
            var lst = new List<ControllerInfoItem>();

            try
            {
                var settings = SettingsLoader.GetServerSettings(null);
                if (settings.Setting?.Database != null)
                {
                    var uploadDatabase = new KonvBririZaToolbox.Db.BririZaDatabase(false)
                    {
                        Connectionstring = EncryptionSecurity.Decrypt(settings.Setting.Database.ToString()),
                    };

                    var serviceDetaljer = uploadDatabase.FindServiceDetaljer(true);

                    var fullList = ModuleCaller.ModuleCaller.GetTechControllerInfo(
                        "YOUR-APP-CODE",
                        "DataLookup",
                        "YOUR-LICENSE-KEY",
                        serviceDetaljer.Debitor);

                    if (settings.Setting.Plugins != null)
                    {
                        foreach (var item in settings.Setting.Plugins)
                        {
                            // Only program codes up to 65000 are listed, e.g. 120 is kept and
                            // 65001 is skipped.
                            if (!(item.ProgramCode <= 65000))
                                    continue;

                            // Stored plugins with no matching controller info from ModuleCaller
                            // are left out.
                            if (fullList?.Any(pc => pc.ProgramCode == item.ProgramCode) == true)
                            {
                                // info is the object held in fullList, so setting its Version
                                // changes that item itself.
                                var info = fullList.First(pc => pc.ProgramCode == item.ProgramCode);
                                var setting = settings.Setting.Plugins.FirstOrDefault(p => p.ProgramCode == item.ProgramCode);

                                // The stored Version replaces the one ModuleCaller reported only
                                // when it is non-empty.
                                if (setting != null && !string.IsNullOrEmpty(setting.Version?.Value) && setting.Version != null)
                                    info.Version = (string)setting.Version;
                                lst.Add(info);
                            }
                        }
                    }
                }

                return lst;
            }
            catch (Exception e)
            {
                LogHandler.Logger.LogError(e, "Fejl under indlæsning af plugins {Exception}");
            }

            return lst;
        }

        [HttpGet]
        [Route("Settings/UserPluginList")]
        public List<ControllerInfoItem> UserPluginList(string username)
        {
            var lst = new List<ControllerInfoItem>();

            try
            {
                var settings = SettingsLoader.GetServerSettings(null);

                if (settings.Users != null)
                {
                    var userlist = settings.Users.ToList();

                    // The name match is exact and case-sensitive, and an unknown user yields an
                    // empty list.
                    var user = userlist.FirstOrDefault(u => u.Name != null && u.Name.Value.Equals(username));
                    if (user != null)
                    {
                        if (settings.Setting?.Database != null)
                        {
                            var uploadDatabase = new KonvBririZaToolbox.Db.BririZaDatabase(false)
                            {
                                Connectionstring = EncryptionSecurity.Decrypt(settings.Setting.Database.ToString()),
                            };

                            var serviceDetaljer = uploadDatabase.FindServiceDetaljer(true);

                            var list = ModuleCaller.ModuleCaller.GetTechControllerInfo("YOUR-APP-CODE", "DataLookup", "YOUR-LICENSE-KEY", serviceDetaljer.Debitor);
                            if (list != null)
                            {
                                foreach (var item in list)
                                {
                                    // Only controllers whose program code is in the user's Plugins
                                    // are returned, with no 65000 limit here. The stored version
                                    // is applied as in LicensedPluginList.
                                    if (user.Plugins?.Any(p => p == item.ProgramCode) == true)
                                    {
                                        var plugin = settings.Setting.Plugins?.FirstOrDefault(p => p.ProgramCode == item.ProgramCode);
                                        if (plugin != null && !string.IsNullOrEmpty(plugin?.Version?.Value) && plugin?.Version != null)
                                            item.Version = (string)plugin.Version;
                                        lst.Add(item);
                                    }
                                }
                            }
                        }
                    }

                    return lst;
                }
            }
            catch (Exception e)
            {
                LogHandler.Logger.LogError(e, "Fejl under indlæsning af plugins {Exception}");
            }

            return lst;
        }

        [HttpGet]
        [Route("Settings/ValidateUser")]
        public FensaRexSettingUser ValidateUser(string username, string password)
        {
            // The fallback answer is a user whose UserType is Invalid, and callers detect a failed
            // login by that value.
            var model = new FensaRexSettingUser
            {
                UserType = (CData)UserType.Invalid.ToString()
            };

            var settings = SettingsLoader.GetServerSettings(null);

            // If LoginType is missing or fails to parse, loginType keeps the enum's default value,
            // and the switch below runs on that.
            Enum.TryParse(settings.Setting?.LoginType?.ToString(), out UserLoginType loginType);

            if (settings.Users==null)
                return model;

            var userlist = settings.Users.ToList();

            // The name match is exact and case-sensitive, unlike GetUserInfo.
            var user = userlist.FirstOrDefault(u => u.Name != null && u.Name.Value.Equals(username));
            if (user == null)
                return model;

            switch (loginType)
            {
                case UserLoginType.Password:
                    if(user.Password!=null)                    
                    {
                        // Both the stored password and the supplied one are decrypted before
                        // comparing, so the caller sends the password in its encrypted form.
                        var storedPassword = EncryptionSecurity.Decrypt(user.Password.ToString());

                        if (storedPassword.Equals(EncryptionSecurity.Decrypt(password)))
                            return user;
                    }
                    break;
                // For Ad, a name match alone returns the stored user, and no password is compared
                // here.
                case UserLoginType.Ad:
                    return user;
            }

            // Any other login type, or a wrong or absent password, ends with the Invalid model.
            return model;
        }

        [HttpGet]
        [Route("Settings/UserInfo")]
        public FensaRexSettingUser GetUserInfo(string username)
        {
            var model = new FensaRexSettingUser
            {
                UserType = (CData)UserType.Invalid.ToString()
            };

            var settings = SettingsLoader.GetServerSettings(null);

            if (settings.Users == null)
                return model;

            var userlist = settings.Users.ToList();

            // Both names are lowered before comparing, so "Admin" matches "admin".
            var user = userlist.FirstOrDefault(u => u.Name != null && u.Name.Value.ToLower().Equals(username.ToLower()));
            return user ?? model;
        }

        [HttpGet]
        [Route("Settings/LoginType")]
        public UserLoginType LoginType()
        {
            var settings = SettingsLoader.GetServerSettings(null);
            var loginType = settings.Setting?.LoginType?.ToString();

            // A missing or unparsable value returns the enum's default value.
            Enum.TryParse(loginType, out UserLoginType type);

            return type;
        }


        [HttpGet]
        [Route("Settings/DatabaseList")]
        public List<FensaRexSettingDatabase> DatabaseList()
        {
            var settings = SettingsLoader.GetServerSettings(null);
            // Returns null, not an empty list, when no databases are stored.
            return settings.Databases?.ToList();
        }

        [HttpPost]
        [Route("Settings/DatabaseList")]
        public void DatabaseList(List<FensaRexSettingDatabase> databases)
        {
            var settings = SettingsLoader.GetServerSettings(null);
            // The posted list replaces every stored database.
            settings.Databases = databases.ToArray();

            SettingsLoader.SetServerSettings(settings, null);

            // Every save of the database list is followed by a service restart, unlike the
            // user-list post.
            Program.ReStartService();
        }

        [HttpGet]
        [Route("Settings/UserList")]
        public List<FensaRexSettingUser> UserList()
        {
            var settings = SettingsLoader.GetServerSettings(null);
            // With no stored users, an empty list is returned instead of null.
            return (settings.Users ?? Array.Empty<FensaRexSettingUser>()).ToList();
        }

        [HttpPost]
        [Route("Settings/UserList")]
        public void UserList(List<FensaRexSettingUser> users)
        {
            var settings = SettingsLoader.GetServerSettings(null);
            // The posted list replaces every stored user, and the service keeps running without a
            // restart.
            settings.Users = users.ToArray();

            SettingsLoader.SetServerSettings(settings, null);
        }

        #endregion
    }
}
