using System.Windows.Forms;
using System.Drawing;

namespace IMelroRen
{
	/// <summary>
	/// Interface for hovedprogram med databasekobling (System)
	/// </summary>
	public interface IFFensaRexDb : IFBaseTech
	{
        /// <summary>
        /// Receives the name and initialisation data from the host before Execute.
        /// </summary>
        void Init(string name, IFInitInfo initInfo);
		/// <summary>
		/// Returns the main window form.
		/// </summary>
		Form Execute();
		Image Icon { get; }
	}
}
