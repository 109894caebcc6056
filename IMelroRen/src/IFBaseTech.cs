using System.Collections.Generic;

namespace IMelroRen
{
	/// <summary>
	/// Basisfacadeinterfacet
	/// </summary>
	public interface IFBaseTech
	{
		/// <summary>
		/// Hovedprogrammets titelbar
		/// </summary>
		string CaptionString { get; }

		/// <summary>
		/// Hovedprogrammets versionsnummer
		/// </summary>
		string VersionString { get; }

		/// <summary>
		/// Hovedprogrammets programkode
		/// </summary>
		int ProgramCode { get; }

		/// <summary>
		/// Hovedprogrammets licenskode
		/// </summary>
		int LicenseCode { get; }

		/// <summary>
		/// Program codes this program depends on.
		/// </summary>
		List<int> DependsOnProgramCode { get; }

	}
}
