using System.Collections.Generic;
using System.Drawing;

namespace IMelroRen
{
	/// <summary>
	/// Interface for underprogram med databasekobling (Plugin)
	/// </summary>
	public interface IFFensaRexPlugin : IFBaseTech
	{
		/// <summary>
		/// Icon shown by the host for this plug-in.
		/// </summary>
		Image Icon { get; }

		/// <summary>
		/// Called by the host before Execute.
		/// </summary>
		void Init(string name, IFInitInfo initInfo);

		void Execute();

		string DatabaseName { get; }

		/// <summary>
		/// Setting kinds the plug-in uses.
		/// </summary>
		List<SettingsType> SettingTypes { get; }
	}
}
