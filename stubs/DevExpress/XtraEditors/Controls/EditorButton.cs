// Stands in for DevExpress.XtraEditors.Controls.EditorButton, ButtonPredefines and the editor's
// button collection: the buttons a button editor shows beside its text (the drop-down arrow of a
// combo or date editor is drawn by the Windows Forms control itself).
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons) Add(button);
        }
    }
}
