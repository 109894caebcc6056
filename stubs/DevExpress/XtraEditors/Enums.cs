// Stands in for the DevExpress.XtraEditors option enums the product sets.
namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText
    {
        None,
        LeftCenter
    }

    public enum VistaCalendarViewStyle
    {
        Default,
        MonthView,
        YearView,
        YearsGroupView
    }

    public enum VistaCalendarInitialViewStyle
    {
        MonthView,
        YearView,
        YearsGroupView
    }

    /// <summary>An object (a layout control) whose look editors placed in it follow.</summary>
    public interface IStyleController
    {
    }
}
