// Stands in for DevExpress.XtraBars.BarItem: a toolbar or menu item; here a tool strip button.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarItem : ToolStripButton
    {
    }
}
