/*
 * Thin wrappers over WinForms MessageBox.Show that return the button the user pressed; ErrorBox
 * always shows a single OK button and the error icon.
 */
using System.Windows.Forms;

namespace KonvUiToolbox
{
    public static class Dialogs
    {
        public static DialogResult ErrorBox(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
