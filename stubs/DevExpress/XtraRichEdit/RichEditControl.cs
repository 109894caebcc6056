// Stands in for DevExpress.XtraRichEdit.RichEditControl (and DevExpress.Office.DocumentUnit): a
// rich text box with the text appearance, read-only flag and scroll bar options the product sets.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Office
{
    /// <summary>
    /// A RichTextBox whose Appearance and Options wrap the same control; ActiveViewType, LayoutUnit
    /// and Unit only store their values, while each ScrollbarOptions edits one flag of the owner's
    /// ScrollBars.
    /// </summary>
    public enum DocumentUnit
    {
        Document,
        Millimeter
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType
    {
        Simple
    }

    public enum DocumentLayoutUnit
    {
        Document,
        Pixel
    }

    public enum RichEditScrollbarVisibility
    {
        Auto,
        Hidden
    }

    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            Appearance = new RichEditAppearance(this);
            Options = new RichEditControlOptions(this);
        }

        public RichEditAppearance Appearance { get; }

        public RichEditControlOptions Options { get; }

        public RichEditViewType ActiveViewType { get; set; }

        public DocumentLayoutUnit LayoutUnit { get; set; }

        public Office.DocumentUnit Unit { get; set; }
    }

    public class RichEditAppearance
    {
        public RichEditAppearance(Control owner)
        {
            Text = new AppearanceObject(owner);
        }

        public AppearanceObject Text { get; }
    }

    public class RichEditControlOptions
    {
        public RichEditControlOptions(RichTextBox owner)
        {
            HorizontalScrollbar = new ScrollbarOptions(owner, RichTextBoxScrollBars.Horizontal);
            VerticalScrollbar = new ScrollbarOptions(owner, RichTextBoxScrollBars.Vertical);
        }

        public ScrollbarOptions HorizontalScrollbar { get; }

        public ScrollbarOptions VerticalScrollbar { get; }
    }

    /// <summary>Shows or hides one of the owner's scroll bars.</summary>
    public class ScrollbarOptions
    {
        private readonly RichTextBox _owner;
        private readonly RichTextBoxScrollBars _bar;
        private RichEditScrollbarVisibility _visibility;

        public ScrollbarOptions(RichTextBox owner, RichTextBoxScrollBars bar)
        {
            _owner = owner;
            _bar = bar;
        }

        public RichEditScrollbarVisibility Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                // Hidden clears this bar's flag and Auto sets it, leaving the other bar's flag
                // unchanged.
                _owner.ScrollBars = value == RichEditScrollbarVisibility.Hidden ? _owner.ScrollBars & ~_bar : _owner.ScrollBars | _bar;
            }
        }
    }
}
