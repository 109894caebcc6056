// Stands in for the DevExpress.XtraEditors option enums the product sets.
namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText
    {
        None,
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public enum VistaCalendarViewStyle
    {
        Default,
        MonthView,
        YearView,
        YearsGroupView,
        CenturyView
    }

    public enum VistaCalendarInitialViewStyle
    {
        MonthView,
        YearView,
        YearsGroupView,
        CenturyView
    }

    /// <summary>An object (a layout control) whose look editors placed in it follow.</summary>
    public interface IStyleController
    {
    }
}
