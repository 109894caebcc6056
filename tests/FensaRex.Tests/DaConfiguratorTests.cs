/*
 * Runs DaConfigurator against a throwaway install set up by DaConfiguratorInstall, in two ways.
 * One runs it as a process with -default. The other opens its wizard window, works its controls
 * and notes what they show. Each test then checks the settings file, the service's config file and
 * the noted values. The window tests find controls by their names and button captions, so renaming
 * any of them breaks these tests. Pages whose Next needs a running service or SQL Server are
 * reached by setting the wizard's page directly.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using IMelroRen;
using Xunit;
using static FensaRex.Tests.DaConfiguratorInstall;

namespace FensaRex.Tests
{
    // The window tests set MONO_REGISTRY_PATH for the application domain they open, so they run alone.
    [CollectionDefinition("DaConfigurator", DisableParallelization = true)]
    public class DaConfiguratorCollection
    {
    }

    [Collection("DaConfigurator")]
    public class DaConfiguratorTests
    {
        /// <summary>
        /// Serves two purposes: InstalledService stores it encrypted, and it is the exact text
        /// GetConnectionString is expected to build for these fields. Because of that, the key
        /// order and the leading Persist Security Info=False matter in the comparison at 517.
        /// </summary>
        private const string StoredConnection = "Persist Security Info=False;User ID=u1;Password=p1;Initial Catalog=Db1;Data Source=Srv1";

        /// <summary>An installed service's files: ServerAdress/ServerPort, an admin "ole" with
        /// automatic (AD) login, a stored connection, and a second user.</summary>
        private static DaConfiguratorInstall InstalledService()
        {
            var install = new DaConfiguratorInstall();
            install.WriteConfig(("ServerAdress", "http://myhost"), ("ServerPort", "9100"));
            // The passwords and the connection are stored encrypted with EncryptionSecurity,
            // because that is how the wizard decrypts them to show them. LoginType "Ad" is what
            // makes adchk checked at 534.
            install.WriteSettings(new FensaRexSetting
            {
                Setting = new FensaRexSettingSetting { LoginType = "Ad", Database = EncryptionSecurity.Encrypt(StoredConnection) },
                Users = new[]
                {
                    new FensaRexSettingUser { Name = "ole", Password = EncryptionSecurity.Encrypt("hemmelig"), UserType = "Admin" },
                    new FensaRexSettingUser { Name = "kim", Password = EncryptionSecurity.Encrypt("kode"), UserType = "User" },
                },
            });
            // The install is returned undisposed: the caller's using block deletes its temporary
            // folder.
            return install;
        }

        [Fact]
        public void DaConfiguratorDefaultSeedsDriftDatabaseAdminUserAndPort()
        {
            using (var install = new DaConfiguratorInstall())
            {
                install.SetDriftProfile();
                install.WriteConfig(("ServerAdress", "http://localhost"));

                // Start runs the tool as a separate process and throws with its output unless it
                // exits with 0, so a crash fails the test here.
                install.Start("-default");

                var settings = install.ReadSettings();
                var database = settings.Databases.Single();
                // The database name joins DBSERVER and DBNAME with an underscore: sqlhost and
                // Ejendom give sqlhost_Ejendom.
                Assert.Equal("sqlhost_Ejendom", database.Name.Value);
                Assert.Equal("Drift", database.UserFriendly.Value);
                var connection = new System.Data.SqlClient.SqlConnectionStringBuilder(EncryptionSecurity.Decrypt(database.Connection));
                // The registry holds the password as unpadded Base64, yet the decrypted connection
                // has S3cret!x. So the tool decodes the profile's password before building the
                // connection.
                Assert.Equal(new[] { "sqlhost", "Ejendom", "sa", "S3cret!x" }, new[] { connection.DataSource, connection.InitialCatalog, connection.UserID, connection.Password });
                // The selected database is the very same encrypted text as the single database
                // entry, compared as stored and not after decrypting.
                Assert.Equal(database.Connection.Value, settings.Setting.Database.Value);
                Assert.Equal("Password", settings.Setting.LoginType.Value);
                var admin = settings.Users.Single();
                Assert.Equal(("admin", "Admin"), (admin.Name.Value, admin.UserType.Value));
                Assert.Equal("admin", EncryptionSecurity.Decrypt(admin.Password));
                // The config had no ServerPort, so -default writes 9001.
                Assert.Equal("9001", install.AppSetting("ServerPort"));
            }
        }

        [Fact]
        public void DaConfiguratorDefaultKeepsExistingPortUsersAndDatabases()
        {
            using (var install = new DaConfiguratorInstall())
            {
                install.SetDriftProfile();
                install.WriteConfig(("ServerAdress", "http://localhost"), ("ServerPort", "9100"));
                var stored = new FensaRexSetting
                {
                    Setting = new FensaRexSettingSetting { LoginType = "Password", Database = "old" },
                    Users = new[] { new FensaRexSettingUser { Name = "ole", Password = EncryptionSecurity.Encrypt("hemmelig"), UserType = "Admin" } },
                    Databases = new[] { new FensaRexSettingDatabase { Name = "old_db", UserFriendly = "Gammel", Connection = "old" } },
                };
                install.WriteSettings(stored);

                install.Start("-default");

                var settings = install.ReadSettings();
                Assert.Equal("9100", install.AppSetting("ServerPort"));
                Assert.Equal("ole", settings.Users.Single().Name.Value);
                // Setting.Database keeps "old", which is neither encrypted nor replaced by the
                // Drift profile, so -default leaves existing settings alone.
                Assert.Equal(("old_db", "old"), (settings.Databases.Single().Name.Value, settings.Setting.Database.Value));
            }
        }

        [Fact]
        public void DaConfiguratorRunsWhenTheConfigCannotBeOpened()
        {
            using (var install = new DaConfiguratorInstall())
            {
                install.SetDriftProfile();
                // The elements are never closed, so the config cannot be parsed as XML.
                File.WriteAllText(install.ServiceExe + ".config", "<configuration><appSettings>");

                // Even so, -default still exits with 0 and seeds the admin user and the Drift
                // database.
                install.Start("-default");
                Assert.Equal("admin", install.ReadSettings().Users.Single().Name.Value);
                Assert.Equal("sqlhost_Ejendom", install.ReadSettings().Databases.Single().Name.Value);

                // The lambda uses only its own parameters, because Window runs it inside another
                // application domain.
                var shown = install.Window(new string[0], (form, values) =>
                {
                    values["port"] = Find<Control>(form, "portedt").Text;
                    Find<Control>(form, "brugertb").Text = "chef";
                    var wizard = Find<WizardControl>(form, "wizardControl1");
                    wizard.SelectedPage = wizard.Pages.Last();
                    Click(form, "&Afslut");
                });
                // With an unreadable config the window shows 9000, unlike the 9001 that -default
                // writes when the port is missing.
                Assert.Equal("9000", shown["port"]);
                // Finishing renames the seeded admin in place; Single shows that no second user
                // was added.
                Assert.Equal("chef", install.ReadSettings().Users.Single().Name.Value);
            }
        }

        [Fact]
        public void DaConfiguratorOpensWithoutLoginTypeAndKeepsPasswordsWithEqualsOrSemicolon()
        {
            using (var install = new DaConfiguratorInstall())
            {
                install.WriteConfig(("ServerAdress", "http://localhost"), ("ServerPort", "9000"));
                // No LoginType is stored, and the password p=;1 is quoted because it contains =
                // and ;.
                install.WriteSettings(new FensaRexSetting { Setting = new FensaRexSettingSetting { Database = EncryptionSecurity.Encrypt(
                    "Integrated Security=False;User ID=u1;Password=\"p=;1\";Initial Catalog=Db1;Data Source=Srv1") } });

                var shown = install.Window(new string[0], (form, values) =>
                {
                    // The form is the SetupWizard itself, so its GetConnectionString can be called
                    // directly.
                    var wizard = (DaConfigurator.SetupWizard)form;
                    // The quotes are stripped for display: p=;1 is shown, not "p=;1".
                    values["shown"] = Find<Control>(form, "pwedt").Text;
                    Find<Control>(form, "pwedt").Text = "p1";
                    // Once the password is p1, the fields match StoredConnection's values, and the
                    // built text is expected to equal it exactly. Integrated Security=False from
                    // the stored text does not reappear.
                    values["plain"] = wizard.GetConnectionString();
                    Find<Control>(form, "useredt").Text = "=u1";
                    Find<Control>(form, "pwedt").Text = "a;b=\"c";
                    // A user ID starting with = and a password holding ;, = and " both need
                    // quoting or escaping in the built text.
                    values["quoted"] = wizard.GetConnectionString();
                });

                // With no LoginType stored, the password login option pwchk is the one checked.
                Assert.Equal(("True", "p=;1"), (shown["pwchk.Checked"], shown["shown"]));
                Assert.Equal(StoredConnection, shown["plain"]);
                // Parsing the built text with SqlConnectionStringBuilder gives back the exact user
                // and password, so the quoting round-trips.
                var quoted = new System.Data.SqlClient.SqlConnectionStringBuilder(shown["quoted"]);
                Assert.Equal(new[] { "=u1", "a;b=\"c", "Db1", "Srv1" }, new[] { quoted.UserID, quoted.Password, quoted.InitialCatalog, quoted.DataSource });
            }
        }

        [Fact]
        public void DaConfiguratorOpensShowingStoredUserPortAndConnectionAndBacksUpSettings()
        {
            using (var install = InstalledService())
            {
                install.SetDriftProfile();
                var before = File.ReadAllText(install.SettingsFile);

                // An empty drive only opens the window; Runner then notes every named control.
                var shown = install.Window(new string[0], (form, values) => { });

                Assert.Equal(("ole", "hemmelig"), (shown["brugertb"], shown["passwordedt"]));
                // LoginType "Ad" checks adchk and leaves pwchk unchecked.
                Assert.Equal(("False", "True"), (shown["pwchk.Checked"], shown["adchk.Checked"]));
                // Without -fullurl the label reads "Port" and the field holds only the port
                // number; compare 589.
                Assert.Equal(("Port", "9100"), (shown["portlbl"], shown["portedt"]));
                // The stored connection wins over the registry's Drift profile.
                Assert.Equal(new[] { "Srv1", "Db1", "u1", "p1", "False" }, new[] { shown["serverte"], shown["dbedt"], shown["useredt"], shown["pwedt"], shown["intchk.Checked"] });
                // The wizard opens on its welcome page.
                Assert.Equal("welcomeWizardPage1", shown["wizardControl1.SelectedPage"]);
                // Opening copies the settings file unchanged into a Backup folder under
                // XDG_CONFIG_HOME, and exactly one file is expected there.
                Assert.Equal(before, File.ReadAllText(Directory.GetFiles(Path.Combine(install.AppData, "Backup")).Single()));
            }
        }

        [Fact]
        public void DaConfiguratorFinishStoresAdminUserLoginTypeAndPort()
        {
            using (var install = InstalledService())
            {
                install.Window(new string[0], (form, values) =>
                {
                    // Next is refused on the install page (no service control under Mono) and on the
                    // database page (no SQL Server), so the pages are selected as Next would show them.
                    var wizard = Find<WizardControl>(form, "wizardControl1");
                    wizard.SelectedPage = Find<WizardPage>(form, "userpage");
                    Find<Control>(form, "brugertb").Text = "chef";
                    Find<Control>(form, "passwordedt").Text = "ny kode";
                    Find<RadioButton>(form, "pwchk").Checked = true;
                    wizard.SelectedPage = Find<WizardPage>(form, "serverpage");
                    Find<Control>(form, "portedt").Text = "9200";
                    wizard.SelectedPage = wizard.Pages.Last();
                    Click(form, "&Afslut");
                });

                var settings = install.ReadSettings();
                var admin = settings.Users.Single(u => u.UserType.Value == "Admin");
                Assert.Equal("chef", admin.Name.Value);
                // The new password is stored encrypted, not as the typed text, and decrypts back
                // to it.
                Assert.NotEqual("ny kode", admin.Password.Value);
                Assert.Equal("ny kode", EncryptionSecurity.Decrypt(admin.Password));
                // The second user kim is kept, and the renamed admin keeps its first place.
                Assert.Equal(new[] { "chef", "kim" }, settings.Users.Select(u => u.Name.Value));
                Assert.Equal("Password", settings.Setting.LoginType.Value);
                // The address is left as it was; only the port changes.
                Assert.Equal(("http://myhost", "9200"), (install.AppSetting("ServerAdress"), install.AppSetting("ServerPort")));
            }
        }

        [Fact]
        public void DaConfiguratorFullUrlShowsAndStoresServerAddressAndPort()
        {
            using (var install = InstalledService())
            {
                var shown = install.Window(new[] { "-fullurl" }, (form, values) =>
                {
                    values["shown"] = Find<Control>(form, "portlbl").Text + " " + Find<Control>(form, "portedt").Text;
                    var wizard = Find<WizardControl>(form, "wizardControl1");
                    wizard.SelectedPage = Find<WizardPage>(form, "serverpage");
                    Find<Control>(form, "portedt").Text = "http://+:9300/";
                    wizard.SelectedPage = wizard.Pages.Last();
                    Click(form, "&Afslut");
                });

                Assert.Equal("Server Url http://myhost:9100/", shown["shown"]);
                Assert.Equal(("http://+", "9300"), (install.AppSetting("ServerAdress"), install.AppSetting("ServerPort")));
            }
        }

        [Fact]
        public void DaConfiguratorDatabasePageWithoutServerShowsErrorAndKeepsThePage()
        {
            using (var install = new DaConfiguratorInstall())
            {
                install.WriteConfig(("ServerAdress", "http://localhost"), ("ServerPort", "9000"));
                install.SetDriftProfile();

                var shown = install.Window(new string[0], (form, values) =>
                {
                    // With no stored connection the registry's Drift profile fills the fields.
                    values["filled"] = string.Join(" ", new[] { "serverte", "dbedt", "useredt", "pwedt" }.Select(n => Find<Control>(form, n).Text));
                    var wizard = Find<WizardControl>(form, "wizardControl1");
                    wizard.SelectedPage = Find<WizardPage>(form, "dbpage");
                    // Test tries the filled-in connection; with no server at sqlhost it fails and
                    // writes "Connection fejl" in connlbl.
                    Click(form, "Test");
                    values["tested"] = Find<Control>(form, "connlbl").Text;
                    Find<Control>(form, "connlbl").Text = string.Empty;
                    Click(form, "&Næste >");
                });

                Assert.Equal("sqlhost Ejendom sa S3cret!x", shown["filled"]);
                Assert.Equal("Connection fejl", shown["tested"]);
                // Leaving tested again and failed: the page stays and nothing was saved.
                Assert.Equal(("Connection fejl", "dbpage"), (shown["connlbl"], shown["wizardControl1.SelectedPage"]));
                // The wizard never finished, so no settings file was written.
                Assert.False(File.Exists(install.SettingsFile));
            }
        }
    }
}
