namespace IMelroRen
{
	/// <summary>
	/// Typer af plugins programmeringsmæssigt
	/// </summary>
	public enum PluginEnumType
	{
        /// <summary>
		/// Baggrundsjob
		/// </summary>
		ServerControl = 1,

		/// <summary>
		/// Database
		/// </summary>
		SqlCreater = 2
	}
}
