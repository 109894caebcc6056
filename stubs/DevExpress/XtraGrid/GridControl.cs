// Stands in for DevExpress.XtraGrid.GridControl: a Windows Forms DataGridView that shows its
// MainView (a GridView) over the rows of its DataSource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private GridView _mainView;
        private object _dataSource;

        public GridControl()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
        }

        public GridView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value == null) return;
                value.GridControl = this;
                value.OnDataSourceChanged();
            }
        }

        /// <summary>A list (or any sequence) of row objects; their public properties are the columns.</summary>
        public new object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                _mainView?.OnDataSourceChanged();
            }
        }

        internal List<object> SourceRows => (_dataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            if (e.Button == MouseButtons.Right) _mainView?.ShowPopupMenu(e.RowIndex, e.ColumnIndex, PointToClient(Cursor.Position));
        }
    }

    /// <summary>A column's summary; HasValue tells whether the summary found a value.</summary>
    public class GridColumnSummaryItem
    {
        private readonly Columns.GridColumn _column;

        public GridColumnSummaryItem(Columns.GridColumn column)
        {
            _column = column;
        }

        public object SummaryValue { get; private set; }

        public bool HasValue => SummaryValue != null && !(SummaryValue is Data.NotLoadedObject);

        /// <summary>Computes the summary of the given kind over the view's rows.</summary>
        public void SetSummary(Data.SummaryItemType summaryType, string displayFormat)
        {
            SummaryValue = _column.View?.CalculateSummary(_column, summaryType);
        }
    }
}
