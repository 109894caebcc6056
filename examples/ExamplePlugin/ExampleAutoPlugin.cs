/*
 * Init must run before the other calls. It stores the name and the IFInitInfo that DatabaseName,
 * Execute and ExecuteFromClient read, so before Init DatabaseName gives null and ExecuteFromClient
 * has no info to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IMelroRen;

namespace ExamplePlugin
{
    /// <summary>
    /// An auto plug-in the service loads from its folder. ExecuteFromClient answers from the Init data
    /// and the caller's data; Execute (the Cron run) records each run in ExamplePlugin.runs.txt beside it.
    /// </summary>
    public class ExampleAutoPlugin : IFFensaRexAutoPlugin
    {
        private string _name;
        private IFInitInfo _initInfo;

        public string CaptionString => "Example plug-in";
        /// <summary>
        /// The version text comes from the plug-in assembly's own version number.
        /// </summary>
        public string VersionString => GetType().Assembly.GetName().Version.ToString();
        public int ProgramCode => 61000;
        public int LicenseCode => 61000;
        public List<int> DependsOnProgramCode => new List<int>();
        public string DatabaseName => _initInfo?.PluginTargetDatabase;
        public List<SettingsType> SettingTypes => new List<SettingsType> { SettingsType.Cron, SettingsType.StoredValues };

        public void Init(string name, IFInitInfo initInfo)
        {
            _name = name;
            _initInfo = initInfo;
        }

        public void Execute()
        {
            var file = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "ExamplePlugin.runs.txt");
            // Each run appends one line holding the local time in round-trip (O) format and the
            // plug-in name. The file is created on the first run.
            File.AppendAllText(file, $"{DateTime.Now:O} {_name}{Environment.NewLine}");
        }

        public IFAutoPluginResponse ExecuteFromClient()
        {
            // Takes the first StoredValues entry, or null when there is none. For example, name
            // "A", no stored value and caller data "x" give "A:  x", because Trim removes spaces
            // only at the ends.
            var stored = _initInfo.Data.FirstOrDefault(d => d.Item1 == SettingsType.StoredValues)?.Item2;
            return new ExampleResponse { PluginResponse = $"{_name}: {stored} {_initInfo.CallerData}".Trim() };
        }
    }

    public class ExampleResponse : IFAutoPluginResponse
    {
        public object PluginResponse { get; set; }
    }
}
