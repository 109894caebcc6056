// Stands in for the DevExpress.XtraWizard pages (BaseWizardPage, WelcomeWizardPage, WizardPage,
// CompletionWizardPage): panels the WizardControl shows one at a time.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public class BaseWizardPage : Panel
    {
        private bool _allowNext = true;

        /// <summary>False disables the wizard's Next (or Finish) button while this page is shown.</summary>
        public bool AllowNext
        {
            get => _allowNext;
            set
            {
                _allowNext = value;
                (Parent as WizardControl)?.UpdatePageView();
            }
        }

        /// <summary>Raised when the page is about to be left by Back, Next or Finish.</summary>
        public event WizardPageValidatingEventHandler PageValidating;

        internal bool Validate()
        {
            var e = new WizardPageValidatingEventArgs();
            PageValidating?.Invoke(this, e);
            return e.Valid;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            (Parent as WizardControl)?.UpdatePageView();
        }
    }

    /// <summary>An interior page: the wizard shows its Text and DescriptionText in a header above it.</summary>
    public class WizardPage : BaseWizardPage
    {
        private string _descriptionText = string.Empty;

        public string DescriptionText
        {
            get => _descriptionText;
            set
            {
                _descriptionText = value ?? string.Empty;
                (Parent as WizardControl)?.UpdatePageView();
            }
        }
    }

    /// <summary>An exterior page (welcome or completion): its title, body text and proceed text
    /// beside the wizard's Image.</summary>
    public class BaseWelcomeWizardPage : BaseWizardPage
    {
        private readonly Label _title = new Label { Dock = DockStyle.Top, Height = 48, Font = new Font("Verdana", 12F, FontStyle.Bold) };
        protected readonly Label Body = new Label { Dock = DockStyle.Fill };
        private readonly Label _proceed = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public BaseWelcomeWizardPage()
        {
            BackColor = Color.White;
            Padding = new Padding(16);
            // Docking runs from the last added control, so the title and proceed text take their
            // rows before the body fills the rest.
            Controls.Add(Body);
            Controls.Add(_title);
            Controls.Add(_proceed);
        }

        public string ProceedText
        {
            get => _proceed.Text;
            set => _proceed.Text = value;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            _title.Text = Text;
            base.OnTextChanged(e);
        }
    }

    public class WelcomeWizardPage : BaseWelcomeWizardPage
    {
        public string IntroductionText
        {
            get => Body.Text;
            set => Body.Text = value;
        }
    }

    public class CompletionWizardPage : BaseWelcomeWizardPage
    {
        public string FinishText
        {
            get => Body.Text;
            set => Body.Text = value;
        }
    }
}
