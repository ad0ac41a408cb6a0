/*
 * Keeps several network shares as copies of the first configured share and serves storage requests
 * against them. Before a listing, MirrorShares walks the first share as the reference. For every
 * further share it then copies missing or changed files, creates missing folders and deletes
 * entries the reference lacks. The listing itself is then read from the first share only. Writes
 * (delete, put, set length, trigger) go to every share in list order and stop at the first
 * failure, while reads (block, length) try the shares in order and return the first success. Every
 * share access runs inside a UncCredentials scope opened with that share's stored credentials.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// <summary>
    /// Share configuration comes from GetShareData of the base class, and index 0 of that list is
    /// always the reference for mirroring and listing.
    /// </summary>
    class MirroredShareDataStorageImplementation: AbstractShareDataStorage
    {
        public MirroredShareDataStorageImplementation(IDataProcurementProvider prov, IDataProcurementCache cache, IDataStorage remoteProxy) : base(prov, cache, remoteProxy)
        {
        }
#region Hilfsmethoden fuer das Mirroring von Shares
        /// <summary>
        /// Collects all files and folders below path breadth-first into one flat list and sorts it.
        /// With invert false, folders come before files; with invert true, files come before
        /// folders. Inside each group, full names run in descending order ignoring case.
        /// </summary>
        protected virtual List<FileSystemInfo> GetElements(string path, bool invert)
        {
            var queue = new Queue<DirectoryInfo>();
            queue.Enqueue(new DirectoryInfo(path));

            var elements = new List<FileSystemInfo>();

            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                // A failure drops only the entries of this one folder, and folders already queued
                // are still walked. The logged arguments are the starting path and invert, not the
                // folder that failed.
                try
                {
                    if (current.Exists)
                    {
                        var elementArray = current.GetFileSystemInfos();
                        foreach (var it in elementArray )
                        {
                            if (it is DirectoryInfo)
                            {
                                // Subfolders are queued so their contents are read in a later
                                // round; the folder itself is still added to the result below.
                                queue.Enqueue(it as DirectoryInfo);
                            }
                            elements.Add(it);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Bei Fehleren, einfach das Element nicht liefern, dafür ist die Backlegacy ja da !!!
                    LocalLogger.Catch(e, path, invert);
                }
            }

            // Elements of the same kind are ordered by name alone, and mixed kinds by kind alone.
            // Example: with invert true, s\f.txt sorts before s\d because files come first. Among
            // files, s\b.txt sorts before s\a.txt.
            elements.Sort((x, y) =>
            {
                int result = 0;
                if (x.GetType() == y.GetType())
                {
                    // Negating the comparison gives descending order. A longer name sharing a
                    // prefix compares greater, so s\a\b sorts ahead of its parent s\a.
                    result = -string.Compare(x.FullName, y.FullName, StringComparison.OrdinalIgnoreCase);
                }
                else if (x is DirectoryInfo && !(y is DirectoryInfo))
                {
                    result = invert ? 1 : -1;
                }
                else if (!(x is DirectoryInfo) && y is DirectoryInfo)
                {
                    result = invert ? -1 : 1;
                }
                return result;
            });

            return elements;
        }

        /// <summary>
        /// Throws ArgumentException when path, combined with share, resolves outside the share
        /// root, so segments such as .. cannot reach other folders. Both sides are made absolute
        /// and stripped of trailing separators, then compared ignoring case. Path.Combine returns
        /// path alone when it is rooted, so an absolute path is checked as given. A null or empty
        /// share is resolved as the current directory. Example: share \\srv\s with ..\t gives
        /// \\srv\t, which fails and throws; sub\x gives \\srv\s\sub\x and passes.
        /// </summary>
        private static void EnsureInsideShare(string share, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(share) ? "." : share)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string combined = Path.Combine(share ?? string.Empty, path);
            string full = Path.GetFullPath(combined.Length == 0 ? "." : combined)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Appending a separator to the root keeps a sibling such as \\srv\s2 from passing as a
            // prefix match of \\srv\s.
            if (!string.Equals(full, root, StringComparison.OrdinalIgnoreCase) &&
                !full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Pfad liegt ausserhalb des Shares.", "path");
            }
        }

        /// <summary>
        /// Makes every share after the first match the first below basePath. Elements are paired by
        /// their path relative to each share root. Returns OK once the reference share could be
        /// opened, even when single target shares failed, because their errors are only logged.
        /// Returns Invalid when connecting to the reference share throws.
        /// </summary>
        private ErrorCode MirrorShares(string basePath, List<ShareDO> shares)
        {
            LocalLogger.Enter(basePath, shares);
            ErrorCode ret = ErrorCode.Invalid;

            try
            {
                // The reference connection stays open for the whole loop, because copying reads
                // from the reference share while a target connection is open as well.
                using (UncCredentials userCredentials = new UncCredentials(
                    shares[0].Share,
                    shares[0].Username,
                    shares[0].Domain,
                    shares[0].Password))
                {
                    List<FileSystemInfo> refShareElements = GetElements(Path.Combine(shares[0].Share, basePath), false);
                    Dictionary<string, FileSystemInfo> refElements = new Dictionary<string, FileSystemInfo>();

                    string relativePath;

                    foreach (var element in refShareElements)
                    {
                        // The share string is removed from the full name and separators are
                        // trimmed. Example: share \\srv\a and element \\srv\a\docs\x.txt give key
                        // docs\x.txt, the same key a target share builds for its copy.
                        relativePath = element.FullName.Replace(shares[0].Share, "");
                        relativePath = relativePath.Trim(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                        refElements[relativePath] = element;
                    }
                    
                    // Index 0 is the reference, so targets start at 1. Each target has its own
                    // connection and try block, so one unreachable share does not stop the others.
                    for(int i = 1; i < shares.Count; i++)
                    {
                        ShareDO share = shares[i];
                        try
                        {
                            using (UncCredentials userCredentials2 = new UncCredentials(
                                share.Share,
                                share.Username,
                                share.Domain,
                                share.Password))
                            {
                                // With invert true, the target list holds files before folders and
                                // children before their parents.
                                List<FileSystemInfo> shareElements = GetElements(Path.Combine(share.Share, basePath), true);
                                Dictionary<string, FileSystemInfo> elements = new Dictionary<string, FileSystemInfo>();

                                foreach (var element in shareElements)
                                {
                                    relativePath = element.FullName.Replace(share.Share, "");
                                    relativePath = relativePath.Trim(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                                    elements[relativePath] = element;
                                }

                                // update elements
                                foreach (var kvp in refElements)
                                {
                                    // Only files are compared; a folder present on both sides is
                                    // left as it is.
                                    if (elements.ContainsKey(kvp.Key))
                                    {
                                        // Fall: Datei in Referenzshare ist in anderem share auch vorhanden
                                        if (kvp.Value is FileInfo)
                                        {
                                            try
                                            {
                                                FileInfo targetElement = elements[kvp.Key] as FileInfo;
                                                // A file counts as changed when attributes, creation
                                                // time, last write time or length differ. It is then
                                                // deleted and its key removed, so the check below
                                                // treats it as missing and copies it again. Example:
                                                // reference length 10 against target length 8 leads
                                                // to delete, then copy.
                                                if (kvp.Value.Attributes != targetElement.Attributes ||
                                                    kvp.Value.CreationTime != targetElement.CreationTime ||
                                                    kvp.Value.LastWriteTime != targetElement.LastWriteTime ||
                                                    (kvp.Value as FileInfo).Length != targetElement.Length)
                                                {
                                                    targetElement.Delete();
                                                    elements.Remove(kvp.Key);
                                                }
                                            }
                                            catch (System.Exception e)
                                            {
                                                LocalLogger.Catch(e, basePath, shares);
                                            }
                                        }
                                    }
                                    // Reached both for entries the target never had and for files
                                    // just deleted above.
                                    if (!elements.ContainsKey(kvp.Key))
                                    {
                                        // Fall: Datei in Referenzshare ist in anderem share garnicht (mehr) vorhanden
                                        string destPath = kvp.Value.FullName.Replace(shares[0].Share, share.Share);
                                        try
                                        {
                                            if (kvp.Value is DirectoryInfo)
                                            {
                                                // CreateDirectory also creates missing parent
                                                // folders and does nothing if the folder already
                                                // exists.
                                                Directory.CreateDirectory(destPath);
                                            }
                                            else
                                            {
                                                // File.Copy without overwrite fails on an existing
                                                // target, which is why a changed file is deleted
                                                // first. Both timestamps are then taken from the
                                                // reference, so the next comparison finds the copy
                                                // equal.
                                                File.Copy(kvp.Value.FullName, destPath);
                                                File.SetCreationTime(destPath, kvp.Value.CreationTime);
                                                File.SetLastWriteTime(destPath, kvp.Value.LastWriteTime);
                                            }
                                        }
                                        catch (System.Exception e)
                                        {
                                            // Bei Fehleren muessen diese komplett ignoriert werden
                                            // hierfeur ist die BackLegacy da
                                            LocalLogger.Catch(e, basePath, shares);
                                        }
                                    }
                                }

                                // delete old elements
                                foreach (var element in elements)
                                {
                                    // Anything on the target without a matching key in the
                                    // reference is removed. DirectoryInfo.Delete without arguments
                                    // removes only empty folders.
                                    if (!refElements.ContainsKey(element.Key))
                                    {
                                        try
                                        {
                                            element.Value.Delete();
                                        }
                                        catch (System.Exception e)
                                        {
                                            LocalLogger.Catch(e, basePath, shares);
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Da dieser Share nicht auf den Server zugegriffen werden kann,
                            // wird keine genaue Fehlerbehandlung implementiert
                            // Die BackLegacy greift hier ggf.dieser Share wurde Falsch konfiguriert
                            // oder der Server gerade nicht erreichbar ist.
                            LocalLogger.Catch(e, basePath, shares);
                        }
                    }
                }

                // Reached even when some target shares failed, since those errors were caught
                // inside the loop.
                ret = ErrorCode.OK;
            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, basePath, shares);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", basePath, shares);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, basePath, shares);
            return ret;
        }
#endregion
#region Zu verarbeitende Methoden
        /// <summary>
        /// Creates the entry through the base class, then the folder on every share in list order.
        /// The first share that does not return OK aborts with InvalidOperationException, and
        /// folders already made on earlier shares stay in place.
        /// </summary>
        protected override IDataStorageEntry CreateDirectoryEntry(string path)
        {
            IDataStorageEntry entry = base.CreateDirectoryEntry(path);
            List<ShareDO> shares = GetShareData();
            foreach (ShareDO shareData in shares)
            {
                if (CreateDirectoryOnShare(shareData, path) != ErrorCode.OK)
                {
                    throw new InvalidOperationException("Konnte Verzeichnis nicht anlegen.");
                }
            }
            return entry;
        }
        
        /// <summary>
        /// Returns a flat, recursive list of all files and folders under path on the first share,
        /// after bringing the other shares in line with it. Entries stays null unless the result is
        /// OK. With zero shares the result is Invalid. With one share nothing is mirrored. With
        /// more shares, a failed mirror also skips the listing.
        /// </summary>
        public override ErrorCode ListEntries(String path, out IList<IDataStorageEntry> entries)
        {
            LocalLogger.Enter(path, null);

            ErrorCode ret = ErrorCode.Invalid;
            entries = null;

            try
            {
                List<ShareDO> shares = GetShareData();

                // Every share is checked before any access, so a path escaping any one of them
                // ends in the catch with Invalid and nothing is mirrored.
                foreach (ShareDO checkedShare in shares)
                {
                    EnsureInsideShare(checkedShare.Share, path);
                }

                if (shares.Count == 0)
                {
                    ret = ErrorCode.Invalid;
                }
                else if (shares.Count == 1)
                {
                    ret = ErrorCode.OK;
                }
                else if (shares.Count > 1)
                {
                    ret = MirrorShares(path, shares);
                }

                if (ret == ErrorCode.OK)
                {
                    ShareDO shareData = shares[0];

                    // Turned into platform separators so the physical path uses a single separator
                    // style.
                    path = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                    var physicalPath = Path.Combine(shareData.Share, path);

                    using (UncCredentials userCredentials = new UncCredentials(shareData.Share, shareData.Username, shareData.Domain, shareData.Password))
                    {
                        var queue = new Queue<DirectoryInfo>();
                        queue.Enqueue(new DirectoryInfo(physicalPath));

                        entries = new List<IDataStorageEntry>();

                        while (queue.Count > 0)
                        {
                            var folder = queue.Dequeue();
                            if (folder.Exists)
                            {
                                System.IO.FileSystemInfo[] files = folder.GetFileSystemInfos();
                                foreach (System.IO.FileSystemInfo file in files)
                                {
                                    var entry = new DataStorageEntryDO();
                                    // Names are relative to the share root and use forward
                                    // slashes: for share \\srv\a and file \\srv\a\docs\x.txt the
                                    // name is docs/x.txt.
                                    entry.Name = file.FullName.Replace(shareData.Share, "");
                                    entry.Name = entry.Name.Trim(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                                    entry.Name = entry.Name.Replace(Path.DirectorySeparatorChar, '/');
                                    entry.Date = file.LastWriteTime;
                                    if (file is DirectoryInfo)
                                    {
                                        entry.Type = DataStorageEntryType.Folder;
                                        // Folders are queued as well, so the listing descends into
                                        // every level below path.
                                        queue.Enqueue(file as DirectoryInfo);
                                    }
                                    else if (file is FileInfo)
                                    {
                                        entry.Type = DataStorageEntryType.File;
                                        // Length is set only for files; folder entries keep the
                                        // default.
                                        entry.Length = (file as FileInfo).Length;
                                    }

                                    // The as cast yields null when remoteProxy does not implement
                                    // IDataStorageRemoteActions.
                                    entry.RemoteActions = remoteProxy as IDataStorageRemoteActions;
                                    entries.Add(entry);
                                }
                            }
                        }
                    }

                    ret = ErrorCode.OK;
                }
            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, path, null);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, null);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, path, null);

            return ret;
        }

        /// <summary>
        /// Deletes the entry on every share in list order and stops at the first share that fails.
        /// Shares before it are already changed and are not restored. An empty share list returns
        /// Invalid.
        /// </summary>
        public override ErrorCode DeleteEntry(IDataStorageEntry entry)
        {
            LocalLogger.Enter(entry);

            ErrorCode ret = ErrorCode.Invalid;

            try
            {
                // Names from ListEntries use forward slashes, which are turned into platform
                // separators here.
                var path = entry.Name.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                List<ShareDO> shares = GetShareData();

                foreach (ShareDO shareData in shares)
                {
                    ret = DeleteEntryOnShare(shareData, path);
                    if (ret != ErrorCode.OK)
                    {
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, entry);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", entry);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, entry);

            return ret;
        }

        /// <summary>
        /// Reads from the first share that returns OK, so later shares only serve when earlier ones
        /// fail. Both ret and readBytes come from the last share tried. With no shares, the result
        /// is Invalid and readBytes stays -1.
        /// </summary>
        public override ErrorCode GetBlock(string path, long fileOffset, out int readBytes, byte[] buffer, int offset, int count)
        {
            LocalLogger.Enter(path, fileOffset, null, buffer, offset, count);

            ErrorCode ret = ErrorCode.Invalid;
            readBytes = -1;

            try
            {
                List<ShareDO> shares = GetShareData();

                foreach (ShareDO shareData in shares)
                {
                    bool blockFlag = false;
                    ret = GetBlockFromShare(shareData, path, fileOffset, out readBytes, buffer, offset, count, out blockFlag);
                    if (ret == ErrorCode.OK)
                    {
                        break;
                    }
                }

            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, path, fileOffset, null, buffer, offset, count);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, fileOffset, null, buffer, offset, count);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, path, fileOffset, null, buffer, offset, count);
            return ret;
        }


        /// <summary>
        /// Takes the length from the first share that returns OK. With no shares, the result is
        /// Invalid and length stays -1.
        /// </summary>
        public override ErrorCode GetLength(string path, out long length)
        {
            LocalLogger.Enter(path, null);

            ErrorCode ret = ErrorCode.Invalid;
            length = -1;

            try
            {
                List<ShareDO> shares = GetShareData();

                foreach (ShareDO shareData in shares)
                {
                    ret = GetLengthFromShare(shareData, path, out length);
                    if (ret == ErrorCode.OK)
                    {
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, path, null);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, null);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, path, null);

            return ret;
        }

        /// <summary>
        /// Writes the same block to every share in order. A failure stops at that share, so earlier
        /// shares already hold the new data and later ones do not. An empty share list returns
        /// Invalid.
        /// </summary>
        public override ErrorCode PutBlock(string path, long fileOffset, byte[] buffer, int offset, int count)
        {
            LocalLogger.Enter(path, fileOffset, buffer, offset, count);

            ErrorCode ret = ErrorCode.Invalid;

            try
            {
                List<ShareDO> shares = GetShareData();

                foreach (ShareDO shareData in shares)
                {
                    ret = PutBlockToShare(shareData, path, fileOffset, buffer, offset, count);
                    if (ret != ErrorCode.OK)
                    {
                        break;
                    }
                }

            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, path, fileOffset, buffer, offset, count);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, fileOffset, buffer, offset, count);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, path, fileOffset, buffer, offset, count);
            return ret;
        }

        /// <summary>
        /// Applies the length to every share in order and stops at the first failure, leaving
        /// earlier shares changed.
        /// </summary>
        public override ErrorCode SetLength(string path, long length)
        {
            LocalLogger.Enter(path, length);

            ErrorCode ret = ErrorCode.Invalid;

            try
            {
                List<ShareDO> shares = GetShareData();

                foreach (ShareDO shareData in shares)
                {
                    ret = SetLengthOnShare(shareData, path, length);
                    if (ret != ErrorCode.OK)
                    {
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, path, length);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, length);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, path, length);

            return ret;
        }

        /// <summary>
        /// Aktion am Block mit der Adresse path anstossen.
        /// IDataStorageEntryExtended.TriggerRemoteAction fuer 0x80000005/set/0x00000012 dient
        /// zum setzen des Block-Kontroll-Bytes(BlockControl-Byte).
        /// </summary>
        /// <param name="path">Addresse (Name)des Blocks relativ zum Root (DataStorage of DataStorageEntry)</param>
        /// <param name="args">optionale Parameter</param>
        /// <returns>Ergebnis der Operation aus den definierten ErrorCodes</returns>
        public override ErrorCode TriggerRemoteAction(string path, params object[] args)
        {
            LocalLogger.Enter(path, args);

            ErrorCode ret = ErrorCode.Invalid;

            try
            {
                // TryGetValue overwrites this value in every case; when the key is missing it sets
                // the default value.
                DateTime triggeredTime = System.DateTime.Now;

                // Only paths with a stored time in dateTimeDict are acted on; for any other path
                // the result stays Invalid. The stored time is then written to every share until
                // one fails.
                if (dateTimeDict.TryGetValue(path, out triggeredTime))
                {
                    List<ShareDO> shares = GetShareData();

                    foreach (ShareDO shareData in shares)
                    {
                        ret = SetTriggeredTimeOnShare(shareData, path, triggeredTime);
                        if (ret != ErrorCode.OK)
                        {
                            break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LocalLogger.Catch(e, path, args);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, args);
                ret = ErrorCode.Invalid;
            }

            LocalLogger.Leave(ret, path, args);

            return ret;
        }
#endregion
    }
}
