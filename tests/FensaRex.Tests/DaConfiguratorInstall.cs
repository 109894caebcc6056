using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraWizard;
using IMelroRen;
using PritaRen;

namespace FensaRex.Tests
{
    /// <summary>
    /// Test helper: DaConfigurator installed in a folder of its own beside the service's files, with
    /// its own Mono registry (MONO_REGISTRY_PATH) where the service's ImagePath points at that folder,
    /// and its own application data folder (the settings backups).
    /// </summary>
    internal sealed class DaConfiguratorInstall : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "DaConfigurator" + Guid.NewGuid().ToString("N"));

        public DaConfiguratorInstall()
        {
            Directory.CreateDirectory(Folder);
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            // The service exe marks the install folder (the settings file is kept beside it); the
            // configurator runs it only to install, which needs the service control Mono lacks.
            if (!File.Exists(ServiceExe)) File.WriteAllText(ServiceExe, string.Empty);
            SetRegistry(@"SYSTEM\CurrentControlSet\services\FensaRexServer", ("ImagePath", "\"" + ServiceExe + "\""));
        }

        public string Folder => Path.Combine(_root, "install");
        public string Registry => Path.Combine(_root, "registry");
        public string AppData => Path.Combine(_root, "appdata");
        public string ServiceExe => Path.Combine(Folder, "FensaRex.WindowsService.exe");
        public string SettingsFile => Path.Combine(Folder, "FensaRexSettings.xml");

        /// <summary>Writes a HKEY_LOCAL_MACHINE key the way Mono keeps it: a lower-case folder per
        /// key holding values.xml.</summary>
        public void SetRegistry(string key, params (string Name, string Value)[] values)
        {
            var folder = Path.Combine(new[] { Registry, "LocalMachine" }.Concat(key.ToLowerInvariant().Split('\\')).ToArray());
            Directory.CreateDirectory(folder);
            new XElement("values", values.Select(v => new XElement("value", new XAttribute("name", v.Name), new XAttribute("type", "string"), v.Value)))
                .Save(Path.Combine(folder, "values.xml"));
        }

        /// <summary>The Drift database profile the other Valdafen programs keep; the password is
        /// Base64 without its padding.</summary>
        public void SetDriftProfile() =>
            SetRegistry(@"SOFTWARE\WOW6432Node\Valdafen System Design\Drift", ("DBSERVER", "sqlhost"), ("DBNAME", "Ejendom"),
                ("DBUSERID", "sa"), ("DBPASSWORD", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("S3cret!x")).TrimEnd('=')));

        public void WriteConfig(params (string Key, string Value)[] appSettings) =>
            new XElement("configuration", new XElement("appSettings", appSettings.Select(s => new XElement("add", new XAttribute("key", s.Key), new XAttribute("value", s.Value)))))
                .Save(ServiceExe + ".config");

        public string AppSetting(string key) =>
            XDocument.Load(ServiceExe + ".config").Descendants("add").SingleOrDefault(a => (string)a.Attribute("key") == key)?.Attribute("value")?.Value;

        public void WriteSettings(FensaRexSetting settings) => SerializerHelper.SaveXml(settings, SettingsFile);

        public FensaRexSetting ReadSettings() => SerializerHelper.LoadXml<FensaRexSetting>(SettingsFile);

        /// <summary>Runs `mono DaConfigurator.exe args` from the folder, as a user starts it; throws
        /// with its output unless it exits with 0.</summary>
        public void Start(params string[] args)
        {
            var start = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(Folder, "DaConfigurator.exe") }.Concat(args).Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = AppData;
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(60000)) process.Kill();
                if (process.ExitCode != 0) throw new Exception($"DaConfigurator exited with {process.ExitCode}: {output}{error.Result}");
            }
        }

        /// <summary>
        /// Calls DaConfigurator's Main with args in an application domain based in the folder (so
        /// its registry and files are this install's), on an STA thread. Once the wizard is open,
        /// drive (a lambda that captures nothing, as it crosses into that domain) works it and may
        /// note values; then the named controls' texts, check states and the wizard's page are noted,
        /// and the window is closed if drive left it open.
        /// </summary>
        public Dictionary<string, string> Window(string[] args, Action<Form, Dictionary<string, string>> drive)
        {
            var saved = new[] { "MONO_REGISTRY_PATH", "XDG_CONFIG_HOME" }.ToDictionary(n => n, Environment.GetEnvironmentVariable);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Registry);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            try
            {
                var domain = AppDomain.CreateDomain("DaConfigurator", null, new AppDomainSetup { ApplicationBase = Folder, ConfigurationFile = Path.Combine(Folder, "DaConfigurator.exe.config") });
                var runner = (WindowRunner)domain.CreateInstanceAndUnwrap(typeof(WindowRunner).Assembly.FullName, typeof(WindowRunner).FullName);
                return runner.Run(args, drive);
            }
            finally
            {
                foreach (var variable in saved) Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }
        }

        public static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Clicks the button showing text, as a user would (a disabled button does nothing).</summary>
        public static void Click(Control parent, string text)
        {
            var button = All(parent).OfType<Button>().Single(b => b.Text == text);
            button.PerformClick();
        }

        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public void Dispose()
        {
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        internal sealed class WindowRunner : MarshalByRefObject
        {
            public Dictionary<string, string> Run(string[] args, Action<Form, Dictionary<string, string>> drive)
            {
                var values = new Dictionary<string, string>();
                Exception error = null;
                var thread = new Thread(() =>
                {
                    EventHandler idle = null;
                    idle = (s, e) =>
                    {
                        if (Application.OpenForms.Count == 0) return;
                        Application.Idle -= idle;
                        var form = Application.OpenForms[0];
                        try
                        {
                            drive(form, values);
                            if (form.IsDisposed) return;
                            foreach (var control in All(form).Where(c => c.Name != string.Empty))
                            {
                                values[control.Name] = control.Text;
                                if (control is CheckBox check) values[control.Name + ".Checked"] = check.Checked.ToString();
                                if (control is RadioButton radio) values[control.Name + ".Checked"] = radio.Checked.ToString();
                                if (control is WizardControl wizard) values[control.Name + ".SelectedPage"] = wizard.SelectedPage.Name;
                            }
                            form.Close();
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                            form.Close();
                        }
                    };
                    Application.Idle += idle;
                    try
                    {
                        typeof(DaConfigurator.SetupWizard).Assembly.EntryPoint.Invoke(null, new object[] { args });
                    }
                    catch (Exception ex)
                    {
                        error = error ?? ex;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                if (!thread.Join(TimeSpan.FromMinutes(2))) throw new TimeoutException("DaConfigurator's window did not close");
                if (error != null) throw new Exception(error.ToString());
                return values;
            }
        }
    }
}
