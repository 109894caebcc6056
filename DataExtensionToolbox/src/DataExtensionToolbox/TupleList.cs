/*
 * A list of Tuple pairs whose two-argument Add allows initializers written as { a, b }.
 */
using System.Collections.Generic;

namespace DataExtensionToolbox
{
    public class TupleList<T1, T2> : List<System.Tuple<T1, T2>>
    {
        public void Add(T1 item, T2 item2)
        {
            Add(new System.Tuple<T1, T2>(item, item2));
        }
    }
}
