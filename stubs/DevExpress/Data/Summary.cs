// Stands in for DevExpress.Data: sort order, summary kinds and the custom summary event the grid
// raises per stage (Start, Calculate for each row, Finalize); NotLoadedObject marks a total
// without a value.
using System;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public enum SummaryItemType
    {
        None,
        Custom
    }

    public enum CustomSummaryProcess
    {
        Start,
        Calculate,
        Finalize
    }

    public class NotLoadedObject
    {
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(CustomSummaryProcess summaryProcess, object fieldValue, object totalValue)
        {
            SummaryProcess = summaryProcess;
            FieldValue = fieldValue;
            TotalValue = totalValue;
        }

        public CustomSummaryProcess SummaryProcess { get; internal set; }

        public object FieldValue { get; internal set; }

        public object TotalValue { get; set; }
    }
}
