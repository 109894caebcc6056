/*
 * Background plugin contract: it is initialized with a name and IFInitInfo, then run by Execute,
 * or by ExecuteFromClient, which returns an IFAutoPluginResponse.
 */
using System.Collections.Generic;

namespace IMelroRen
{
	/// <summary>
	/// Interface for baggrundsplugin (modul)
	/// </summary>
	public interface IFFensaRexAutoPlugin : IFBaseTech
	{
		void Init(string name, IFInitInfo initInfo);
		void Execute();
		IFAutoPluginResponse ExecuteFromClient();
		string DatabaseName { get; }
		List<SettingsType> SettingTypes { get; }
	}
}
