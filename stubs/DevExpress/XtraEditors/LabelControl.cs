// Stands in for DevExpress.XtraEditors.LabelControl: a label that sizes itself to its text.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }

        public ImageAlignToText ImageAlignToText { get; set; }
    }
}
