using PritaRen;

namespace IMelroRen
{
	/// <summary>
	/// Typer af plugins
	/// </summary>
	public enum PluginTypes
	{
        /// <summary>
		/// Ukendt type
		/// </summary>
		[StringValue("Ukendt")]
		Ukendt = 0,

		/// <summary>
		/// Klientprogram med formular til indtastning etc.
		/// </summary>
		[StringValue("Klientprogram")]
		UiPlugin = 1,

		/// <summary>
		/// Klientrutine kaldt fra klientprogram
		/// </summary>
		[StringValue("Klientfunktion")]
		CommonPlugin = 2,

		/// <summary>
		/// Funktion som afvikles innendørs
		/// </summary>
		[StringValue("Serverfunktion")]
		AutoPlugin = 3,
    }
}
