using System;
using System.Threading;

namespace WELTADOR.Common.Collections
{
    /// <summary>
    /// Hält die Sperre eines Objekts, bis Dispose sie freigibt (für using-Blöcke).
    /// </summary>
    public sealed class LockHandle : IDisposable
    {
        private object syncRoot;

        public LockHandle(object syncRoot)
        {
            Monitor.Enter(syncRoot);
            this.syncRoot = syncRoot;
        }

        public void Dispose()
        {
            object root = Interlocked.Exchange(ref syncRoot, null);
            if (root != null)
                Monitor.Exit(root);
        }
    }
}
