// Stands in for the DevExpress.XtraWizard event arguments and handlers of the wizard's page events.
using System;

namespace DevExpress.XtraWizard
{
    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public delegate void WizardPageValidatingEventHandler(object sender, WizardPageValidatingEventArgs e);

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage page)
        {
            Page = page;
        }

        /// <summary>The page now shown.</summary>
        public BaseWizardPage Page { get; }
    }

    public class WizardPageChangingEventArgs : WizardPageChangedEventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage page) : base(page)
        {
        }

        /// <summary>True keeps the current page.</summary>
        public bool Cancel { get; set; }
    }

    public class WizardPageValidatingEventArgs : EventArgs
    {
        /// <summary>False keeps the page that is being left.</summary>
        public bool Valid { get; set; } = true;
    }
}
