/*
 * Mutable key/value pair, both typed as object, holding one entry of a PersistentObject's data
 * list.
 */
namespace Cyvatix.Profiles
{
    public class PersistentItem
    {
        public PersistentItem()
        {
        }

        public PersistentItem(object key, object value)
        {
            this.Key = key;
            this.Value = value;
        }

        public object Key { get; set; }

        public object Value { get; set; }
    }
}
