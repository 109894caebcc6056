/*
 * Contracts for plugin setup screens: each is initialized from a PluginSetupDisplay, reports its
 * program code, and exposes either a Windows Forms or a WPF user control.
 */
using System.Windows.Forms;

namespace IMelroRen
{
	/// <summary>
	/// Interface for opsætningsformular
	/// </summary>
	public interface IFFensaRexSetup
	{
		void Init(PluginSetupDisplay initInfo);
		int ProgramCode { get; }
	}

	public interface IFFensaRexSetupUserControl:IFFensaRexSetup
	{
		UserControl UserControlSetup { get; }
	}

	public interface IFFensaRexSetupWpfUserControl : IFFensaRexSetup
	{
		System.Windows.Controls.UserControl UserControlSetup { get; }
	}
}
