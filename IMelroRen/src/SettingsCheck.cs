/*
 * License checks against databases listed in the server settings. Both methods decrypt a stored
 * connection string and read the customer and service number from that database. They then ask
 * ModulHandler whether the fixed program number 60000 is licensed at this assembly's version,
 * using the class's own key constants. Database and license errors are not caught here and reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security;
using PritaRen;
using KonvBririZaToolbox.Db;
using System.Reflection;

namespace IMelroRen
{
    public class SettingsCheck
    {
        const string ApiKey = "SERVICE_API_KEY_PLACEHOLDER";
        const string ClientKey = "CLIENT_KEY_PLACEHOLDER";
        const string ClientSecret = "SERVICE_CLIENT_SECRET_PLACEHOLDER";
        const int ProgramNo = 60000; 

        /// <summary>
        /// Ser, hvilke databaser i settings, der er godkendt til brug til det pågældende plugin.
        /// </summary>
        public static List<FensaRexSettingDatabase> GetValidDatabases(IFBaseTech plugin)
        {
            List<FensaRexSettingDatabase> ret = new List<FensaRexSettingDatabase>();

            FensaRexSetting fensaRexSetting = SettingsLoader.GetServerSettings();

            if (fensaRexSetting.Databases != null) 
            {
                foreach (var db in fensaRexSetting.Databases)
                {
                    if(db.Connection != null && db.Plugins != null)
                    {
                        // A fresh database object is created for each entry, so each entry is
                        // checked against its own customer and service number.
                        BririZaDatabase udb = new BririZaDatabase(false)
                        {
                            Connectionstring = EncryptionSecurity.Decrypt(db.Connection)
                        };

                        var d = udb.FindServiceDetaljer(true);
                        var debitor = d.Debitor;
                        // ServiceNr must be numeric, or Convert.ToInt32 throws.
                        var serviceNr = Convert.ToInt32(d.ServiceNr);

                        foreach (FensaRexSettingDatabasePlugin pl in db.Plugins)
                        {
                            // An entry matches when its program code equals either the
                            // controller's ProgramCode or its LicenseCode. A null code matches
                            // neither.
                            if (plugin.ProgramCode != pl.ProgramCode && plugin.LicenseCode != pl.ProgramCode)
                            {
                                continue;
                            }

                            // The check uses ProgramNo and this assembly's version, not the
                            // plugin's code, so every matching entry of one database gets the same
                            // answer. A database with two matching entries is added twice.
                            var result = ModuleCaller.ModulHandler.IsLicenseValid(
                                ApiKey, ClientKey, ClientSecret,
                                debitor, serviceNr,
                                ProgramNo, false, Assembly.GetExecutingAssembly().GetName().Version.ToString());

                            if (result != null && result.IsValid)
                            {
                                ret.Add(db);
                            }

                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs the same check for a single encrypted connection string, without reading the
        /// settings file or looking at plugins.
        /// </summary>
        public static bool IsLicenseValid(string connectionString)
        {
            BririZaDatabase udb = new BririZaDatabase(false)
            {
                Connectionstring = EncryptionSecurity.Decrypt(connectionString)
            };

            var d = udb.FindServiceDetaljer(true);
            var debitor = d.Debitor;
            var serviceNr = Convert.ToInt32(d.ServiceNr);

            var result = ModuleCaller.ModulHandler.IsLicenseValid(
                ApiKey, ClientKey, ClientSecret,
                debitor, serviceNr,
                ProgramNo, false, Assembly.GetExecutingAssembly().GetName().Version.ToString());

            if (result != null && result.IsValid)
                return true;

            return false;

        }
    }
}
