/*
 * Extension that lets a combo box item collection add any generic sequence after ToCollection
 * converts it.
 */
using DevExpress.XtraEditors.Controls;

namespace FennoTra
{
    public static class ComboBoxHelper
    {
        public static void AddRange<T>(this ComboBoxItemCollection boxItemCollection, System.Collections.Generic.IEnumerable<T> list) => boxItemCollection.AddRange(PritaRen.ListHelpers.ToCollection(list));
    }
}
