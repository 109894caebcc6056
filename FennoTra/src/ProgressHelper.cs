/*
 * Runs an action while a DevExpress ProgressPanel shows a wait caption, optionally disabling bar
 * items or controls for the duration. The array overloads disable their inputs, then delegate to
 * the panel-only overload and re-enable the inputs in a finally block, so nesting is: inputs off,
 * panel shown, action, panel hidden, inputs on. The Task-based overload is async void, so it
 * returns to its caller at the first incomplete await. The two parent-based overloads are marked
 * obsolete as errors, so code that calls them does not compile.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraWaitForm;

namespace FennoTra
{
    public class ProgressHelper
    {
        /// <summary>
        /// Items are disabled before the action and re-enabled after it, also when the action throws.
        /// </summary>
        public static void DoActionDisableInput(Action action, ProgressPanel progressPanel, BarItem[] barItems, string message = null)
        {
            barItems.ForEach(b => b.Enabled = false);
            try
            {
                DoActionDisableInput(action, progressPanel, message);
            }
            finally
            {
                barItems.ForEach(b => b.Enabled = true);
            }
        }

        /// <summary>
        /// Same as the BarItem overload but for WinForms controls; the panel is hidden before the
        /// controls are re-enabled, because the inner finally runs first.
        /// </summary>
        public static void DoActionDisableInput(Action action, ProgressPanel progressPanel, Control[] controls, string message = null)
        {
            controls.ForEach(b => b.Enabled = false);
            try
            {
                DoActionDisableInput(action, progressPanel, message);
            }
            finally
            {
                controls.ForEach(b => b.Enabled = true);
            }
        }

        /// <summary>
        /// Runs the action on the calling thread; the caption is fixed and the description defaults
        /// when message is null.
        /// </summary>
        public static void DoActionDisableInput(Action action, ProgressPanel progressPanel, string message = null)
        {
            progressPanel.Caption = "Vent venligst";
            progressPanel.Description = message ?? "Data opdateres...";
            progressPanel.Visible = true;

            try
            {
                action.Invoke();
            }
            finally
            {
                progressPanel.Visible = false;
            }
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first incomplete await, so the
        /// caller cannot await completion or catch exceptions from the task.
        /// </summary>
        public static async void DoActionDisableInput(Func<Task> action, ProgressPanel progressPanel, string message = null)
        {
            progressPanel.Caption = "Vent venligst";
            progressPanel.Description = message ?? "Data opdateres...";
            progressPanel.Visible = true;
            
            try
            {
                // The finally block runs only when the task completes or faults, so the panel
                // stays visible until then.
                await action.Invoke();
            }
            finally
            {
                progressPanel.Visible = false;
            }
        }

        /// <summary>
        /// Obsolete with error set to true, so any call site is a compile error.
        /// </summary>
        [Obsolete("Not ready yet", true)]
        public static void DoActionDisableInput(Func<Task> action, Control parent, Control[] controls = null, string message = null)
        {
            var progressPanel = new ProgressPanel
            {
                Caption = "Vent venligst",
                Description = message ?? "Data opdateres...",
                Visible = true,
                Size = new System.Drawing.Size(246, 66),
                BarAnimationElementThickness = 2
            };

            // Centers the 246x66 panel in the parent, e.g. a parent 500 wide gives Left = 250 -
            // 123 = 127.
            progressPanel.Left = parent.Width / 2 - progressPanel.Width / 2;
            progressPanel.Top = parent.Height / 2 - progressPanel.Height / 2;
            progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            progressPanel.Appearance.Options.UseBackColor = true;

            parent.Controls.Add(progressPanel);

            controls.ForEach(b => b.Enabled = false);
            DoActionDisableInput(action, progressPanel, controls, message);
            controls.ForEach(b => b.Enabled = true);

            parent.Controls.Remove(progressPanel);
            progressPanel.Dispose();
        }

        [Obsolete("Not ready yet", true)]
        public static void DoActionDisableInput(Func<Task> action, Control parent, BarItem[] barItems = null, string message = null)
        {
            var progressPanel = new ProgressPanel
            {
                Caption = "Vent venligst",
                Description = message ?? "Data opdateres...",
                Visible = true,
                Size = new System.Drawing.Size(246, 66),
                BarAnimationElementThickness = 2
            };

            progressPanel.Left = parent.Width / 2 - progressPanel.Width / 2;
            progressPanel.Top = parent.Height / 2 - progressPanel.Height / 2;
            progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            progressPanel.Appearance.Options.UseBackColor = true;

            parent.Controls.Add(progressPanel);

            barItems.ForEach(b => b.Enabled = false);
            DoActionDisableInput(action, progressPanel, barItems, message);
            barItems.ForEach(b => b.Enabled = true);

            parent.Controls.Remove(progressPanel);
            progressPanel.Dispose();
        }
    }
}
