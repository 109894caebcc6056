// Stands in for DevExpress.XtraEditors.SimpleButton: a push button.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// The controller is only stored here, while DevExpress applies the controller's look to
        /// the button.
        /// </summary>
        public IStyleController StyleController { get; set; }
    }
}
