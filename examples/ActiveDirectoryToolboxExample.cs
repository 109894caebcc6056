using System;
using ActiveDirectoryToolbox;

namespace Examples
{
    public static class ActiveDirectoryToolboxExample
    {
        /// <summary>
        /// Tells whether this machine is in the domain, then lists the users found by their
        /// account name, or the error the domain lookup gives.
        /// </summary>
        public static void Run(string[] args)
        {
            Console.WriteLine($"In the domain: {AdHelper.IsValdafenDomain()}");
            try
            {
                foreach (var person in new ADInfo().GetAdInfo("sAMAccountName", null))
                    Console.WriteLine($"{person.Id}: {person.GetValueById("mail")}");
            }
            catch (Exception e)
            {
                Console.WriteLine($"Domain lookup failed: {e.Message}");
            }
        }
    }
}
