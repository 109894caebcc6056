using System;
using DataExtensionToolbox;

namespace Examples
{
    public static class DataExtensionToolboxExample
    {
        /// <summary>
        /// Parses the arguments as DaConfigurator does and prints each one found.
        /// </summary>
        public static void Run(string[] args)
        {
            var parameters = new Params(args);
            foreach (var arg in args)
            {
                var name = arg.Substring(1, (parameters.GetSplitIndex(arg) > 0 ? parameters.GetSplitIndex(arg) : arg.Length) - 1);
                Console.WriteLine($"{name}: exists={parameters.ValueExists(name)} value='{parameters.Value(name)}'");
            }
        }
    }
}
