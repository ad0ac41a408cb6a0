/*
 * Wraps a List so that each member runs under one private lock object, which ReaderLock and
 * WriterLock also hand to LockHandle for grouping calls. Enumeration walks a copy taken under the
 * lock. Between two separate calls, such as Count followed by the indexer, other threads may
 * change the list, so such sequences belong inside one handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WELTADOR.Common.Collections;

namespace WELTADOR.Common.ThreadSafe
{
    /// <summary>
    /// Liste, deren Zugriffe unter einer gemeinsamen, wiedereintrittsfähigen Sperre laufen.
    /// ReaderLock und WriterLock halten diese Sperre für mehrere Zugriffe; Aufzählungen laufen
    /// über eine Momentaufnahme.
    /// </summary>
    [Serializable]
    public class ThreadSafeList<T> : IList<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly object syncRoot = new object();

        public IDisposable ReaderLock()
        {
            return new LockHandle(syncRoot);
        }

        public IDisposable WriterLock()
        {
            return new LockHandle(syncRoot);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index below zero or at or above Count.
        /// </summary>
        public T this[int index]
        {
            get { lock (syncRoot) return items[index]; }
            set { lock (syncRoot) items[index] = value; }
        }

        public int Count
        {
            get { lock (syncRoot) return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            lock (syncRoot) items.Add(item);
        }

        public void Clear()
        {
            lock (syncRoot) items.Clear();
        }

        public bool Contains(T item)
        {
            lock (syncRoot) return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (syncRoot) items.CopyTo(array, arrayIndex);
        }

        public int IndexOf(T item)
        {
            lock (syncRoot) return items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            lock (syncRoot) items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            lock (syncRoot) return items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            lock (syncRoot) items.RemoveAt(index);
        }

        /// <summary>
        /// The comparison, like the predicates of Find and Exists, runs while the lock is held, so
        /// it must not wait on another thread that uses this list.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            lock (syncRoot) items.Sort(comparison);
        }

        /// <summary>
        /// Returns default(T) when nothing matches, which cannot be told apart from a stored
        /// default value; Exists answers that question.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            lock (syncRoot) return items.Find(match);
        }

        public bool Exists(Predicate<T> match)
        {
            lock (syncRoot) return items.Exists(match);
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (syncRoot) return new List<T>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
