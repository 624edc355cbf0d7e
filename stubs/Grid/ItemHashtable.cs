// Stand-in for the host workbench framework: the table of display items (images) of a grid column.
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.ComponentModel
{
    /// <summary>
    /// Display items by key (an image) with the cell value that stands for each (an index); a cell whose
    /// column has such a table shows the key whose value equals the cell's value.
    /// </summary>
    public class ItemHashtable : Hashtable
    {
        /// <summary>
        /// The item (key) stored for <paramref name="value"/>, or null.
        /// </summary>
        internal object ItemFromValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            foreach (DictionaryEntry entry in this)
            {
                if (value.Equals(entry.Value))
                {
                    return entry.Key;
                }
            }
            return null;
        }
    }
}
