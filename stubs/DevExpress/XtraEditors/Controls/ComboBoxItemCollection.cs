// Stands in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection: the items of a combo box
// editor, kept in the Windows Forms ComboBox that shows them.
using System.Collections;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ComboBox _owner;

        public ComboBoxItemCollection(ComboBox owner)
        {
            _owner = owner;
        }

        public void AddRange(ICollection items)
        {
            foreach (var item in items) _owner.Items.Add(item);
        }

        public void Clear() => _owner.Items.Clear();

        public IEnumerator GetEnumerator() => _owner.Items.GetEnumerator();
    }
}
