// Stands in for DevExpress.XtraGrid.Columns: a grid column bound to a row property by FieldName,
// with width, visibility, sort order and a summary; the collection finds columns by field name.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private int _width = 75;
        private bool _visible = true;
        private ColumnSortOrder _sortOrder;

        public GridColumn()
        {
            SummaryItem = new GridColumnSummaryItem(this);
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public GridView View { get; internal set; }

        internal PropertyDescriptor Property { get; set; }

        public GridColumnSummaryItem SummaryItem { get; }

        public int Width
        {
            get => _width;
            set { _width = value; View?.RefreshData(); }
        }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; View?.RefreshData(); }
        }

        public ColumnSortOrder SortOrder
        {
            get => _sortOrder;
            set { _sortOrder = value; View?.RefreshData(); }
        }

        internal object GetValue(object row) => Property?.GetValue(row);
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        /// <summary>The column with the field name, or null.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(column => column.FieldName == fieldName);
    }
}
