// Stands in for DevExpress.XtraGrid.Views.Grid.GridView (with its options, hit info, popup menu
// and event args): the view a GridControl shows. It builds its columns from the data source's row
// properties, sorts the rows by the columns' sort orders, computes custom summaries through
// CustomSummaryCalculate and fills the grid with the visible columns.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect
    }

    public class GridView : Component
    {
        private int _updateLock;

        public GridView()
        {
            OptionsBehavior = new GridOptionsBehavior(this);
            OptionsSelection = new GridOptionsSelection(this);
            OptionsClipboard = new GridOptionsClipboard(this);
            OptionsView = new GridOptionsView(this);
        }

        public GridControl GridControl { get; internal set; }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridOptionsBehavior OptionsBehavior { get; }

        public GridOptionsSelection OptionsSelection { get; }

        public GridOptionsClipboard OptionsClipboard { get; }

        public GridOptionsView OptionsView { get; }

        public event EventHandler DataSourceChanged;

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public event CustomSummaryEventHandler CustomSummaryCalculate;

        public void BeginDataUpdate() => _updateLock++;

        public void EndDataUpdate()
        {
            if (_updateLock > 0) _updateLock--;
            RefreshData();
        }

        public void ClearSorting()
        {
            BeginDataUpdate();
            foreach (var column in Columns) column.SortOrder = ColumnSortOrder.None;
            EndDataUpdate();
        }

        /// <summary>Copies the selected cells to the clipboard as text.</summary>
        public void CopyToClipboard()
        {
            var content = GridControl?.GetClipboardContent();
            if (content != null) Clipboard.SetDataObject(content);
        }

        internal void OnDataSourceChanged()
        {
            var rows = GridControl?.SourceRows ?? new List<object>();
            // Columns come from the first row's properties, so an empty list gives no columns
            // here; DevExpress reads them from the list's item type even when the list is empty.
            var properties = rows.Count > 0
                ? TypeDescriptor.GetProperties(rows[0])
                : new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            BeginDataUpdate();
            if (Columns.Count == 0)
            {
                foreach (PropertyDescriptor property in properties)
                {
                    Columns.Add(new GridColumn { FieldName = property.Name, Caption = property.DisplayName });
                }
            }

            foreach (var column in Columns)
            {
                column.View = this;
                column.Property = properties.Find(column.FieldName, false);
            }

            EndDataUpdate();
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        internal IEnumerable<object> SortedRows()
        {
            IEnumerable<object> rows = GridControl?.SourceRows ?? new List<object>();
            IOrderedEnumerable<object> ordered = null;
            foreach (var column in Columns.Where(c => c.SortOrder != ColumnSortOrder.None))
            {
                var sortColumn = column;
                Func<object, object> key = row => sortColumn.GetValue(row);
                var descending = column.SortOrder == ColumnSortOrder.Descending;
                ordered = ordered == null
                    ? descending ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default)
                    : descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default);
            }

            return ordered ?? rows;
        }

        internal object CalculateSummary(GridColumn column, SummaryItemType summaryType)
        {
            // Only Custom summaries are computed here, through CustomSummaryCalculate; Sum, Count
            // and the other kinds give null, whereas DevExpress computes them itself.
            if (summaryType != SummaryItemType.Custom) return null;

            var args = new CustomSummaryEventArgs(CustomSummaryProcess.Start, null, null);
            CustomSummaryCalculate?.Invoke(this, args);
            args.SummaryProcess = CustomSummaryProcess.Calculate;
            foreach (var row in SortedRows())
            {
                var value = column.GetValue(row);
                if (OptionsBehavior.SummariesIgnoreNullValues && (value == null || value is DBNull)) continue;
                args.FieldValue = value;
                CustomSummaryCalculate?.Invoke(this, args);
            }

            args.SummaryProcess = CustomSummaryProcess.Finalize;
            args.FieldValue = null;
            CustomSummaryCalculate?.Invoke(this, args);
            return args.TotalValue;
        }

        /// <summary>Fills the grid with the visible columns and the rows in sort order.</summary>
        internal void RefreshData()
        {
            var grid = GridControl;
            if (grid == null || _updateLock > 0) return;
            grid.Rows.Clear();
            grid.Columns.Clear();
            var visible = Columns.Where(c => c.Visible).ToList();
            foreach (var column in visible)
            {
                // Programmatic sort mode means a header click does not sort here, unlike
                // DevExpress, where clicking a column header changes that column's sort order.
                grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = column.FieldName, HeaderText = column.Caption ?? column.FieldName, Width = column.Width,
                    SortMode = DataGridViewColumnSortMode.Programmatic
                });
            }

            foreach (var row in SortedRows())
            {
                grid.Rows.Add(visible.Select(c => c.GetValue(row)).ToArray());
            }

            ApplyOptions();
        }

        internal void ApplyOptions()
        {
            var grid = GridControl;
            if (grid == null) return;
            // Edits change only the grid cells here, and nothing writes them back to the row
            // objects; an editable DevExpress view posts them to its data source.
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                ? DataGridViewSelectionMode.CellSelect
                : DataGridViewSelectionMode.FullRowSelect;
            grid.ClipboardCopyMode = OptionsClipboard.AllowCopy == DefaultBoolean.False
                ? DataGridViewClipboardCopyMode.Disable
                : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth
                ? DataGridViewAutoSizeColumnsMode.Fill
                : DataGridViewAutoSizeColumnsMode.None;
        }

        internal void ShowPopupMenu(int rowIndex, int columnIndex, Point point)
        {
            var menu = new GridViewMenu(this);
            // Only InRowCell is filled here, while DevExpress's hit info also gives the column,
            // row handle and area under the point.
            var args = new PopupMenuShowingEventArgs(menu, new GridHitInfo { InRowCell = rowIndex >= 0 && columnIndex >= 0 });
            PopupMenuShowing?.Invoke(this, args);
            if (menu.Items.Count > 0) menu.ShowPopup(GridControl, point);
        }
    }

    public class GridOptionsBehavior
    {
        private readonly GridView _view;
        private bool _editable = true;

        public GridOptionsBehavior(GridView view) => _view = view;

        public bool SummariesIgnoreNullValues { get; set; }

        public bool Editable { get => _editable; set { _editable = value; _view.ApplyOptions(); } }
    }

    public class GridOptionsSelection
    {
        private readonly GridView _view;
        private bool _multiSelect;
        private GridMultiSelectMode _multiSelectMode;

        public GridOptionsSelection(GridView view) => _view = view;

        public bool MultiSelect { get => _multiSelect; set { _multiSelect = value; _view.ApplyOptions(); } }

        public GridMultiSelectMode MultiSelectMode { get => _multiSelectMode; set { _multiSelectMode = value; _view.ApplyOptions(); } }
    }

    public class GridOptionsClipboard
    {
        private readonly GridView _view;
        private DefaultBoolean _allowCopy = DefaultBoolean.Default;

        public GridOptionsClipboard(GridView view) => _view = view;

        public DefaultBoolean AllowCopy { get => _allowCopy; set { _allowCopy = value; _view.ApplyOptions(); } }
    }

    public class GridOptionsView
    {
        private readonly GridView _view;
        private bool _columnAutoWidth = true;

        public GridOptionsView(GridView view) => _view = view;

        public bool ColumnAutoWidth { get => _columnAutoWidth; set { _columnAutoWidth = value; _view.ApplyOptions(); } }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridViewMenu menu, GridHitInfo hitInfo)
        {
            Menu = menu;
            HitInfo = hitInfo;
        }

        public GridViewMenu Menu { get; }

        public GridHitInfo HitInfo { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What a mouse point of the grid is over.</summary>
    public class GridHitInfo
    {
        public bool InRowCell { get; set; }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>A grid's popup menu, knowing the view it belongs to.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            View = view;
        }

        public DevExpress.XtraGrid.Views.Grid.GridView View { get; }
    }
}
