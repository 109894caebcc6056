/*
 * Text editor that, once a Pasted handler is attached, swallows the paste message and gives the
 * clipboard text to that handler instead.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FennoTra
{
    [ToolboxItem(true)]
    public class ClipboardTextEdit : TextEdit
    {
        public event EventHandler<DevExpressClipboardEventArgs> Pasted;

        const int WM_PASTE = 0x0302;
        protected override void WndProc(ref Message message)
        {
            var pasted = Pasted;
            if (message.Msg == WM_PASTE && pasted != null)
            {
                // Base processing is skipped here, so the box itself inserts nothing.
                pasted(this, new DevExpressClipboardEventArgs(Clipboard.GetText()));
            }
            else
            {
                base.WndProc(ref message);
            }
        }
    }
}
