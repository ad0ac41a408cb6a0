/*
 * Presents several network shares, as returned by GetShareData, as one storage tree. Listings walk
 * every share and keep, for each relative name, the entry with the newest write time. Single-path
 * operations use FindLatestEntryShare to pick the share whose copy of the path was written last.
 * PutBlock and SetLength fall back to the first share when no share holds the path, and new
 * directories are always created on the first share. EnsureWithinShare checks each relative path
 * before the shown code combines it with a share root. GetBlock remembers the chosen share per
 * path in fileShareDict, so consecutive block reads of one file stay on one share until
 * GetBlockFromShare reports that the entry can be dropped.
 */
using System;
using WELTADOR.Taurus.DataStorage.Interface;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using System.Collections.Generic;
using System.IO;
using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// <summary>
    /// Diese Klasse visualisiert mehrere externe Netzlaufwerke als ein einziges DatenArchiv
    /// </summary>
    class MergedShareDataStorageImplementation : AbstractShareDataStorage
    {
        #region members
        /// <summary>
        /// Holds the share chosen for block reads, keyed by path exactly as GetBlock receives it. A
        /// key is added on the first read and removed when GetBlockFromShare sets remove, so "a/b"
        /// and "a\b" would be separate keys.
        /// </summary>
        private ThreadSafeDictionary<string, AbstractShareDataStorage.ShareDO> fileShareDict = new ThreadSafeDictionary<string, ShareDO>();
        #endregion

        #region ctors

        /// <summary>ctor. einfaches durchreichen der Referenzen an AbstractShareDataStorage</summary>
        public MergedShareDataStorageImplementation(IDataProcurementProvider prov, IDataProcurementCache cache, IDataStorage remoteProxy) : base(prov, cache, remoteProxy) { }
        #endregion

        #region private methods
        /// <summary>Stellt sicher, dass path innerhalb des angegebenen Netzlaufwerks liegt
        /// </summary>
        private static void EnsureWithinShare(string shareRoot, string path)
        {
            // An empty or null share root is resolved against the current directory.
            string baseDir = string.IsNullOrEmpty(shareRoot) ? "." : shareRoot;
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // GetFullPath resolves ".." segments, and Path.Combine returns an absolute path
            // unchanged, so both forms are checked. For example, root "D:\data" with
            // "..\other\f.txt" resolves to "D:\other\f.txt" and is rejected.
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar)));
            // The separator is appended before the prefix test so that a sibling such as
            // "D:\data2" does not pass as inside "D:\data". The comparison ignores case.
            if (!fullPath.Equals(root, StringComparison.OrdinalIgnoreCase)
                && !fullPath.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new System.InvalidOperationException("Pfad liegt außerhalb des Netzlaufwerks.");
            }
        }

        /// <summary>Diese Methode sucht nach dem ShareDO Eintrag, der den neusten Eintrag mit path liefern könnte
        /// </summary>
        private ShareDO FindLatestEntryShare(string path)
        {
            // Returns null when no share holds the path as a file or directory.
            var shares = GetShareData();
            DateTime latestWriteTime = DateTime.MinValue;
            AbstractShareDataStorage.ShareDO retval = null;
            foreach (AbstractShareDataStorage.ShareDO share in shares)
            {
                // Each share is accessed inside its own UncCredentials, built from that share's
                // root, user, domain and password and disposed before the next share is tried.
                using (UncCredentials cred = new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                {
                    path = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                    // A path that escapes any single share throws, which aborts the whole lookup
                    // rather than just skipping that share.
                    EnsureWithinShare(share.Share, path);
                    string fullPath = Path.Combine(share.Share, path);
                    // Files are tested before directories. Only a strictly later write time
                    // replaces the current choice, so on equal times the share listed earlier
                    // wins.
                    if (File.Exists(fullPath))
                    {
                        if (File.GetLastWriteTime(fullPath) > latestWriteTime)
                        {
                            latestWriteTime = File.GetLastWriteTime(fullPath);
                            retval = share;
                        }
                    }
                    else if (Directory.Exists(fullPath))
                    {
                        if (Directory.GetLastWriteTime(fullPath) > latestWriteTime)
                        {
                            latestWriteTime = Directory.GetLastWriteTime(fullPath);
                            retval = share;
                        }
                    }
                }
            }
            return retval;
        }
        #endregion

        #region public methods


        /// <summary>Diese Methode legt das Verzeichnis auf dem ersten Netzlaufwerk an
        /// </summary>
        protected override IDataStorageEntry CreateDirectoryEntry(string path)
        {
            // The entry object comes from the base class first. The directory is then created only
            // on the first share, which assumes GetShareData returns at least one share.
            var entry = base.CreateDirectoryEntry(path);
            var shares = GetShareData();
            ShareDO share = shares[0];
            EnsureWithinShare(share.Share, path);
            // A failed creation is turned into an exception because this method has no error-code
            // result to carry the failure.
            if (CreateDirectoryOnShare(share, path) != ErrorCode.OK)
            {
                throw new System.InvalidOperationException("Konnte Verzeichnis nicht anlegen.");
            }
            return entry;

        }
        /// <summary>Diese Methode gibt eine Liste aller Dateien im angegebenen Verzeichnis zurück
        /// </summary>
        public override ErrorCode ListEntries(string path, out IList<IDataStorageEntry> entries)
        {
            LocalLogger.Enter(null, path);
            ErrorCode ret = ErrorCode.Invalid;
            entries = null;

            try
            {
                var shareData = GetShareData();

                // Merged entries are keyed by their share-relative name with '/' separators. Keys
                // use the default ordinal, case-sensitive comparison, so "A.txt" and "a.txt" stay
                // separate.
                Dictionary<string, IDataStorageEntry> entriesDict = new Dictionary<string, IDataStorageEntry>();

                foreach (ShareDO share in shareData)
                {
                    using (UncCredentials cred = new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                    {
                        path = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        EnsureWithinShare(share.Share, path);
                        string fullPath = Path.Combine(share.Share, path);

                        // The breadth-first queue makes the listing recursive: every file and
                        // directory below path is returned, not only the direct children.
                        Queue<DirectoryInfo> queue = new Queue<DirectoryInfo>();
                        queue.Enqueue(new DirectoryInfo(fullPath));

                        while (queue.Count > 0)
                        {
                            var curDir = queue.Dequeue();
                            // A directory missing on one share adds nothing and is not an error,
                            // so a path can exist on only some of the shares.
                            if (curDir.Exists)
                            {
                                var fsInfos = curDir.GetFileSystemInfos();
                                foreach (var fileSystemInfo in fsInfos)
                                {
                                    DataStorageEntryDO entry = new DataStorageEntryDO();
                                    // The relative name is the full name with the share root text
                                    // removed, trimmed and given forward slashes. For example,
                                    // root "\\srv\s1" and "\\srv\s1\docs\a.txt" give "docs/a.txt".
                                    entry.Name = fileSystemInfo.FullName.Replace(share.Share, string.Empty);
                                    entry.Name = entry.Name.Trim(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                                    entry.Name = entry.Name.Replace(Path.DirectorySeparatorChar, '/');
                                    entry.Date = fileSystemInfo.LastWriteTime;
                                    if (fileSystemInfo is DirectoryInfo)
                                    {
                                        entry.Type = DataStorageEntryType.Directory;
                                        // Subdirectories are queued here, which drives the
                                        // traversal to the next level.
                                        queue.Enqueue(fileSystemInfo as DirectoryInfo);
                                    }
                                    else if (fileSystemInfo is FileInfo)
                                    {
                                        entry.Type = DataStorageEntryType.File;
                                        entry.Length = (fileSystemInfo as FileInfo).Length;
                                    }
                                    // The as-cast leaves RemoteActions null when remoteProxy does
                                    // not implement IDataStorageRemoteActions.
                                    entry.RemoteActions = remoteProxy as IDataStorageRemoteActions;

                                    //jetzt schauen, ob wir den Eintrag schonmal gesehen haben, weil 
                                    //mehrere Shares aggregiert werden => Dateien dürfen im Gesamtergebnis 
                                    //nur einmal auftauchen!
                                    if (entriesDict.ContainsKey(entry.Name))
                                    {
                                        //wenn die Datei auf dem letzten Share ein neueres Datum hat, dann nimmt man die
                                        if (entriesDict[entry.Name].Date < entry.Date)
                                        {
                                            entriesDict[entry.Name] = entry;
                                        }
                                    }
                                    else
                                    {
                                        entriesDict.Add(entry.Name, entry);
                                    }
                                }
                            }
                        }
                    }
                }

                entries = new List<IDataStorageEntry>(entriesDict.Values);

                ret = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, path);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, path);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, null, path);
            return ret;
        }
        /// <summary>Diese Methode löscht eine Datei oder Verzeichnis aus dem Archiv
        /// </summary>
        public override ErrorCode DeleteEntry(IDataStorageEntry entry)
        {
            LocalLogger.Enter(null, entry);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                // Entry names from ListEntries use '/' and are converted back to the platform
                // separator before the share is looked up.
                string path = entry.Name.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                ShareDO share = FindLatestEntryShare(path);
                // The entry is deleted only on the share that holds the newest copy. Older copies
                // on other shares stay, and a later listing can show one of them.
                ret = DeleteEntryOnShare(share, path);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, entry);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, entry);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, entry);
            return ret;
        }
        /// <summary>Blöcke aus einer Datei verarbeiten
        /// </summary>
        public override ErrorCode GetBlock(string path, long fileOffset, out int readBytes, byte[] buffer, int offset, int count)
        {
            LocalLogger.Enter(null, path, fileOffset, buffer, offset, count);
            ErrorCode ret = ErrorCode.Invalid;
            readBytes = -1;
            try
            {
                ShareDO share = null;
                // The share is looked up only on the first block of a path. Later blocks reuse the
                // cached share, even if another share has since received a newer copy.
                if (!fileShareDict.TryGetValue(path, out share))
                {
                    share = FindLatestEntryShare(path);
                    fileShareDict.Add(path, share);
                }

                bool remove = false;
                ret = GetBlockFromShare(share, path, fileOffset, out readBytes, buffer, offset, count, out remove);
                // GetBlockFromShare decides when the cached share is dropped, so the next read of
                // that path starts a fresh lookup.
                if (remove)
                {
                    fileShareDict.Remove(path);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, path, fileOffset, buffer, offset, count);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, path, fileOffset, buffer, offset, count);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, path, fileOffset, buffer, offset, count);
            return ret;
        }
        /// <summary>Diese Methode ermittelt die Länge einer Datei
        /// </summary>
        public override ErrorCode GetLength(string path, out long length)
        {
            LocalLogger.Enter(null, path);
            ErrorCode ret = ErrorCode.Invalid;
            length = -1L;
            try
            {
                // Unlike PutBlock and SetLength, no fallback is applied here. When no share holds
                // the path, the null result is passed to GetLengthFromShare.
                ShareDO share = FindLatestEntryShare(path);
                ret = GetLengthFromShare(share, path, out length);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, path);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, path);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, path);
            return ret;
        }
        /// <summary>Diese Methode transferiert die Blöcke in eine Datei
        /// </summary>
        public override ErrorCode PutBlock(string path, long fileOffset, byte[] buffer, int offset, int count)
        {
            LocalLogger.Enter(null, path, fileOffset, buffer, offset, count);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                // An existing path is written on the share with its newest copy. A path found on
                // no share goes to the first share, and having no shares at all ends in Invalid
                // through the exception below.
                ShareDO share = FindLatestEntryShare(path);
                if (share == null)
                {
                    var shares = GetShareData();
                    if (shares != null && shares.Count > 0)
                    {
                        share = shares[0];
                    }
                    else
                    {
                        throw new System.InvalidOperationException("Keine Netzlaufwerke gefunden.");
                    }
                }
                ret = PutBlockToShare(share, path, fileOffset, buffer, offset, count);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, path, fileOffset, buffer, offset, count);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, path, fileOffset, buffer, offset, count);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, path, fileOffset, buffer, offset, count);
            return ret;
        }
        /// <summary>Diese Methode legt die Länge der Datei fest
        /// </summary>
        public override ErrorCode SetLength(string path, long length)
        {
            LocalLogger.Enter(null, path, length);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                // The share is chosen the same way as in PutBlock, so a length change applies to
                // the copy that reads and listings would pick.
                ShareDO share = FindLatestEntryShare(path);
                if (share == null)
                {
                    var shares = GetShareData();
                    if (shares != null && shares.Count > 0)
                    {
                        share = shares[0];
                    }
                    else
                    {
                        throw new System.InvalidOperationException("Keine Netzlaufwerke gefunden.");
                    }
                }
                ret = SetLengthOnShare(share, path, length);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, path, length);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, path, length);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, path, length);
            return ret;
        }
        /// <summary>Diese Methode stößt eine Remote Action an
        /// </summary>
        public override ErrorCode TriggerRemoteAction(string path, params object[] args)
        {
            LocalLogger.Enter(null, path, args);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                DateTime time = DateTime.Now;
                // The trigger time comes from the inherited dateTimeDict. If the path has no
                // recorded time, nothing is sent and the result stays Invalid; args are only
                // logged.
                if (dateTimeDict.TryGetValue(path, out time))
                {
                    ShareDO share = FindLatestEntryShare(path);
                    ret = SetTriggeredTimeOnShare(share, path, time);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, path, args);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, path, args);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, path, args);
            return ret;
        }
        #endregion
    }
}
