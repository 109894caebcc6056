// Stands in for DevExpress.XtraWaitForm.ProgressPanel: a panel showing a caption, a description
// and a running progress bar while work goes on.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraWaitForm
{
    /// <summary>
    /// A panel holding a bold caption label, a description label and a marquee progress bar whose
    /// height BarAnimationElementThickness sets.
    /// </summary>
    public class ProgressPanel : Panel
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold) };
        private readonly Label _description = new Label { Dock = DockStyle.Top };
        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee, Height = 6 };

        public ProgressPanel()
        {
            Controls.Add(_bar);
            Controls.Add(_description);
            Controls.Add(_caption);
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }

        public string Caption { get => _caption.Text; set => _caption.Text = value; }

        public string Description { get => _description.Text; set => _description.Text = value; }

        public int BarAnimationElementThickness { get => _bar.Height; set => _bar.Height = value; }
    }
}
