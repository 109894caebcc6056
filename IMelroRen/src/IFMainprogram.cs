using System.Collections.Generic;
using System.Drawing;

namespace IMelroRen
{
	/// <summary>
	/// Interface for information om hovedprogram (Plugin til System)
	/// </summary>
	public interface IFMainProgram : IFBaseTech
	{
		/// <summary>
		/// Parameters the main program was started with.
		/// </summary>
		List<string> StartupParams { get; }
		/// <summary>
		/// Main program icon.
		/// </summary>
		Image Icon { get; }
	}
}
