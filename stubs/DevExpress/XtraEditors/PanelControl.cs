// Stands in for DevExpress.XtraEditors.PanelControl: a bordered panel.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            // The border here is a plain Windows single line, while DevExpress paints a skinned
            // one.
            BorderStyle = BorderStyle.FixedSingle;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
