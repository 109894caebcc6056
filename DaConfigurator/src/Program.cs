/*
 * Entry point that backs up and loads the server settings file, then tries to open the service's
 * exe config into the static fields. With a "default" argument it runs DefaultSetup unattended;
 * otherwise it shows the SetupWizard form. DefaultSetup fills in missing values: a ServerPort app
 * setting, a database entry built from the registry, the Password login type and a default admin
 * user. It then saves the settings, installs and starts the service, and deletes a desktop
 * shortcut. Each step only adds what is absent, so existing values are kept.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using DataExtensionToolbox;
using IMelroRen;
using PritaRen;

namespace DaConfigurator
{
    static class Program
    {
        public static Params StartUpParams;

        public static FensaRexSetting FensaRexSettings;

        public static Configuration Configuration;

        /// <summary>
        /// Application start point,  Windows form code
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        private static void Main(string[] args)
        {
            StartUpParams = new Params(args);
            // The backup is taken before the settings are loaded or written. Its failures are
            // reported inside BackupServerSettings and do not stop startup.
            SettingsHandler.BackupServerSettings();
            FensaRexSettings = SettingsLoader.GetServerSettings(SettingsHandler.GetSettingsFileName());

            try
            {
                // Any failure while reading the registry or opening the config leaves
                // Configuration null, and DefaultSetup checks for that.
                var filename = ConfigHandler.GetConfigFileName();
                if (!string.IsNullOrEmpty(filename))
                {
                    Configuration = ConfigHandler.LoadConfigFile(filename);
                }
            }
            catch
            {
            }
            if (StartUpParams.ValueExists("default"))
            {
                DefaultSetup();
            }
            else
            {
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                System.Windows.Forms.Application.Run(new SetupWizard());
            }
        }

        private static void DefaultSetup()
        {
            // An existing ServerPort is kept. 9001 is added only when the key is absent, and
            // nothing is added when the config file could not be opened.
            if (Configuration != null && Configuration.AppSettings.Settings.AllKeys.FirstOrDefault(k => k.Equals("ServerPort")) == null)
            {
                Configuration.AppSettings.Settings.Add("ServerPort", "9001");
                // Saved only when changed: Mono's Save drops an appSettings section that was read
                // but not modified.
                Configuration.Save();
            }


            // Setting must exist before its Database and LoginType are read below.
            if (FensaRexSettings.Setting == null)
                FensaRexSettings.Setting = new FensaRexSettingSetting();

            var dbSetting = DatabaseHandler.GetConnectionBuilderFromRegistry();
            // The registry connection is used only when no databases are configured, so an
            // existing list is never replaced.
            if (dbSetting != null && (FensaRexSettings.Databases == null || FensaRexSettings.Databases.Length == 0))
            {
                // The same encrypted string is used for Setting.Database and for the new list
                // entry. Setting.Database is filled only when it is empty.
                var databaseConnection = EncryptionSecurity.Encrypt(dbSetting.ConnectionString);
                if (FensaRexSettings.Setting.Database == null || string.IsNullOrWhiteSpace(FensaRexSettings.Setting.Database.ToString()))
                    FensaRexSettings.Setting.Database = databaseConnection;

                FensaRexSettings.Databases = new[]
                {
                    new FensaRexSettingDatabase
                    {
                        Connection = new CData(databaseConnection),
                        Name = new CData(DatabaseHandler.GetDatabaseName(dbSetting.DataSource,dbSetting.InitialCatalog)),
                        UserFriendly = new CData("Drift")
                    }
                };
            }

            // Any login type other than Ad, empty included, is set to Password. With Ad, both the
            // login type and the users are left as they are.
            if (string.IsNullOrWhiteSpace(FensaRexSettings.Setting.LoginType?.ToString()) || FensaRexSettings.Setting.LoginType?.ToString() != UserLoginType.Ad.ToString())
            {
                FensaRexSettings.Setting.LoginType = UserLoginType.Password.ToString();

                // The admin user is added only when no users exist at all.
                if (FensaRexSettings.Users == null || FensaRexSettings.Users.Length == 0)
                {
                    //need to setup default user 
                    FensaRexSettings.Users = new[]
                    {
                        new FensaRexSettingUser
                        {
                            Name = "admin",
                            Password = EncryptionSecurity.Encrypt("admin"),
                            UserType = "Admin"
                        }
                    };
                }
            }

            // The settings are written before the service is installed and started.
            SettingsLoader.SetServerSettings(FensaRexSettings, SettingsHandler.GetSettingsFileName());

            //install service
            try
            {
                // Failures while installing or starting are ignored. StartService still shows an
                // error box if the service cannot be found.
                var serviceHandler = new ServiceHandler();
                if (!serviceHandler.IsServiceInstalled()) //install service 
                {
                    serviceHandler.InstallerService(true);
                }
                serviceHandler.StartService();
            }
            catch
            {
            }
            //remove icon
            try
            {

                var desktop = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                var shortcutFilename = Path.Combine(desktop, "Valdafen FensaRex Konfigurator.lnk");
                // A missing shortcut is skipped, and delete errors are ignored.
                if (File.Exists(shortcutFilename)) File.Delete(shortcutFilename);
            }
            catch
            {

            }
        }
    }
}
