/*
 * Wraps a Dictionary so that every single member locks one private object; ReaderLock and
 * WriterLock hand that same object to LockHandle so a caller can keep several calls together.
 * Keys, Values and enumeration copy the contents under the lock. Callers therefore work on a
 * snapshot that later changes do not affect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WELTADOR.Common.Collections;

namespace WELTADOR.Common.ThreadSafe
{
    /// <summary>
    /// Dictionary, dessen Zugriffe unter einer gemeinsamen, wiedereintrittsfähigen Sperre laufen.
    /// ReaderLock und WriterLock halten diese Sperre für mehrere Zugriffe; Aufzählungen laufen
    /// über eine Momentaufnahme.
    /// </summary>
    [Serializable]
    public class ThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();
        private readonly object syncRoot = new object();

        /// <summary>
        /// ReaderLock and WriterLock build the identical handle over syncRoot, so the shown code
        /// makes no difference between reading and writing.
        /// </summary>
        public IDisposable ReaderLock()
        {
            return new LockHandle(syncRoot);
        }

        public IDisposable WriterLock()
        {
            return new LockHandle(syncRoot);
        }

        public TValue this[TKey key]
        {
            // Get throws KeyNotFoundException for a missing key. Set adds or replaces, unlike Add,
            // which throws ArgumentException on a duplicate key.
            get { lock (syncRoot) return items[key]; }
            set { lock (syncRoot) items[key] = value; }
        }

        public ICollection<TKey> Keys
        {
            get { lock (syncRoot) return new List<TKey>(items.Keys); }
        }

        public ICollection<TValue> Values
        {
            get { lock (syncRoot) return new List<TValue>(items.Values); }
        }

        public int Count
        {
            get { lock (syncRoot) return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            lock (syncRoot) items.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            lock (syncRoot) items.Clear();
        }

        /// <summary>
        /// Matches both key and value, the value by its default equality comparer.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (syncRoot) return ((ICollection<KeyValuePair<TKey, TValue>>)items).Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            lock (syncRoot) return items.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (syncRoot) ((ICollection<KeyValuePair<TKey, TValue>>)items).CopyTo(array, arrayIndex);
        }

        public bool Remove(TKey key)
        {
            lock (syncRoot) return items.Remove(key);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (syncRoot) return ((ICollection<KeyValuePair<TKey, TValue>>)items).Remove(item);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (syncRoot) return items.TryGetValue(key, out value);
        }

        /// <summary>
        /// The copy is taken inside the lock and enumerated outside it, so the lock is not held
        /// while the caller iterates, and concurrent changes cannot break the iteration.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            lock (syncRoot) return new List<KeyValuePair<TKey, TValue>>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
