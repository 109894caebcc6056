using System;
using System.Linq;

namespace Examples
{
    /// <summary>
    /// Starts the example of one library: mono bin/Examples/Examples.exe &lt;library&gt; [arguments]. Each
    /// library's example is the class &lt;library&gt;Example with a static Run(string[] args).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var example = args.Length == 0 ? null : Type.GetType("Examples." + args[0] + "Example", false, true);
            if (example == null)
            {
                Console.WriteLine("Usage: Examples.exe <library> [arguments]");
                return 1;
            }

            example.GetMethod("Run").Invoke(null, new object[] { args.Skip(1).ToArray() });
            return 0;
        }
    }
}
