/*
 * Runs the FensaRex server setup wizard. It fills the pages from the stored settings and the app
 * config, uses a registry connection as a fallback, and writes the user's choices back. Every page
 * change copies the admin login and login type into Program.FensaRexSettings in memory through
 * SetData. SaveData writes the server address and port to the config file and all settings to the
 * settings file; it runs on Finish, on Start and after a connection test succeeds. The database
 * page does not validate unless a connection built from its fields opens, and the install page
 * allows Next only once the installed service reports a status.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using DataExtensionToolbox;
using IMelroRen;
using PritaRen;
using KonvUiToolbox;

namespace DaConfigurator
{
    public partial class SetupWizard : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// One handler serves every install, uninstall, start, stop and status call on the service.
        /// </summary>
        private readonly ServiceHandler _serviceHandler = new ServiceHandler();
        /// <summary>
        /// Placeholders are {0} server, {1} database, {2} user and {3} password. The integrated
        /// template has no user or password slots.
        /// </summary>
        private const string ConnectionstringUserPassword = "Persist Security Info=False;User ID={2};Password={3};Initial Catalog={1};Data Source={0}";
        private const string ConnectionstringIntegrated = "Persist Security Info=False;Integrated Security=true;Initial Catalog={1};Data Source={0}";

        /// <summary>
        /// The order matters. The stored connection string is shown before the registry fallback
        /// runs, and the fallback only acts when no connection string is stored.
        /// </summary>
        public SetupWizard()
        {
            InitializeComponent();
            ShowUser();
            ShowPort();
            ShowConnectionString();
            LoadDatabaseInfoFromRegistry();
        }

        private void LoadDatabaseInfoFromRegistry()
        {
            try
            {
                var builder = DatabaseHandler.GetConnectionBuilderFromRegistry();
                // The registry is used only when no database setting is stored. Otherwise the
                // fields already show the stored connection.
                if (builder != null && string.IsNullOrWhiteSpace(Program.FensaRexSettings.Setting?.Database?.Value))
                {
                    serverte.Text = builder.DataSource;
                    // The database name and the integrated flag are taken from the registry
                    // together, and only when the database box is still empty.
                    if (string.IsNullOrWhiteSpace(dbedt.Text))
                    {
                        dbedt.Text = builder.InitialCatalog;
                        intchk.Checked = builder.IntegratedSecurity;
                    }

                    // User and password are copied only for SQL logins, and never over text
                    // already in the boxes.
                    if (!intchk.Checked)
                    {
                        if (string.IsNullOrWhiteSpace(useredt.Text))
                        {
                            useredt.Text = builder.UserID;
                        }

                        if (string.IsNullOrWhiteSpace(pwedt.Text))
                        {
                            pwedt.Text = builder.Password;
                        }
                    }
                }
            }
            catch
            {
                //Ignorered 
            }
        }


        private void StartService()
        {
            _serviceHandler.StartService();
            HandleStatus();
        }

        private void StopService()
        {
            _serviceHandler.StopService();
            HandleStatus();
        }

        private void ShowConnectionString()
        { 
            // With no stored connection string, the database fields keep their designer values,
            // and the registry fallback may fill them.
            if (Program.FensaRexSettings.Setting?.Database == null || string.IsNullOrEmpty(Program.FensaRexSettings.Setting?.Database)) return;
            var decryptedConnectionstring = EncryptionSecurity.Decrypt(Program.FensaRexSettings.Setting?.Database);
            if (string.IsNullOrEmpty(decryptedConnectionstring)) return;
            // Read as SqlConnection reads it, so quoted values keep their ';' and lose their quotes,
            // and "Integrated Security=False" (as -default stores it) leaves the box unchecked.
            var connectionstring = new SqlConnectionStringBuilder(decryptedConnectionstring);
            dbedt.Text = connectionstring.InitialCatalog;
            intchk.Checked = connectionstring.IntegratedSecurity;
            serverte.Text = connectionstring.DataSource;
            useredt.Text = connectionstring.UserID;
            pwedt.Text = connectionstring.Password;
        }

        private void HandleInstallStatus()
        {
            // A null controller, or a Status read that throws, counts as not installed. In that
            // case Install is enabled, Uninstall is disabled, and Next stays blocked on the
            // install page.
            using var serviceController = _serviceHandler.GetServiceController(false);
            if (serviceController != null)
            {
                try
                {
                    installbl.Text = serviceController.Status.ToString();
                    installbtn.Enabled = false;
                    afinstallbtn.Enabled = true;
                    // This is the only place the install page's AllowNext becomes true, so the
                    // wizard cannot go past that page until the service reports a status.
                    installpage.AllowNext = true;
                }
                catch
                {
                    installbl.Text = "Ikke installeret";
                    installbtn.Enabled = true;
                    afinstallbtn.Enabled = false;
                    installpage.AllowNext = false;

                }
            }
            else
            {
                installbl.Text = "Ikke installeret";
                installbtn.Enabled = true;
                afinstallbtn.Enabled = false;
                installpage.AllowNext = false;
            }
        }
        private void HandleStatus()
        {
            using var serviceController = _serviceHandler.GetServiceController(false);
            if (serviceController != null)
            {
                try
                {
                    statuslbl.Text = serviceController.Status.ToString();
                    // Stop is offered unless the service is Stopped or StopPending, and Start is
                    // its inverse. For example, Running enables Stop and disables Start, while
                    // StopPending enables Start.
                    stopbtn.Enabled = !serviceController.Status.Equals(ServiceControllerStatus.Stopped) &&
                                      !serviceController.Status.Equals(ServiceControllerStatus.StopPending);
                    startbtn.Enabled = !stopbtn.Enabled;
                }
                catch
                {
                    statuslbl.Text = "Ikke installeret";
                    stopbtn.Enabled = false;
                    startbtn.Enabled = false;
                }
            }
            else
            {
                statuslbl.Text = "Ikke installeret";
                stopbtn.Enabled = false;
                startbtn.Enabled = false;
            }
        }

        private void ShowService()
        {
            HandleStatus();
        }
        private void ShowInstallService()
        {
            HandleInstallStatus();
        }

        private void ShowUser()
        {
            // The admin is the first user whose UserType text equals Admin. Its stored password is
            // decrypted into the box, so the form shows it in clear form behind the mask.
            var user = Program.FensaRexSettings.Users?.FirstOrDefault(u => u.UserType?.ToString() == UserType.Admin.ToString());
            if (user != null)
            {
                brugertb.Text = user.Name?.ToString();
                if (user.Password != null) passwordedt.Text = EncryptionSecurity.Decrypt(user.Password.ToString());
            }

            if (!string.IsNullOrWhiteSpace(Program.FensaRexSettings.Setting?.LoginType?.ToString()))
            {
                // Any stored login type other than Password selects the automatic option. With none
                // stored, the designer's Password choice stays.
                pwchk.Checked = (UserLoginType)Enum.Parse(typeof(UserLoginType), Program.FensaRexSettings.Setting.LoginType?.ToString() ?? string.Empty) == UserLoginType.Password;
                adchk.Checked = !pwchk.Checked;
            }
        }
        private void ShowPort()
        {
            // The "fullurl" start parameter switches the page between editing a whole URL and
            // editing only the port. SaveData uses the same switch to decide how to parse the box.
            if (Program.StartUpParams.ValueExists("fullurl")) 
                portlbl.Text = "Server Url";
            else
                portlbl.Text = "Port";
            var serverAdress = Program.Configuration?.AppSettings?.Settings["ServerAdress"].Value;
            var serverPort = Program.Configuration?.AppSettings?.Settings["ServerPort"].Value;
            if (!string.IsNullOrEmpty(serverAdress) && !string.IsNullOrEmpty(serverPort))
            {
                var url = serverAdress + ":" + serverPort + "/";
                if (Program.StartUpParams.ValueExists("fullurl"))
                    portedt.Text = url;
                else
                    portedt.Text = serverPort;
            }
            else
            {
                if (Program.StartUpParams.ValueExists("fullurl"))
                    portedt.Text = "http://*:9000/";
                else
                    portedt.Text = "9000";
            }

        }

        private void SetData()
        {
            // If there is no admin user, a new one is appended. Other users are kept, because the
            // array is rebuilt from a list. If an admin exists, it is updated in place, and its
            // password is encrypted again from the box.
            var user = Program.FensaRexSettings.Users?.FirstOrDefault(u => u.UserType?.ToString() == UserType.Admin.ToString());
            if (user == null)
            {
                var newUser = new FensaRexSettingUser { Name = brugertb.Text, Password = EncryptionSecurity.Encrypt(passwordedt.Text), UserType = UserType.Admin.ToString() };
                if (Program.FensaRexSettings.Users == null)
                    Program.FensaRexSettings.Users = new[] { newUser };
                else
                {
                    var userList = Program.FensaRexSettings.Users.ToList();
                    userList.Add(newUser);
                    Program.FensaRexSettings.Users = userList.ToArray();
                }
            }
            else
            {
                user.Name = brugertb.Text;
                user.Password = EncryptionSecurity.Encrypt(passwordedt.Text);
            }
            // LoginType is stored as the enum name. Password is stored when the password option is
            // checked, and Ad otherwise, which matches how ShowUser reads it back.
            Program.FensaRexSettings.Setting ??= new FensaRexSettingSetting();
            Program.FensaRexSettings.Setting.LoginType = pwchk.Checked ? UserLoginType.Password.ToString() : UserLoginType.Ad.ToString();
        }

        private void SaveData()
        {
            // Ensures ValueExists can be called even when no start parameters were parsed.
            Program.StartUpParams ??= new Params();
            // With no config file opened at start, only the settings file is written.
            if (Program.Configuration != null)
            {
                if (Program.StartUpParams.ValueExists("fullurl"))
                {
                    var url = portedt.Text;
                    var urlSplit = url.Split(':');
                    var portSeparator = url.LastIndexOf(':');
                    Program.Configuration.AppSettings.Settings["ServerAdress"].Value = portSeparator > 0 ? url.Substring(0, portSeparator) : urlSplit[0];
                    Program.Configuration.AppSettings.Settings["ServerPort"].Value = new string(url.Substring(portSeparator + 1).Where(char.IsDigit).ToArray());
                }
                else
                    Program.Configuration.AppSettings.Settings["ServerPort"].Value = portedt.Text;
                Program.Configuration.Save();
            }
            // The settings file is written on every call, including the admin user and login type
            // that SetData placed in memory.
            SettingsLoader.SetServerSettings(Program.FensaRexSettings, SettingsHandler.GetSettingsFileName());
        }

        private void WizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            SaveData();
            // Finish saves before closing. Cancel closes without calling SaveData, so only what
            // Test or Start already saved stays on disk.
            this.Close();
        }

        private void WizardControl1_SelectedPageChanged(object sender, DevExpress.XtraWizard.WizardPageChangedEventArgs e)
        {
            // Entering the service page refreshes its status. If integrated security is on, a note
            // is shown that the service account must have database access.
            if (e.Page == servicepage)
            {
                ShowService();
                if (intchk.Checked)
                {
                    Dialogs.ShowBox("Du har valgt at køre FensaRex med integrated security. Det er derfor nødvendigt at du efter opsætningen konfigurer FensaRexServer-servicen til at køre som en bruger der har tilladelse til at tilgå databasen.","Bemærk",MessageBoxButtons.OK,MessageBoxIcon.Information);
                }
            }
            if (e.Page == installpage)
            {
                ShowInstallService();
            }
        }

        private void WizardControl1_CancelClick(object sender, CancelEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on every page change in either direction, so the in-memory settings always hold the
        /// current admin login and login type before any save.
        /// </summary>
        private void WizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            SetData();
        }

        private void Serverpage_Click(object sender, EventArgs e)
        {

        }

        private void StartBtn_Click(object sender, EventArgs e)
        {
            SaveData();
            StartService();
        }

        private void StopBtn_Click(object sender, EventArgs e)
        {
            StopService();
        }

        private void AfinstallBtn_Click(object sender, EventArgs e)
        {
            _serviceHandler.InstallerService(false);
            HandleInstallStatus();
        }

        private void InstallBtn_Click(object sender, EventArgs e)
        {
            _serviceHandler.InstallerService(true);
            HandleInstallStatus();
        }

        /// <summary>
        /// Both radio buttons share this handler. The password box is editable only for the
        /// password login type.
        /// </summary>
        private void LoginType_CheckedChanged(object sender, EventArgs e)
        {
            passwordedt.Enabled = pwchk.Checked;
        }

        public string GetConnectionString()
        {
            // Only the user name and password go through QuoteValue; server and database are
            // inserted as typed. For example, user "sa" and password "p;w" give User
            // ID=sa;Password="p;w".
            return intchk.Checked 
                ? string.Format(ConnectionstringIntegrated, serverte.Text, dbedt.Text) 
                : string.Format(ConnectionstringUserPassword, serverte.Text, dbedt.Text, QuoteValue(useredt.Text), QuoteValue(pwedt.Text));
            
        }

        /// <summary>
        /// A value holding ';' or starting with '=' or a quote is written in double quotes, inner
        /// ones doubled, as connection strings read it; any other value is written as it is.
        /// </summary>
        private static string QuoteValue(string value) =>
            value.IndexOf(';') < 0 && !value.StartsWith("=") && !value.StartsWith("\"") && !value.StartsWith("'") ? value : "\"" + value.Replace("\"", "\"\"") + "\"";

        /// <summary>
        /// Opens and closes a connection built from the current fields, and reports the result in
        /// connlbl. The wait cursor is restored in finally on both success and failure.
        /// </summary>
        private bool ConnectionIsOk()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SqlConnection conn = new SqlConnection(GetConnectionString());
                conn.Open();
                conn.Close();
                connlbl.Text = "Connection ok";
                return true;
            }
            catch (Exception ex)
            {
                connlbl.Text = "Connection fejl";
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return false;
        }
        private void TestBtn_Click(object sender, EventArgs e)
        {
            if (ConnectionIsOk())
            {
                // The encrypted string is stored as the main database setting. A Databases entry
                // named through DatabaseHandler is created only when the list is null or empty, so
                // existing entries keep their old connection.
                var encryptedConnectionstring = EncryptionSecurity.Encrypt(GetConnectionString());
                Program.FensaRexSettings.Setting ??= new FensaRexSettingSetting();
                Program.FensaRexSettings.Setting.Database = encryptedConnectionstring;
                if (Program.FensaRexSettings.Databases == null || Program.FensaRexSettings.Databases.Length == 0)
                {
                    Program.FensaRexSettings.Databases = new[]
                    {
                        new FensaRexSettingDatabase
                        {
                            Connection = new CData(encryptedConnectionstring),
                            Name = new CData(DatabaseHandler.GetDatabaseName(serverte.Text, dbedt.Text)),
                            Plugins = new FensaRexSettingDatabasePlugin[] { },
                            UserFriendly = new CData("Drift")
                        }
                    };
                }
                // The settings are saved at once, so a successful test is kept even if the wizard
                // is cancelled later.
                SaveData();
                dbpage.AllowNext = true;
            }
        }

        private void dbpage_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            // Each validation of the database page tests the connection again. A failure keeps the
            // wizard on the page, even after an earlier test succeeded.
            if (!ConnectionIsOk())
            {
                e.Valid = false;
            }
        }
    }
}
