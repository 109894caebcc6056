namespace IMelroRen
{
	/// <summary>
	/// Brugertype (rettighed)
	/// </summary>
	public enum UserType
	{
		/// <summary>
		/// Ugyldig brugertype
		/// </summary>
		Invalid = 0,
		
		/// <summary>
		/// Administratorbruger genkendt på global konfigfil
		/// </summary>
		Admin = 1,
		
		/// <summary>
		/// Almindelig bruger
		/// </summary>
		User = 2,
	}
}
