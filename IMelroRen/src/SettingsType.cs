using PritaRen;

namespace IMelroRen
{
	/// <summary>
	/// Typer af plugin-indstillinger
	/// </summary>
	public enum SettingsType
	{
		/// <summary>
		/// Tidsinterval
		/// </summary>
		[StringValue("Tidsinterval")]
		Cron = 0,

		/// <summary>
		/// Mailserver
		/// </summary>
		[StringValue("Mailserver")]
		Smtp = 1,

		/// <summary>
		/// Filserver/placering
		/// </summary>
		[StringValue("Filplacering")]
		FileLocation = 2,
        
        /// <summary>
		/// CustomPlugin
		/// </summary>
		[StringValue("Plugin")]
		Plugin = 3,

		/// <summary>
		/// StoredValues
		/// </summary>
		[StringValue("StoredValues")]
		StoredValues = 4
		
	}
}
