// Stands in for DevExpress.XtraEditors.GroupControl: a captioned group box.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class GroupControl : GroupBox, ISupportInitialize
    {
        // Layout is already held by SuspendLayout; nothing else waits for the end of init.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
