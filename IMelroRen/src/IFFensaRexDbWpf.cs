using System.Windows;

namespace IMelroRen
{
    /// <summary>
    /// Interface for hovedprogram med databasekobling (System)
    /// </summary>
    public interface IFFensaRexDbWpf : IFFensaRexDb, IFBaseTech
    {
        /// <summary>
        /// WPF counterpart to the Windows Forms Execute.
        /// </summary>
        Window ExecuteWpf();
    }
}
