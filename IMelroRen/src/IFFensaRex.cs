using System.Windows.Forms;
using System.Drawing;

namespace IMelroRen
{
	/// <summary>
	/// Interface for hovedprogram (System)
	/// </summary>
	public interface IFFensaRex : IFBaseTech
	{
		/// <summary>
		/// Called before Execute.
		/// </summary>
		void Init();
		/// <summary>
		/// Returns the main window form.
		/// </summary>
		Form Execute();
		Image Icon { get; }
	}
}
