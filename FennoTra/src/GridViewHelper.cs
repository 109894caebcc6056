/*
 * Extension methods that give DevExpress grid views a common setup: editing, hiding columns with
 * no values, capped column widths, an optional sort, and cell-range copying with a "Kopier"
 * context menu item. SetupStandardGridView sets the view's options right away. The hiding, width
 * and sort steps run in a DataSourceChanged handler, so they apply each time new data is bound.
 * RemoveEmptyEntries relies on CheckIfEmpty_CustomSummaryCalculate to compute, per column, whether
 * any row holds a non-null value.
 */
using System;
using System.Linq;

namespace FennoTra
{
    using DevExpress.Data;
    using DevExpress.Utils.Extensions;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Menu;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// Each option is nullable; when an option is null, SetupStandardGridView falls back to its own
    /// default.
    /// </summary>
    public class GridViewHelperSettings
    {
        public string ColumnName { get; set; }

        public int? Size { get; set; } = 150;

        public bool? HideEmptyColumns { get; set; } = true;

        public bool? AllowEdit { get; set; } = true;

        public ColumnSortOrder? SortOrder { get; set; } = ColumnSortOrder.Ascending;

        public bool? AllowCopy { get; set; } = true;
    }

    public static class GridViewHelper
    {
        /// <summary>
        /// This overload's allowEdit defaults to false, while a new GridViewHelperSettings defaults
        /// AllowEdit to true.
        /// </summary>
        public static void SetupStandardGridView(
            this GridView gridView,
            int size = 150,
            bool hideEmptyColumns = true,
            bool allowCopy = true,
            bool allowEdit = false,
            string columnName = default(string),
            ColumnSortOrder? sortOrder = default(ColumnSortOrder?))
        {
            gridView.SetupStandardGridView(new GridViewHelperSettings
                                               {
                                                   Size = size,
                                                   HideEmptyColumns = hideEmptyColumns,
                                                   AllowCopy = allowCopy,
                                                   AllowEdit = allowEdit,
                                                   ColumnName = columnName,
                                                   SortOrder = sortOrder
                                               });
        }

        public static void SetupStandardGridView(this GridView gridView, GridViewHelperSettings gridViewHelperSettings)
        {
            // The view ignores null values when it calculates summaries.
            gridView.OptionsBehavior.SummariesIgnoreNullValues = true;
            gridView.OptionsBehavior.Editable = gridViewHelperSettings.AllowEdit ?? false;

            // Ensure Columns are visible and have the correct width
            gridView.DataSourceChanged += (sender, args) =>
                {
                    if (gridViewHelperSettings.HideEmptyColumns ?? true)
                    {
                        gridView.RemoveEmptyEntries();
                    }

                    gridView.ResizeColumnsWithHorizontalScroll(gridViewHelperSettings.Size ?? 150);

                    // Sorting runs when either the column name or the sort order is set, and the
                    // order defaults to ascending.
                    if (gridViewHelperSettings.ColumnName != null || gridViewHelperSettings.SortOrder != null)
                    {
                        gridView.SortBy(gridViewHelperSettings.ColumnName, gridViewHelperSettings.SortOrder ?? ColumnSortOrder.Ascending);
                    }
                };

            if (gridViewHelperSettings.AllowCopy ?? true)
            {
                // Allow multiselect and copy to clipboard
                gridView.OptionsSelection.MultiSelect = true;
                // Cell selection lets the user select a rectangular block of cells rather than
                // whole rows.
                gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
                gridView.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
                gridView.PopupMenuShowing += GridView_PopupMenuShowing;
            }
        }

        /// <summary>
        /// The copy item is added only when the menu opens over a data cell, not over headers or
        /// empty space.
        /// </summary>
        private static void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.HitInfo.InRowCell)
            {
                e.Menu.Items.Add(new DXMenuItem("Kopier", GridView_CellsCopy));
            }
        }

        private static void GridView_CellsCopy(object sender, EventArgs e)
        {
            if (!(sender is DXMenuItem menuItem))
            {
                return;
            }

            // The menu item does not reference its grid, so the view is found through the menu
            // that owns the item's collection.
            if (!(menuItem.Collection.Owner is GridViewMenu menu))
            {
                return;
            }

            menu.View.CopyToClipboard();
        }

        public static void SortBy(this GridView gridView, string columnName, ColumnSortOrder sortOrder = ColumnSortOrder.Ascending)
        {
            // Changes are batched between BeginDataUpdate and EndDataUpdate, and the finally block
            // releases the batch even if sorting throws.
            gridView.BeginDataUpdate();
            try
            {
                // Clearing first leaves the named column as the only sort. If no column has that
                // name, the view ends up unsorted.
                gridView.ClearSorting();
                var column = gridView.Columns[columnName];
                if (column != null)
                {
                    column.SortOrder = sortOrder;
                }
            }
            finally
            {
                gridView.EndDataUpdate();
            }
        }

        public static void RemoveEmptyEntries(this GridView gridView)
        {
            // The custom summary handler must be attached before the summaries are switched to
            // Custom type, so it can compute them.
            gridView.CustomSummaryCalculate += CheckIfEmpty_CustomSummaryCalculate;

            if (gridView.Columns == null)
            {
                return;
            }

            foreach (var column in gridView.Columns.Cast<GridColumn>())
            {
                column.SummaryItem?.SetSummary(SummaryItemType.Custom, null);
                // Visibility follows the summary's HasValue, and a column without a summary item
                // stays visible.
                column.Visible = column.SummaryItem?.HasValue ?? true;
            }
        }

        public static void ResizeColumnsWithHorizontalScroll(this GridView gridView, int maxWidth = int.MaxValue)
        {
            // Turning off auto width lets columns keep their own widths, so a wide grid scrolls
            // horizontally instead of squeezing its columns.
            gridView.OptionsView.ColumnAutoWidth = false;

            // Widths are only capped, never enlarged. With maxWidth 150, a 200-wide column becomes
            // 150 and a 100-wide column stays 100. A maxWidth of zero or less skips capping.
            if (0 < maxWidth)
            {
                gridView.Columns?.ForEach(column => column.Width = column.Width < maxWidth ? column.Width : maxWidth);
            }
        }

        /// <summary>
        /// The running total starts as false and turns true at the first non-null field value,
        /// after which later calls are skipped. For values null, 5, null, the total is true after
        /// 5. If every value is null, Finalize replaces false with a NotLoadedObject.
        /// </summary>
        public static void CheckIfEmpty_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            if (e.TotalValue == null)
            {
                e.TotalValue = false;
            }

            if (e.TotalValue is bool value && !value)
            {
                switch (e.SummaryProcess)
                {
                    case CustomSummaryProcess.Start:
                        // Initialization stage.
                        {
                            break;
                        }
                    case CustomSummaryProcess.Calculate:
                        // Calculation stage. Obtain the current summary value and store it for further use:
                        {
                            e.TotalValue = e.FieldValue != null;
                            break;
                        }
                    case CustomSummaryProcess.Finalize:
                        // Finalization stage. Set a ready total value:
                        {
                            e.TotalValue = new NotLoadedObject();
                            break;
                        }
                    default:
                        // An unknown summary stage throws instead of being ignored.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
