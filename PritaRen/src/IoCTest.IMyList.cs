/*
 * A list-of-strings interface private to IoCTest, with no members of its own.
 */
using System.Collections.Generic;

namespace PritaRen
{
    public partial class IoCTest
    {
        private interface IMyList : IList<string>
        {
        }
    }
}
