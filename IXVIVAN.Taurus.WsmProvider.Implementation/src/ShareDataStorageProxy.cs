/*
 * Routes every storage call to one of two share storages, chosen by the first segment of the path.
 * Paths whose first segment is SWTONLINE, in any case, go to the merged storage. Every other path,
 * including null or rooted ones, goes to the mirrored storage registered under "/". Free space is
 * the only call that asks all storages, and it reports the smallest value any of them returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using IXVIVAN.Taurus.IspiAgentService.Interface;

using WELTADOR.Common;
using WELTADOR.Common.ServiceInterface;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataStorage.Interface;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public class ShareDataStorageProxy : AbstractBaseRemoteDataAccess<IDataStorage>, IDataStorage, IDataStorageRemoteActions
    {
        private readonly IIspiAgentService wsmImpl;

        /// <summary>
        /// Keys must be upper case, because SelectImplementation upper-cases the segment before the
        /// lookup; the "/" entry must exist, since every unmatched path falls back to it.
        /// </summary>
        private ThreadSafeDictionary<string, AbstractShareDataStorage> shareDataStorages = new ThreadSafeDictionary<string, AbstractShareDataStorage>();

        #region constructor / destructor

        /// <summary>
        /// Both storages get the same provider and cache, plus the remoteProxy of the base class.
        /// </summary>
        public ShareDataStorageProxy(IIspiAgentService wsmImpl, IDataProcurementProvider prov, IDataProcurementCache cache)
            : base(prov, cache)
        {
            this.wsmImpl = wsmImpl;

            //synchron ISIS call
            MirroredShareDataStorageImplementation implementation = new MirroredShareDataStorageImplementation(prov, cache, remoteProxy);

            shareDataStorages.Add("/", implementation);

            MergedShareDataStorageImplementation merged = new MergedShareDataStorageImplementation(prov, cache, remoteProxy);
            shareDataStorages.Add("SWTONLINE", merged);
        }
        #endregion
        #region Hilfsmethoden
        /// <summary>
        /// Backslashes become slashes first, so both separators split the same way; callers still
        /// pass on their original path. Example: swtonline\x\y becomes SWTONLINE/X/Y and is cut to
        /// SWTONLINE, which selects the merged storage. /data/x is cut at index 0 to an empty
        /// string, finds no key and uses the mirrored storage.
        /// </summary>
        private AbstractShareDataStorage SelectImplementation(string path)
        {
            if (path == null)
            {
                path = string.Empty;
            }

            path = path.ToUpperInvariant();
            path = path.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            int index = path.IndexOf(Path.AltDirectorySeparatorChar);
            if (index != -1)
            {
                path = path.Substring(0, index);
            }

            AbstractShareDataStorage implementation = null;

            if (shareDataStorages.TryGetValue(path, out implementation) == false)
            {
                implementation = shareDataStorages["/"];
            }

            return implementation;
        }
        #endregion

        #region IDataStorage Members

        public ErrorCode CreateEntry(string path, DataStorageEntryType type, out IDataStorageEntry entry)
        {
            return SelectImplementation(path).CreateEntry(path, type, out entry);
        }

        public ErrorCode DeleteEntry(IDataStorageEntry entry)
        {
            // Routed by entry.Name, so names from a listing reach the same storage that produced
            // them.
            return SelectImplementation(entry.Name).DeleteEntry(entry);
        }

        public ErrorCode GetFreeSpace(out long space)
        {
            // Starts at long.MaxValue and keeps the minimum over the storages that report OK; if
            // none does, space stays long.MaxValue.
            space = long.MaxValue;
            ErrorCode ret = ErrorCode.Invalid;

            long storageSpace;
            foreach (KeyValuePair<String, AbstractShareDataStorage> kvp in shareDataStorages)
            {
                storageSpace = long.MaxValue;
                if ((ret = kvp.Value.GetFreeSpace(out storageSpace)) == ErrorCode.OK)
                {
                    if (storageSpace < space)
                    {
                        space = storageSpace;
                    }
                }
            }

            return ret;
        }

        public ErrorCode ListEntries(String path, out IList<IDataStorageEntry> entries)
        {
            return SelectImplementation(path).ListEntries(path, out entries);
        }

        public ErrorCode GetBlock(string path, long fileOffset, out int readBytes, [In, Out] byte[] buffer, int offset, int count)
        {
            return SelectImplementation(path).GetBlock(path, fileOffset, out readBytes, buffer, offset, count);
        }

        public ErrorCode GetLength(string path, out long length)
        {
            return SelectImplementation(path).GetLength(path, out length);
        }

        public ErrorCode PutBlock(string path, long fileOffset, byte[] buffer, int offset, int count)
        {
            return SelectImplementation(path).PutBlock(path, fileOffset, buffer, offset, count);
        }

        public ErrorCode SetDate(string path, System.DateTime date)
        {
            return SelectImplementation(path).SetDate(path, date);
        }

        public ErrorCode SetLength(string path, long length)
        {
            return SelectImplementation(path).SetLength(path, length);
        }
        #endregion

        #region IDataStorageRemoteActions Members

        public ErrorCode TriggerRemoteAction(string path, params object[] args)
        {
            return SelectImplementation(path).TriggerRemoteAction(path, args);
        }

        #endregion
        
        #region IDataStorage Members

        public string Name
        {
            // A fixed name, the same for every instance regardless of which storage serves a path.
            get { return "ISISShareDataStorage"; }
        }

        #endregion

    }
}
