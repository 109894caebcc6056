// Stands in for DevExpress.XtraWizard.WizardControl: shows its Pages one at a time in their order
// with Back, Next/Finish and Cancel buttons, a header (title and description) above interior pages
// and the Image beside the welcome and completion pages.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public class WizardControl : Control, ISupportInitialize
    {
        private const int ButtonBarHeight = 46;
        private const int HeaderHeight = 62;
        private const int ImageWidth = 164;

        private readonly Panel _header = new Panel { BackColor = Color.White };
        private readonly Label _headerTitle = new Label { Location = new Point(20, 12), AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label _headerDescription = new Label { Location = new Point(40, 32), AutoSize = true };
        private readonly PictureBox _imageBox = new PictureBox { BackColor = Color.White, SizeMode = PictureBoxSizeMode.StretchImage };
        private readonly Label _line = new Label { BorderStyle = BorderStyle.Fixed3D, Height = 2 };
        private readonly Button _backButton = new Button();
        private readonly Button _nextButton = new Button();
        private readonly Button _cancelButton = new Button();
        private BaseWizardPage _selectedPage;
        private string _finishText = "&Finish";
        private string _nextText = "&Next >";

        public WizardControl()
        {
            Pages = new WizardPageCollection(this);
            _header.Controls.Add(_headerTitle);
            _header.Controls.Add(_headerDescription);
            _backButton.Click += (s, e) => Navigate(-1);
            _nextButton.Click += (s, e) => Navigate(1);
            _cancelButton.Click += (s, e) => CancelClick?.Invoke(this, new CancelEventArgs());
            Controls.AddRange(new Control[] { _header, _imageBox, _line, _backButton, _nextButton, _cancelButton });
            PreviousText = "< &Back";
            CancelText = "Cancel";
            UpdatePageView();
        }

        public WizardPageCollection Pages { get; }

        public string PreviousText { get => _backButton.Text; set => _backButton.Text = value; }

        public string CancelText { get => _cancelButton.Text; set => _cancelButton.Text = value; }

        public string NextText { get => _nextText; set { _nextText = value; UpdatePageView(); } }

        /// <summary>The Next button's text on the last page, where it raises FinishClick.</summary>
        public string FinishText { get => _finishText; set { _finishText = value; UpdatePageView(); } }

        /// <summary>Kept for the designer; this stand-in shows no Help button.</summary>
        public string HelpText { get; set; }

        /// <summary>Shown at the left of the welcome and completion pages.</summary>
        public Image Image { get => _imageBox.Image; set => _imageBox.Image = value; }

        /// <summary>The page shown. Setting it raises SelectedPageChanging (which may cancel) and
        /// SelectedPageChanged.</summary>
        [Browsable(false)]
        public BaseWizardPage SelectedPage
        {
            get => _selectedPage;
            set
            {
                if (value == _selectedPage || !Pages.Contains(value)) return;
                var changing = new WizardPageChangingEventArgs(value);
                SelectedPageChanging?.Invoke(this, changing);
                if (changing.Cancel) return;
                _selectedPage = value;
                UpdatePageView();
                SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(value));
            }
        }

        public event WizardPageChangingEventHandler SelectedPageChanging;

        public event WizardPageChangedEventHandler SelectedPageChanged;

        public event CancelEventHandler CancelClick;

        public event CancelEventHandler FinishClick;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            UpdatePageView();
        }

        /// <summary>Back (-1) or Next (+1): the page being left is validated first; Next on the last
        /// page is Finish.</summary>
        private void Navigate(int step)
        {
            var index = Pages.IndexOf(_selectedPage);
            if (index < 0 || !_selectedPage.Validate()) return;
            if (step > 0 && index == Pages.Count - 1)
                FinishClick?.Invoke(this, new CancelEventArgs());
            else if (index + step >= 0)
                SelectedPage = Pages[index + step];
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is BaseWizardPage) UpdatePageView();
        }

        // Laid out here rather than on resize, so the form's font scaling of the children comes first.
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            UpdatePageView();
        }

        /// <summary>Shows the selected page (the first one until another is chosen), lays out the
        /// header or image beside it and sets the buttons for its place in the order.</summary>
        internal void UpdatePageView()
        {
            if (_selectedPage == null && Pages.Count > 0) _selectedPage = Pages[0];
            var exterior = _selectedPage is BaseWelcomeWizardPage;
            var width = ClientSize.Width;
            var bar = ClientSize.Height - ButtonBarHeight;

            _header.Visible = !exterior;
            _header.SetBounds(0, 0, width, HeaderHeight);
            _headerTitle.Text = _selectedPage?.Text;
            _headerDescription.Text = (_selectedPage as WizardPage)?.DescriptionText;
            _imageBox.Visible = exterior;
            _imageBox.SetBounds(0, 0, ImageWidth, bar);
            _line.SetBounds(0, bar, width, 2);
            _cancelButton.SetBounds(width - 85, bar + 12, 75, 23);
            _nextButton.SetBounds(width - 170, bar + 12, 75, 23);
            _backButton.SetBounds(width - 245, bar + 12, 75, 23);

            foreach (Control control in Controls)
            {
                if (!(control is BaseWizardPage page)) continue;
                page.Visible = page == _selectedPage;
                if (page != _selectedPage) continue;
                if (exterior)
                    page.SetBounds(ImageWidth, 0, width - ImageWidth, bar);
                else
                    page.SetBounds(16, HeaderHeight + 12, width - 32, bar - HeaderHeight - 24);
            }

            var index = Pages.IndexOf(_selectedPage);
            _backButton.Enabled = index > 0;
            _nextButton.Enabled = index >= 0 && _selectedPage.AllowNext;
            _nextButton.Text = index >= 0 && index == Pages.Count - 1 ? FinishText : NextText;
        }
    }

    public class WizardPageCollection : Collection<BaseWizardPage>
    {
        private readonly WizardControl _owner;

        internal WizardPageCollection(WizardControl owner)
        {
            _owner = owner;
        }

        public void AddRange(BaseWizardPage[] pages)
        {
            foreach (var page in pages) Add(page);
        }

        /// <summary>A page in the order is also a child of the wizard.</summary>
        protected override void InsertItem(int index, BaseWizardPage item)
        {
            base.InsertItem(index, item);
            if (item.Parent != _owner) _owner.Controls.Add(item);
            _owner.UpdatePageView();
        }
    }
}
