// Stands in for DevExpress.XtraTab: XtraTabControl and XtraTabPage on the Windows Forms tab
// control; SelectedPageChanged tells the previous and the new page.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _selectedPage;

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                if (TabPages.Contains(value)) SelectedTab = value;
                else _selectedPage = value;
            }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var previous = _selectedPage;
            _selectedPage = SelectedTabPage;
            if (previous != _selectedPage) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, _selectedPage));
        }

        public void BeginInit()
        {
        }

        /// <summary>A page chosen before the pages were added is selected now.</summary>
        public void EndInit()
        {
            if (_selectedPage != null && TabPages.Contains(_selectedPage) && SelectedTab != _selectedPage)
            {
                SelectedTab = _selectedPage;
            }
        }
    }

    public class XtraTabPage : TabPage
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }

        public XtraTabPage Page { get; }
    }
}
