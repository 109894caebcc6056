/*
 * Event data holding the clipboard text that the editor reads when it intercepts a paste and
 * raises Pasted.
 */
using System;

namespace FennoTra
{
    public class DevExpressClipboardEventArgs : EventArgs
    {
        public string ClipboardText
        {
            get;
            set;
        }

        public DevExpressClipboardEventArgs(string clipboardText)
        {
            ClipboardText = clipboardText;
        }
    }
}
