/*
 * Stores settings as a list of key/value items and can encrypt both key and value through
 * ProfilesManager's crypter. SetValue encrypts, then inserts or overwrites by key. GetValue
 * encrypts the lookup key, finds the item and decrypts its value. GetData and SetData expose the
 * raw list, which stays encrypted when a crypter is set.
 */
using System.Collections.Generic;

namespace Cyvatix.Profiles
{
    public abstract class PersistentObject
    {
        /// <summary>
        /// Данные
        /// </summary>
        private List<PersistentItem> m_data = new List<PersistentItem>();

        internal List<PersistentItem> GetData()
        {
            return m_data;
        }

        internal void SetData(List<PersistentItem> data)
        {
            m_data = data;
        }

        #region Свойства

        private object GetValue(string key)
        {
            if (ProfilesManager.Instance.Crypter != null)
            {
                string encryptedKey = ProfilesManager.Instance.Crypter.Encrypt(key) as string;
                PersistentItem preference = m_data.Find(delegate (PersistentItem item)
                {
                    // Keys are compared as strings, so the crypter must return a string when
                    // encrypting a key; a different crypter than at write time finds nothing.
                    return (string)item.Key == encryptedKey;
                });
                if (preference != null)
                {
                    object encryptedValue = preference.Value;
                    return ProfilesManager.Instance.Crypter.Decrypt(encryptedValue);
                }
            }
            else
            {
                PersistentItem preference = m_data.Find(delegate (PersistentItem item)
                {
                    return (string)item.Key == key;
                });
                if (preference != null)
                    return preference.Value;
            }
            return null;
        }

        public T GetValue<T>(string key)
        {
            object result = this.GetValue(key);
            if (result != null)
            {
                // An unboxing cast: the stored type must match T, e.g. a stored int read as float
                // throws InvalidCastException.
                return (T)result;
            }
            // A missing key gives default(T), e.g. 0 for int or null for string.
            return default(T);
        }

        public void SetValue(string key, object value)
        {
            if (ProfilesManager.Instance.Crypter != null)
            {
                key = ProfilesManager.Instance.Crypter.Encrypt(key) as string;
                value = ProfilesManager.Instance.Crypter.Encrypt(value);
            }

            // Linear search by key; updating a found item keeps each key in the list only once.
            PersistentItem preference = m_data.Find(
                delegate (PersistentItem item) { return (string)item.Key == key; });
            if (preference == null)
                m_data.Add(new PersistentItem(key, value));
            else
                preference.Value = value;
        }

        #endregion
    }
}
