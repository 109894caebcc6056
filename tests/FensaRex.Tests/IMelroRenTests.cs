/*
 * Exercises the IMelroRen library end to end. Settings are written to XML in a temporary folder
 * and read back, strings are encrypted and decrypted, and plugin metadata is built from an ApiInfo
 * or from an assembly compiled during the test. Mail is sent to an IMelroRenSmtpSink on loopback,
 * and licence validation is expected to refuse. The test classes share no state, and each settings
 * test gets its own GUID-named folder, so files never collide between tests. Results are checked
 * by reading back through the library's own loaders and decryptors, except where the stored file
 * text itself is asserted.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using IMelroRen;
using IMelroRen.Mail;
using IMelroRen.Model;
using KonvBririZaToolbox;
using KonvBririZaToolbox.Generel;
using Microsoft.CSharp;
using PritaRen;
using Xunit;

namespace FensaRex.Tests
{
    public class IMelroRenSettingsTests
    {
        /// <summary>
        /// Each call makes a new, empty folder under the temp directory named by a GUID, so tests
        /// neither see each other's files nor depend on earlier runs; the folders are not removed
        /// afterwards.
        /// </summary>
        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "IMelroRenTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SettingsWrittenToAFolderReadBackWithCDataValues()
        {
            var folder = NewFolder();
            // The same encrypted connection string is used for the global Database and for the
            // database entry, so both can be checked against one plain value.
            var connection = EncryptionSecurity.Encrypt("Data Source=db;Initial Catalog=Bririza");
            // The values stress the XML writer: a password containing <, & and >, a display name
            // with & and non-ASCII letters, and a setting whose data is itself XML markup.
            var setting = new FensaRexSetting
            {
                Setting = new FensaRexSettingSetting
                {
                    LoginType = UserLoginType.Password.ToString(),
                    Database = connection,
                    Plugins = new[] { new FensaRexSettingSettingPlugin { ProgramCode = 65101, Version = "1.2.0.0" } }
                },
                Users = new[]
                {
                    new FensaRexSettingUser { Name = "admin", Password = EncryptionSecurity.Encrypt("a<&>b"), UserType = UserType.Admin.ToString(), Plugins = new[] { 65101 }, Databases = new CData[] { "Bririza" } }
                },
                Databases = new[]
                {
                    new FensaRexSettingDatabase
                    {
                        // Databases on the user is filled from plain strings through the CData
                        // type, and the name here must match it.
                        Name = "Bririza", UserFriendly = "Første & bedste", Connection = connection,
                        Plugins = new[]
                        {
                            new FensaRexSettingDatabasePlugin
                            {
                                ProgramCode = 65101,
                                Settings = new[]
                                {
                                    new FensaRexSettingDatabasePluginSetting { DataType = (byte)SettingsType.Cron, Data = "0 0/5 * * * ?" },
                                    new FensaRexSettingDatabasePluginSetting { DataType = (byte)SettingsType.StoredValues, Data = "<values a=\"1\"/>" }
                                }
                            }
                        }
                    }
                }
            };

            // Given a folder, SetServerSettings writes Consts.DatabasefileName inside it, which is
            // the file the next lines read.
            SettingsLoader.SetServerSettings(setting, folder);

            var file = Path.Combine(folder, Consts.DatabasefileName);
            // Checks the raw file, not just the round trip: setting data that is markup has to be
            // written as a CDATA section rather than as escaped text.
            Assert.Contains("<![CDATA[<values a=\"1\"/>]]>", File.ReadAllText(file));
            // From here every field is read back through GetServerSettings; text fields come back
            // as CData wrappers, hence the .Value calls.
            var loaded = SettingsLoader.GetServerSettings(folder);
            Assert.Equal("Password", loaded.Setting.LoginType.Value);
            // Decrypt must give back the original connection string, so the encrypted text has to
            // be stored and read without change.
            Assert.Equal("Data Source=db;Initial Catalog=Bririza", EncryptionSecurity.Decrypt(loaded.Setting.Database));
            Assert.Equal("1.2.0.0", loaded.Setting.Plugins.Single().Version.Value);
            var user = Assert.Single(loaded.Users);
            Assert.Equal("admin", user.Name.Value);
            Assert.Equal("a<&>b", EncryptionSecurity.Decrypt(user.Password));
            Assert.Equal(new[] { 65101 }, user.Plugins);
            Assert.Equal("Bririza", user.Databases.Single().Value);
            var database = Assert.Single(loaded.Databases);
            Assert.Equal("Første & bedste", database.UserFriendly.Value);
            var plugin = Assert.Single(database.Plugins);
            Assert.Equal(65101, plugin.ProgramCode);
            // The DataType bytes written from the two enum casts must come back unchanged and in
            // the same order, as nullable bytes.
            Assert.Equal(new byte?[] { 0, 4 }, plugin.Settings.Select(s => s.DataType));
            Assert.Equal(new[] { "0 0/5 * * * ?", "<values a=\"1\"/>" }, plugin.Settings.Select(s => s.Data.Value));

            // The same file is found when its path is given instead of its folder.
            Assert.Equal("admin", SettingsLoader.GetServerSettings(file).Users.Single().Name.Value);
        }

        [Fact]
        public void AMissingSettingsFileGivesAnEmptySetting()
        {
            // A folder with no settings file gives a FensaRexSetting whose three sections are
            // null, not an exception.
            var loaded = SettingsLoader.GetServerSettings(NewFolder());

            Assert.Null(loaded.Setting);
            Assert.Null(loaded.Users);
            Assert.Null(loaded.Databases);
        }

        [Fact]
        public void SettingsSavedToANewFilePathReadBack()
        {
            // The path names a file that does not exist yet, so SetServerSettings has to create it
            // at that path.
            var file = Path.Combine(NewFolder(), "Ny.xml");

            // Only LoginType is set and the other sections stay null, so this also covers saving a
            // setting with missing parts.
            SettingsLoader.SetServerSettings(new FensaRexSetting { Setting = new FensaRexSettingSetting { LoginType = "Password" } }, file);

            Assert.True(File.Exists(file));
            Assert.Equal("Password", SettingsLoader.GetServerSettings(file).Setting.LoginType.Value);
        }
    }

    public class IMelroRenEncryptionTests
    {
        [Fact]
        public void EncryptThenDecryptGivesTheInputBack()
        {
            // The input contains non-ASCII letters, so the round trip also covers the text
            // encoding used before encrypting.
            var encrypted = EncryptionSecurity.Encrypt("Server=db;Password=hemmelig æøå");

            Assert.DoesNotContain("hemmelig", encrypted);
            Assert.Equal("Server=db;Password=hemmelig æøå", EncryptionSecurity.Decrypt(encrypted));
        }

        [Fact]
        public void DecryptRefusesTextThatWasNotEncrypted()
        {
            // Text that Encrypt never produced must raise FormatException instead of returning
            // some other string.
            Assert.Throws<FormatException>(() => EncryptionSecurity.Decrypt("ikke krypteret"));
        }

        [Fact]
        public void UBDecryptTakesTheKeyBeforeTheIvAndReadsUtf16()
        {
            // Builds the expected cipher independently: PBKDF2 from the password and a fixed salt,
            // taking the first 32 bytes as the key and the next 16 as the IV. Reading them in the
            // other order would give different values, so UBDecrypt only passes if it uses this
            // order.
            var pdb = new Rfc2898DeriveBytes("secret", new byte[13]);
            var key = pdb.GetBytes(32);
            var iv = pdb.GetBytes(16);
            byte[] cipher;
            using (var alg = Rijndael.Create())
            using (var encryptor = alg.CreateEncryptor(key, iv))
            {
                // The plaintext is encoded as UTF-16 through Encoding.Unicode, so UBDecrypt has to
                // decode with the same encoding to get the string back.
                var plain = Encoding.Unicode.GetBytes("smtp-kode");
                cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }

            Assert.Equal("smtp-kode", EncryptionSecurity.UBDecrypt(Convert.ToBase64String(cipher), "secret"));
        }
    }

    public class IMelroRenPluginTests
    {
        [Fact]
        public void PluginContainerFromApiInfoCloneAndUpdateSettings()
        {
            var apiInfo = new ApiInfo { ControllerName = "Eksport", ProgramCode = 60150, ControllerVersion = "1.0.0.0", Description = "Eksporterer", DownloadLink = "plugins/eksport.zip" };
            apiInfo.SettingTypes.Add(SettingsType.Cron);
            apiInfo.SettingTypes.Add(SettingsType.StoredValues);

            // Active is set only on the original, so the clone assertions can show it is not
            // carried over.
            var container = new PluginContainer(apiInfo) { Active = true };

            Assert.Equal(PluginTypes.AutoPlugin, container.PluginType);
            Assert.Equal("Serverfunktion", container.PluginTypeString);
            Assert.True(container.HasSetup);
            // The container must list the registered setting types in registration order, each
            // starting with an empty value.
            Assert.Equal(new List<SettingsType> { SettingsType.Cron, SettingsType.StoredValues }, container.SettingTypes.Select(s => s.Key).ToList());
            Assert.All(container.SettingTypes, s => Assert.Equal("", s.Value));

            // Three stored settings: one matching a registered type, one whose type byte the
            // container was not built with, and one unknown byte; only the first may change the
            // container.
            container.UpdateSettings(new List<FensaRexSettingDatabasePluginSetting>
            {
                new FensaRexSettingDatabasePluginSetting { DataType = 0, Data = "0 0 12 * * ?" },
                new FensaRexSettingDatabasePluginSetting { DataType = 2, Data = @"c:\ikke\kendt" },
                new FensaRexSettingDatabasePluginSetting { DataType = 99, Data = "ukendt" }
            });

            // The unmatched entries must not add keys, and a registered type with no stored entry
            // keeps its empty value.
            Assert.Equal(2, container.SettingTypes.Count);
            Assert.Equal("0 0 12 * * ?", container.SettingTypes.Single(s => s.Key == SettingsType.Cron).Value);
            Assert.Equal("", container.SettingTypes.Single(s => s.Key == SettingsType.StoredValues).Value);

            // The clone must own its SettingTypes list: replacing its first element leaves the
            // original's first element unchanged, while type, caption and download link are
            // copied.
            var clone = container.Clone();
            clone.SettingTypes[0] = new KeyValuePair<SettingsType, string>(SettingsType.StoredValues, "ændret");

            Assert.False(clone.Active);
            Assert.Equal(PluginTypes.AutoPlugin, clone.PluginType);
            Assert.Equal("Eksport", clone.CaptionString);
            Assert.Equal("plugins/eksport.zip", clone.DownloadLink);
            Assert.Equal("", container.SettingTypes[0].Value);
        }

        /// <summary>
        /// Each row pairs a program code with the type it must map to; neighbouring codes such as
        /// 60099 and 60100 pin down where one range ends and the next begins, and codes outside the
        /// ranges give Ukendt.
        /// </summary>
        [Theory]
        [InlineData(60000, PluginTypes.Ukendt)]
        [InlineData(60099, PluginTypes.Ukendt)]
        [InlineData(60100, PluginTypes.UiPlugin)]
        [InlineData(60200, PluginTypes.CommonPlugin)]
        [InlineData(60300, PluginTypes.AutoPlugin)]
        [InlineData(60499, PluginTypes.AutoPlugin)]
        [InlineData(60599, PluginTypes.UiPlugin)]
        [InlineData(60600, PluginTypes.Ukendt)]
        [InlineData(65100, PluginTypes.AutoPlugin)]
        [InlineData(65198, PluginTypes.AutoPlugin)]
        [InlineData(65199, PluginTypes.Ukendt)]
        public void ProgramCodeToInterfaceAtItsRangeEdges(int programCode, PluginTypes expected)
        {
            Assert.Equal(expected, ProgramCodeToInterface.TranslateToType(programCode));
        }

        [Fact]
        public void ExportedTypesWorkerReadsThePluginAndSkipsOneThatThrows()
        {
            // Source compiled during the test: Eksport implements IFBaseTech, and Fejler derives
            // from it but throws in its constructor, so creating a Fejler always fails.
            const string plugin = @"
using System.Collections.Generic;
public class Eksport : IMelroRen.IFBaseTech
{
    public string CaptionString => ""Eksport"";
    public string VersionString => ""2.1.0.0"";
    public int ProgramCode => 65101;
    public int LicenseCode => 65101;
    public List<int> DependsOnProgramCode => new List<int>();
}
public class Fejler : Eksport
{
    public Fejler() { throw new System.InvalidOperationException(""fejl""); }
}";
            // Each run writes its assembly to a new temp file name, so runs do not overwrite each
            // other's output.
            var parameters = new CompilerParameters { OutputAssembly = Path.Combine(Path.GetTempPath(), "IMelroRenPlugin" + Guid.NewGuid().ToString("N") + ".dll") };
            // The plugin must reference the assembly that defines IFBaseTech, or the interface
            // would not resolve at compile time.
            parameters.ReferencedAssemblies.Add(typeof(IFBaseTech).Assembly.Location);
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, plugin);
            // On failure the compiler errors are joined into the assertion message.
            Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors.Cast<CompilerError>()));

            // GetExportedTypes loads the DLL by path; the expected values all come from Eksport,
            // so the throwing Fejler must neither stop the scan nor replace the result.
            var apiInfo = new ExportedTypesWorker().GetExportedTypes(parameters.OutputAssembly);

            Assert.Equal("Eksport", apiInfo.ControllerName);
            Assert.Equal(65101, apiInfo.ProgramCode);
            Assert.Equal("2.1.0.0", apiInfo.ControllerVersion);
        }
    }

    public class IMelroRenMailTests
    {
        [Fact]
        public void SendMailWithPassedSettingsDeliversToTheServer()
        {
            using (var server = new IMelroRenSmtpSink())
            {
                // To holds two addresses separated by a semicolon, which must become two RCPT
                // commands, and a Cc of a single space must not stop the send.
                var result = MailHandler.SendMail(null, new MailSettings
                {
                    Server = server.Host, Port = server.Port,
                    From = "service@fensarex.test", To = "a@fensarex.test;b@fensarex.test", Cc = " ",
                    Subject = "Kørsel afsluttet", Body = "Plugin 65101 er afsluttet"
                });

                Assert.Equal(InfoMessageType.Infomessage, result.InfoType);
                // The sink records one entry per DATA block together with the MAIL and RCPT lines
                // before it, so one send gives exactly one entry.
                var message = Assert.Single(server.Messages);
                Assert.Contains("MAIL FROM:<service@fensarex.test>", message);
                Assert.Contains("RCPT TO:<a@fensarex.test>", message);
                Assert.Contains("RCPT TO:<b@fensarex.test>", message);
                Assert.Contains("Plugin 65101 er afsluttet", message);
            }
        }

        [Fact]
        public void SendMailLogsInWithTheDecryptedPassword()
        {
            // With auth enabled the sink lists AUTH LOGIN and records the decoded user name and
            // password in the message.
            using (var server = new IMelroRenSmtpSink(auth: true))
            {
                // UserPassword is stored encrypted; the sink sees only what the client sends, so
                // finding the plain password proves SendMail decrypted it before logging in.
                var result = MailHandler.SendMail(null, new MailSettings
                {
                    Server = server.Host, Port = server.Port, UserLogin = true,
                    UserName = "smtpbruger", UserPassword = EncryptionSecurity.Encrypt("smtpkode"),
                    From = "service@fensarex.test", To = "a@fensarex.test", Subject = "x", Body = "x"
                });

                Assert.Equal(InfoMessageType.Infomessage, result.InfoType);
                Assert.Contains("AUTH smtpbruger smtpkode", Assert.Single(server.Messages));
            }
        }

        [Fact]
        public void SendMailReturnsAnErrorForABadAddress()
        {
            using (var server = new IMelroRenSmtpSink())
            {
                var result = MailHandler.SendMail(null, new MailSettings
                {
                    Server = server.Host, Port = server.Port,
                    From = "service@fensarex.test", To = "ikke en adresse", Subject = "x", Body = "x"
                });

                // An unparseable recipient gives an Error result with a message, and the empty
                // Messages shows that no DATA block was completed.
                Assert.Equal(InfoMessageType.Error, result.InfoType);
                Assert.False(string.IsNullOrEmpty(result.Message));
                Assert.Empty(server.Messages);
            }
        }

        [Fact]
        public void SendMailWithoutFromOrToReturnsAnError()
        {
            using (var server = new IMelroRenSmtpSink())
            {
                // A missing To and a missing From are tried separately against a live sink;
                // neither may get as far as DATA.
                var noTo = MailHandler.SendMail(null, new MailSettings { Server = server.Host, Port = server.Port, From = "service@fensarex.test", Subject = "x", Body = "x" });
                var noFrom = MailHandler.SendMail(null, new MailSettings { Server = server.Host, Port = server.Port, To = "a@fensarex.test", Subject = "x", Body = "x" });

                Assert.Equal(InfoMessageType.Error, noTo.InfoType);
                Assert.Equal(InfoMessageType.Error, noFrom.InfoType);
                Assert.Empty(server.Messages);
            }
        }
    }

    public class IMelroRenLicenceTests
    {
        [Fact]
        public void LicenseValidationIsRefusedByTheLicenceServerAndOnAMissingKey()
        {
            // The ServiceDetaljer and program code are the same in both calls; only the InitInfo
            // differs.
            var serviceDetaljer = new ServiceDetaljer { Debitor = "1000", ServiceNr = "7" };

            // Expects refusal both with all keys set and with ApiKey null; the test does not tell
            // the two reasons apart.
            Assert.False(LicenseValidation.IsLicenseValid(new InitInfo { ApiKey = "api", ClientKey = "client", ClientSecret = "secret" }, serviceDetaljer, 65101));
            Assert.False(LicenseValidation.IsLicenseValid(new InitInfo { ApiKey = null, ClientKey = "client", ClientSecret = "secret" }, serviceDetaljer, 65101));
        }
    }
}
