/*
 * Queue whose Count, Enqueue and Dequeue each lock one private object. Dequeue on an empty queue
 * throws InvalidOperationException, and a Count check followed by Dequeue takes the lock twice, so
 * another thread can empty the queue in between.
 */
using System;
using System.Collections.Generic;

namespace WELTADOR.Common.ThreadSafe
{
    /// <summary>
    /// Warteschlange, deren Zugriffe unter einer Sperre laufen.
    /// </summary>
    [Serializable]
    public class ThreadSafeQueue<T>
    {
        private readonly Queue<T> items = new Queue<T>();
        private readonly object syncRoot = new object();

        public int Count
        {
            get { lock (syncRoot) return items.Count; }
        }

        public void Enqueue(T item)
        {
            lock (syncRoot) items.Enqueue(item);
        }

        public T Dequeue()
        {
            lock (syncRoot) return items.Dequeue();
        }
    }
}
