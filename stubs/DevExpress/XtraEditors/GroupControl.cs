// Stands in for DevExpress.XtraEditors.GroupControl: a captioned group box.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public GroupControl()
        {
            AppearanceCaption = new AppearanceObject(this);
        }

        public AppearanceObject AppearanceCaption { get; }

        // Layout is already held by SuspendLayout; nothing else waits for the end of init.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
