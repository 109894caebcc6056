// Stands in for the DevExpress.XtraLayout items: each has a location and size inside its group;
// a LayoutControlItem holds a control and a caption beside (or above) it, a SimpleLabelItem only a
// caption, an EmptySpaceItem nothing, and a LayoutControlGroup more items below its own caption.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType
    {
        Default,
        Custom
    }

    public class OptionsTableLayoutItem
    {
        public int ColumnIndex { get; set; }

        public int RowIndex { get; set; }
    }

    public abstract class BaseLayoutItem : ISupportInitialize
    {
        public string Name { get; set; }

        public string Text { get; set; } = string.Empty;

        public bool TextVisible { get; set; } = true;

        public Size TextSize { get; set; }

        public Locations TextLocation { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Size MinSize { get; set; }

        public Size MaxSize { get; set; }

        public SizeConstraintsType SizeConstraintsType { get; set; }

        public bool AllowHotTrack { get; set; }

        public OptionsTableLayoutItem OptionsTableLayoutItem { get; } = new OptionsTableLayoutItem();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    public class SimpleLabelItem : BaseLayoutItem
    {
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutGroupItemCollection Items { get; } = new LayoutGroupItemCollection();

        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;

        public bool GroupBordersVisible { get; set; } = true;

        public GroupStyle GroupStyle { get; set; }

        public Utils.Padding Padding { get; set; } = new Utils.Padding(10, 10, 10, 10);
    }

    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items) Add(item);
        }
    }
}
