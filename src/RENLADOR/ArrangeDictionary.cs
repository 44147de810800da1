using System.Collections.Generic;

namespace RENLADOR
{
    /// <summary>
    /// A dictionary that keeps its entries in order (insertion order, or the index given to
    /// Insert). Keys and Values are index-aligned lists, which is also how ReadJson stores it.
    /// </summary>
    public class ArrangeDictionary<K, V>
    {
        private List<K> m_liKeys = new List<K>();
        private List<V> m_liValues = new List<V>();

        public List<K> Keys
        {
            get { return m_liKeys; }
        }

        public List<V> Values
        {
            get { return m_liValues; }
        }

        public int Count
        {
            get { return m_liKeys.Count; }
        }

        public V this[K key]
        {
            get
            {
                int nIndex = m_liKeys.IndexOf(key);
                if (nIndex < 0)
                {
                    throw new KeyNotFoundException(key.ToString());
                }
                return m_liValues[nIndex];
            }
        }

        public bool ContainsKey(K key)
        {
            return m_liKeys.Contains(key);
        }

        /// <summary>
        /// Appends the entry; a key already present keeps its place and gets the new value (the
        /// servers resend lists without a clear first).
        /// </summary>
        public void Add(K key, V value)
        {
            if (!UpdateValue(key, value))
            {
                m_liKeys.Add(key);
                m_liValues.Add(value);
            }
        }

        /// <summary>
        /// Puts the entry at nIndex (a key already present is moved there).
        /// </summary>
        public void Insert(int nIndex, K key, V value)
        {
            Remove(key);
            nIndex = System.Math.Min(nIndex, m_liKeys.Count);
            m_liKeys.Insert(nIndex, key);
            m_liValues.Insert(nIndex, value);
        }

        /// <summary>
        /// Replaces the value of a present key in place; false when the key is absent.
        /// </summary>
        public bool UpdateValue(K key, V value)
        {
            int nIndex = m_liKeys.IndexOf(key);
            if (nIndex < 0)
            {
                return false;
            }
            m_liValues[nIndex] = value;
            return true;
        }

        public bool Remove(K key)
        {
            int nIndex = m_liKeys.IndexOf(key);
            if (nIndex < 0)
            {
                return false;
            }
            m_liKeys.RemoveAt(nIndex);
            m_liValues.RemoveAt(nIndex);
            return true;
        }

        public void Clear()
        {
            m_liKeys.Clear();
            m_liValues.Clear();
        }
    }
}
