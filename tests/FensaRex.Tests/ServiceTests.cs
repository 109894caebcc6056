/*
 * Runs the built service as a separate mono process and drives it over HTTP. The fixture copies
 * bin into a fresh temporary folder and picks a free loopback port for the config. It writes
 * settings with two databases using the example plug-in, then waits for Ping before tests run.
 * Both test classes call through the fixture's Get and Post, which assert success and append the
 * captured service output on failure. State posted by one test persists in that process for later
 * tests of the same class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using IMelroRen;
using Newtonsoft.Json.Linq;
using PritaRen;
using Xunit;

namespace FensaRex.Tests
{
    /// <summary>
    /// Starts the built service (mono FensaRex.WindowsService.exe) from a copy of bin/, its .config pointing
    /// at 127.0.0.1 and a free port, with settings holding one database that has the example plug-in.
    /// </summary>
    public sealed class ServiceHostFixture : IDisposable
    {
        /// <summary>
        /// This is the program code the example plug-in answers to, in both the settings and the
        /// API calls.
        /// </summary>
        public const int ExampleCode = 61000;
        public string Folder { get; }
        public HttpClient Client { get; }
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public ServiceHostFixture()
        {
            // This climbs from the test output directory to the folder holding FensaRex.sln, so
            // tests must run beneath that folder.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "FensaRex.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // Each fixture gets its own GUID-named folder, so two fixtures never share files or
            // settings.
            Folder = Path.Combine(Path.GetTempPath(), "ServiceTests" + Guid.NewGuid().ToString("N"));
            var bin = Path.Combine(root, "bin");
            foreach (var file in Directory.GetFiles(bin, "*", SearchOption.AllDirectories))
            {
                // The path stays relative to bin so that subfolders are recreated in the copy.
                var target = Path.Combine(Folder, file.Substring(bin.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The copied runs file is removed so the cron test sees only this instance's runs;
            // File.Delete does nothing when the file is absent.
            File.Delete(Path.Combine(Folder, "ExamplePlugin.runs.txt"));

            // Binding port 0 lets the OS choose a free port. The listener is then stopped so the
            // service can bind that number, which is written into its config.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(Path.Combine(Folder, "FensaRex.WindowsService.exe.config"),
                $"<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings><add key=\"ServerAdress\" value=\"http://127.0.0.1\" /><add key=\"ServerPort\" value=\"{port}\" /></appSettings></configuration>");

            // Settings are written before the service starts: password login with license database
            // LicDb, TestDb with a cron schedule and stored value "seed", and StoreDb with
            // neither.
            SettingsLoader.SetServerSettings(new FensaRexSetting
            {
                Setting = new FensaRexSettingSetting { LoginType = "Password", Database = "LicDb" },
                Databases = new[] { Database("TestDb", "0/1 * * * * ?", "seed"), Database("StoreDb", null, null) }
            }, Folder);

            _process = new Process
            {
                StartInfo = new ProcessStartInfo("mono", "FensaRex.WindowsService.exe")
                {
                    WorkingDirectory = Folder,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                }
            };
            // These events arrive on other threads, so the buffer is locked here and in Output.
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(60) };
            // Ping is polled up to 120 times with 500 ms pauses, about a minute plus request time.
            // Refused connections surface as AggregateException from Result and are retried, and
            // an exited process ends the wait early.
            for (var i = 0; i < 120; i++)
            {
                try
                {
                    if (Client.GetAsync("Ping").Result.IsSuccessStatusCode)
                        return;
                }
                catch (AggregateException)
                {
                }
                if (_process.HasExited)
                    break;
                Thread.Sleep(500);
            }
            throw new InvalidOperationException("The service did not answer Ping:\n" + Output);
        }

        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        public static FensaRexSettingDatabase Database(string name, string cron, string stored)
        {
            // Null entries for an omitted cron or stored value are filtered out below, so a
            // database gets zero, one or two plug-in settings.
            var settings = new[]
            {
                cron == null ? null : new FensaRexSettingDatabasePluginSetting { DataType = (byte)SettingsType.Cron, Data = cron },
                stored == null ? null : new FensaRexSettingDatabasePluginSetting { DataType = (byte)SettingsType.StoredValues, Data = stored }
            };
            return new FensaRexSettingDatabase
            {
                Name = name,
                Connection = EncryptionSecurity.Encrypt($"Server=127.0.0.1;Database={name};Integrated Security=true"),
                Plugins = new[] { new FensaRexSettingDatabasePlugin { ProgramCode = ExampleCode, Settings = settings.Where(s => s != null).ToArray() } }
            };
        }

        public HttpResponseMessage Get(string url) => Client.GetAsync(url).Result;

        public T Get<T>(string url)
        {
            var response = Get(url);
            // The body is read as text first so a failed assertion can show it. HttpClient buffers
            // the content by default, so ReadAsAsync can read it again.
            var body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, $"{url}: {response.StatusCode} {body}\n{Output}");
            return response.Content.ReadAsAsync<T>().Result;
        }

        public void Post(string url, object value)
        {
            var response = Client.PostAsJsonAsync(url, value).Result;
            Assert.True(response.IsSuccessStatusCode, $"{url}: {response.StatusCode} {response.Content.ReadAsStringAsync().Result}");
        }

        public void Dispose()
        {
            // The wait is bounded at 10 s so Dispose cannot hang, and an IOException while
            // deleting leaves the folder in place instead of failing the run.
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit(10000);
            Client.Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// The class fixture gives every test here one shared service, so settings changed by one test
    /// are seen by the tests after it; each test sets what it checks.
    /// </summary>
    public class ServiceApiTests : IClassFixture<ServiceHostFixture>
    {
        private readonly ServiceHostFixture _host;

        public ServiceApiTests(ServiceHostFixture host)
        {
            _host = host;
        }

        private HttpResponseMessage Get(string url) => _host.Get(url);

        private T Get<T>(string url) => _host.Get<T>(url);

        private void Post(string url, object value) => _host.Post(url, value);

        /// <summary>
        /// This is a read-modify-write of the whole settings object, because the post replaces
        /// every setting, not just the changed one.
        /// </summary>
        private void ChangeSettings(Action<FensaRexSetting> change)
        {
            var settings = Get<FensaRexSetting>("Settings/Settings");
            change(settings);
            Post("Settings/Settings", settings);
        }

        [Fact]
        public void PingAndVersion()
        {
            Assert.Equal("Pong", Get<string>("Ping"));
            // The expected version is read from the copied executable, so the check follows
            // whatever build was copied.
            var version = AssemblyNameVersion();
            Assert.Equal("Ver." + version, Get<string>("Version"));
            Assert.Equal(version, Get<string>("Server/ServerVersion"));
        }

        private string AssemblyNameVersion() =>
            System.Reflection.AssemblyName.GetAssemblyName(Path.Combine(_host.Folder, "FensaRex.WindowsService.exe")).Version.ToString();

        [Fact]
        public void SettingsPostIsReadBack()
        {
            ChangeSettings(s => s.Setting.Database = "OtherLicDb");

            Assert.Equal("OtherLicDb", Get<string>("Settings/LicenseDatabase"));
            // The posted value also ends up in FensaRexSettings.xml, inside a CDATA section.
            Assert.Contains("<![CDATA[OtherLicDb]]>", File.ReadAllText(Path.Combine(_host.Folder, "FensaRexSettings.xml")));
        }

        [Fact]
        public void UsersLogInByPasswordOrByAd()
        {
            // The password is sent already encrypted with EncryptionSecurity.
            Post("Settings/UserList", new[]
            {
                new FensaRexSettingUser { Name = "anna", Password = EncryptionSecurity.Encrypt("secret"), UserType = UserType.Admin.ToString() }
            });
            Assert.Equal("anna", Get<FensaRexSettingUser[]>("Settings/UserList").Single().Name.Value);
            // The encrypted password is escaped because it travels in the query string; the user
            // type answer is "Invalid" when login fails.
            string Validate(string name, string password) =>
                Get<FensaRexSettingUser>($"Settings/ValidateUser?username={name}&password={Uri.EscapeDataString(EncryptionSecurity.Encrypt(password))}").UserType.Value;

            ChangeSettings(s => s.Setting.LoginType = UserLoginType.Password.ToString());
            Assert.Equal(UserLoginType.Password, Get<UserLoginType>("Settings/LoginType"));
            Assert.Equal("Admin", Validate("anna", "secret"));
            // Under password login, both a wrong password and an unknown user give "Invalid".
            Assert.Equal("Invalid", Validate("anna", "wrong"));
            Assert.Equal("Invalid", Validate("bob", "secret"));

            ChangeSettings(s => s.Setting.LoginType = UserLoginType.Ad.ToString());
            Assert.Equal(UserLoginType.Ad, Get<UserLoginType>("Settings/LoginType"));
            // Under AD login the stored password is not compared, so a wrong one still yields
            // Admin, and the capitalised name on UserInfo shows that lookup ignores case.
            Assert.Equal("Admin", Validate("anna", "wrong"));
            Assert.Equal("Admin", Get<FensaRexSettingUser>("Settings/UserInfo?username=ANNA").UserType.Value);
        }

        [Fact]
        public void DatabaseListPostIsReadBack()
        {
            var databases = Get<FensaRexSettingDatabase[]>("Settings/DatabaseList").ToList();
            // Dropping any earlier AddedDb keeps the posted list free of duplicates, whatever ran
            // before on this host.
            databases.RemoveAll(d => d.Name.Value == "AddedDb");
            databases.Add(ServiceHostFixture.Database("AddedDb", null, "added"));
            Post("Settings/DatabaseList", databases);

            var names = Get<FensaRexSettingDatabase[]>("Settings/DatabaseList").Select(d => d.Name.Value).ToList();
            Assert.Contains("TestDb", names);
            Assert.Contains("AddedDb", names);
            // The restart loaded the new database's plug-in: it answers there.
            Assert.Equal("AddedDb: added", Get<string>($"Invoke/StartPluginFromProgramCodeOnDatabase?programCode={ServiceHostFixture.ExampleCode}&databaseName=AddedDb"));
        }

        [Fact]
        public void PluginSettingsPostIsStoredAndReadBack()
        {
            // The JSON string body names the database and the data goes in the query. The second
            // post for the same database replaces the first, as both the stored value and the
            // plug-in's answer show.
            var content = new StringContent("\"StoreDb\"", Encoding.UTF8, "application/json");
            var url = $"Settings/PluginSettings?programCode={ServiceHostFixture.ExampleCode}";
            Assert.True(_host.Client.PostAsync(url + "&data=first", content).Result.IsSuccessStatusCode);
            Assert.True(_host.Client.PostAsync(url + "&data=second", new StringContent("\"StoreDb\"", Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);

            Assert.Equal("second", Get<string>(url + "&databaseName=StoreDb"));
            Assert.Equal("StoreDb: second", Get<string>($"Invoke/StartPluginFromProgramCodeOnDatabase?programCode={ServiceHostFixture.ExampleCode}&databaseName=StoreDb"));
        }

        [Fact]
        public void PluginListShowsTheExamplePlugin()
        {
            // Single also asserts that exactly one listed plug-in has the example code.
            var plugin = Get<ApiInfo[]>("Settings/PluginList").Single(p => p.ProgramCode == ServiceHostFixture.ExampleCode);
            Assert.Equal("Example plug-in", plugin.ControllerName);
            Assert.Equal("ExamplePlugin.dll", plugin.ControllerFile);
        }

        [Fact]
        public void RegisterPluginAddsThenRemoves()
        {
            // install=true adds a plug-in entry with the given version to Setting.Plugins and
            // install=false removes it; both calls answer true.
            Assert.True(Get<bool>("Server/RegisterPlugin?programCode=4711&version=2.1&install=true"));
            Assert.Equal("2.1", Get<FensaRexSetting>("Settings/Settings").Setting.Plugins.Single(p => p.ProgramCode == 4711).Version.Value);

            Assert.True(Get<bool>("Server/RegisterPlugin?programCode=4711&version=2.1&install=false"));
            Assert.DoesNotContain(Get<FensaRexSetting>("Settings/Settings").Setting.Plugins, p => p.ProgramCode == 4711);
        }

        [Fact]
        public void InvokeRunsTheExamplePlugin()
        {
            var code = ServiceHostFixture.ExampleCode;
            // Without a database name the plug-in runs on every configured database, returning one
            // object per database with a PluginResponse. The example plug-in answers "<database>:
            // <stored value>", with any parameter appended after a space.
            var all = Get<JArray>($"Invoke/StartPluginFromProgramCode?programCode={code}");
            Assert.Contains(all, r => (string)r["PluginResponse"] == "TestDb: seed");
            Assert.Equal("TestDb: seed", Get<string>($"Invoke/StartPluginFromProgramCodeOnDatabase?programCode={code}&databaseName=TestDb"));
            Assert.Equal("TestDb: seed hello", Get<string>($"Invoke/StartPluginFromProgramCodeOnDatabaseWithParameter?programCode={code}&databaseName=TestDb&parameter=hello"));
        }

        [Fact]
        public void InvokeOfUnknownPluginOrDatabaseFails()
        {
            var code = ServiceHostFixture.ExampleCode;
            // An unknown code on the all-databases call gives BadRequest. An unknown database with
            // a known code gives NotFound, and so does the parameter call with an unknown code on
            // an existing database.
            Assert.Equal(HttpStatusCode.BadRequest, Get("Invoke/StartPluginFromProgramCode?programCode=1").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get($"Invoke/StartPluginFromProgramCodeOnDatabase?programCode={code}&databaseName=NoDb").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Get("Invoke/StartPluginFromProgramCodeOnDatabaseWithParameter?programCode=1&databaseName=TestDb&parameter=x").StatusCode);
        }

        [Fact]
        public void CronSettingRunsExecute()
        {
            // The wait lasts up to 40 × 500 ms, about 20 s, for the file written when the schedule
            // fires. Only TestDb has a cron setting, so StoreDb must not appear in it.
            var runs = Path.Combine(_host.Folder, "ExamplePlugin.runs.txt");
            for (var i = 0; i < 40 && !File.Exists(runs); i++)
                Thread.Sleep(500);
            Assert.True(File.Exists(runs), _host.Output);
            Assert.Contains("TestDb", File.ReadAllText(runs));
            Assert.DoesNotContain("StoreDb", File.ReadAllText(runs));
        }
    }

    /// <summary>
    /// A separate class gets its own fixture and folder, so deleting the plug-in here leaves the
    /// one used by ServiceApiTests in place.
    /// </summary>
    public class ServicePluginRemovalTests : IClassFixture<ServiceHostFixture>
    {
        private readonly ServiceHostFixture _host;

        public ServicePluginRemovalTests(ServiceHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void InstallPluginRemovesThePluginFile()
        {
            var code = ServiceHostFixture.ExampleCode;
            // Removal deletes the plug-in file and drops it from the list, so invoking it gives
            // BadRequest like an unknown code. A second removal answers false because nothing is
            // left to remove.
            Assert.True(_host.Get<bool>($"Server/InstallPlugin?programCode={code}&install=false"));

            Assert.False(File.Exists(Path.Combine(_host.Folder, "ExamplePlugin.dll")));
            Assert.DoesNotContain(_host.Get<ApiInfo[]>("Settings/PluginList"), p => p.ProgramCode == code);
            Assert.Equal(HttpStatusCode.BadRequest, _host.Get($"Invoke/StartPluginFromProgramCodeOnDatabase?programCode={code}&databaseName=TestDb").StatusCode);
            Assert.False(_host.Get<bool>($"Server/InstallPlugin?programCode={code}&install=false"));
        }
    }
}
