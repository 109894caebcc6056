using System;
using System.Windows.Forms;
using FennoTra;
using FennoTra.Cron;

namespace Examples
{
    /// <summary>
    /// mono bin/Examples/Examples.exe FennoTra ["cron expression"]: opens the CronEditor on the expression
    /// and, when it is closed, prints the expression it holds, its description and whether it was saved.
    /// </summary>
    public static class FennoTraExample
    {
        public static void Run(string[] args)
        {
            var expression = args.Length > 0 ? string.Join(" ", args) : null;
            using (var editor = new CronEditor(expression))
            {
                editor.ShowDialog();
                Console.WriteLine($"CronString: {editor.CronString}");
                Console.WriteLine($"Type: {CronUtility.GetTypeFromCron(editor.CronString)?.ToString() ?? "-"}");
                Console.WriteLine($"Description: {editor.CronHumanReadable}");
                Console.WriteLine($"Saved: {editor.GetCronStatus()}");
            }
        }
    }
}
