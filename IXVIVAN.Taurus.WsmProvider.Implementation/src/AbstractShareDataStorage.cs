/*
 * Implements the share-based part of a data storage. It asks the agent, through the data
 * procurement cache, for network shares and their logins. It then creates directories, reads,
 * writes, sizes, deletes and timestamps files below them. Entry names with forward slashes become
 * physical paths below the share that the caller passes to each helper. Derived classes implement
 * the abstract IDataStorage members, and CreateEntry depends on their SetLength. The file helpers
 * catch every exception and return ErrorCode.Invalid, and missing files give
 * DataStorageErrorCode.FileNotFound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataStorage.Interface;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// <summary>
    /// Grundklasse der Datenspeicher auf den Netzlaufwerken des IspiAgentService: holt die
    /// Netzlaufwerke vom Agenten und liest und schreibt Dateien darauf
    /// </summary>
    public abstract class AbstractShareDataStorage
    {
        #region ShareDO
        /// <summary>
        /// Ein Netzlaufwerk mit den Anmeldedaten dafür
        /// </summary>
        public class ShareDO
        {
            public string Share { get; set; }
            public string Username { get; set; }
            public string Domain { get; set; }
            public string Password { get; set; }
        }
        #endregion

        #region members
        /// <summary>
        /// Agenten-Operationen, die die Netzlaufwerke liefern; das erste ist die Referenz
        /// </summary>
        private static readonly string[] SHAREOPERATIONS = { "getKsdShare", "getAntaresTransferShare" };

        protected readonly IDataProcurementProvider provider;
        /// <summary>
        /// GetShareData asks this cache anew on every call; no share list is kept in this class.
        /// </summary>
        protected readonly IDataProcurementCache dpCacheInstance;

        /// <summary>
        /// Remoting-Proxy des Datenspeichers, den die Einträge als RemoteActions tragen
        /// </summary>
        protected readonly IDataStorage remoteProxy;

        /// <summary>
        /// Mit SetDate gesetzte Zeiten je Pfad, die TriggerRemoteAction auf die Shares schreibt
        /// </summary>
        protected ThreadSafeDictionary<string, DateTime> dateTimeDict = new ThreadSafeDictionary<string, DateTime>();
        #endregion

        #region ctor
        /// <summary>
        /// Stores the three references as given; nothing is checked or queried here, so shares are
        /// first fetched when a method calls GetShareData.
        /// </summary>
        protected AbstractShareDataStorage(IDataProcurementProvider prov, IDataProcurementCache cache, IDataStorage remoteProxy)
        {
            this.provider = prov;
            this.dpCacheInstance = cache;
            this.remoteProxy = remoteProxy;
        }
        #endregion

        #region Hilfsmethoden
        /// <summary>
        /// Liefert die Netzlaufwerke des Agenten, in der Reihenfolge von SHAREOPERATIONS
        /// </summary>
        protected List<ShareDO> GetShareData()
        {
            LocalLogger.Enter();
            var shares = new List<ShareDO>();

            // Each operation yields at most one share. One that fails is logged and skipped, so
            // the list has zero to two entries and keeps the SHAREOPERATIONS order only among
            // those present.
            foreach (string operation in SHAREOPERATIONS)
            {
                UncLink link = null;
                // A share counts only when the call returns OK and gives a non-empty UNC path;
                // username and password may still be null at this point.
                if (dpCacheInstance.Execute(out link, "IspiAgentService", operation) == ErrorCode.OK &&
                    link != null && !String.IsNullOrEmpty(link.uncPath))
                {
                    // Benutzername im Format DOMAIN\user
                    string user = link.username ?? String.Empty;
                    // Example: "DOM\svc" gives index 3, Domain "DOM" and Username "svc". "svc"
                    // alone gives index -1, an empty Domain and, through Substring(0), the whole
                    // name.
                    int index = user.IndexOf('\\');

                    var share = new ShareDO();
                    share.Share = link.uncPath;
                    share.Domain = index < 0 ? String.Empty : user.Substring(0, index);
                    share.Username = user.Substring(index + 1);
                    share.Password = link.password;
                    shares.Add(share);
                }
                else
                {
                    LocalLogger.Log(LogLevel.Warning, String.Format("Kein Netzlaufwerk von {0}", operation));
                }
            }

            LocalLogger.Leave(shares);
            return shares;
        }

        /// <summary>
        /// Physischer Pfad eines Eintrags (Name mit '/') auf dem Netzlaufwerk
        /// </summary>
        private static string GetPhysicalPath(ShareDO share, string path)
        {
            // The alternate separator becomes the platform separator, and the leading one is
            // trimmed. Path.Combine returns a rooted second argument unchanged and would otherwise
            // drop the share. Share S with "/dir/a.bin" gives S joined with "dir" and "a.bin".
            return Path.Combine(share.Share, path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar)
                .TrimStart(Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Erzeugt den Eintrag für ein Verzeichnis; abgeleitete Klassen legen es auf den Shares an
        /// </summary>
        protected virtual IDataStorageEntry CreateDirectoryEntry(string path)
        {
            // Only builds the entry: its name is the given path and its date the current time, not
            // a time read from disk.
            var entry = new DataStorageEntryDO();
            entry.Name = path;
            entry.Date = DateTime.Now;
            entry.Type = DataStorageEntryType.Directory;
            // RemoteActions is null when the proxy does not implement IDataStorageRemoteActions,
            // because of the as cast.
            entry.RemoteActions = remoteProxy as IDataStorageRemoteActions;
            return entry;
        }

        /// <summary>
        /// Creates the directory and any missing parents below the share, and an existing directory
        /// is not an error. There is no null check on share here, so a null share ends in the catch
        /// and returns Invalid.
        /// </summary>
        protected ErrorCode CreateDirectoryOnShare(ShareDO share, string path)
        {
            LocalLogger.Enter(share, path);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                // The UncCredentials object lives only for the using block, which is disposed even
                // when the file call throws; the other helpers follow the same pattern.
                using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                {
                    Directory.CreateDirectory(GetPhysicalPath(share, path));
                }
                ret = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path);
            return ret;
        }

        protected ErrorCode DeleteEntryOnShare(ShareDO share, string path)
        {
            LocalLogger.Enter(share, path);
            // FileNotFound stays the result when share is null or the path is neither a file nor a
            // directory.
            ErrorCode ret = DataStorageErrorCode.FileNotFound;
            try
            {
                if (share != null)
                {
                    using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                    {
                        string fullPath = GetPhysicalPath(share, path);
                        if (File.Exists(fullPath))
                        {
                            File.Delete(fullPath);
                            ret = ErrorCode.OK;
                        }
                        else if (Directory.Exists(fullPath))
                        {
                            // The recursive delete removes the directory with its whole content.
                            Directory.Delete(fullPath, true);
                            ret = ErrorCode.OK;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path);
            return ret;
        }

        /// <summary>
        /// Liest einen Block; remove meldet, dass die Datei zu Ende gelesen ist oder fehlt
        /// </summary>
        protected ErrorCode GetBlockFromShare(ShareDO share, string path, long fileOffset, out int readBytes, byte[] buffer, int offset, int count, out bool remove)
        {
            LocalLogger.Enter(share, path, fileOffset, buffer, offset, count);
            ErrorCode ret = DataStorageErrorCode.FileNotFound;
            // The values -1 and true are what the caller sees whenever nothing was read: on a null
            // share, a missing file, or an exception before the read.
            readBytes = -1;
            remove = true;
            try
            {
                if (share != null)
                {
                    using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                    {
                        string fullPath = GetPhysicalPath(share, path);
                        if (File.Exists(fullPath))
                        {
                            using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                stream.Seek(fileOffset, SeekOrigin.Begin);
                                // Read may return fewer than count bytes, and returns 0 when
                                // fileOffset is at or past the end.
                                readBytes = stream.Read(buffer, offset, count);
                                // Example: a 10-byte file read at fileOffset 6 with count 8 gives
                                // readBytes 4 and position 10, so remove is true. At fileOffset 0
                                // with count 4 the position is 4 and remove is false.
                                remove = stream.Position >= stream.Length;
                            }
                            ret = ErrorCode.OK;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path, fileOffset, buffer, offset, count);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path, fileOffset, buffer, offset, count);
            return ret;
        }

        protected ErrorCode GetLengthFromShare(ShareDO share, string path, out long length)
        {
            LocalLogger.Enter(share, path);
            ErrorCode ret = DataStorageErrorCode.FileNotFound;
            // length stays -1 unless the file exists; a directory at the path is not a file for
            // FileInfo and gives FileNotFound.
            length = -1L;
            try
            {
                if (share != null)
                {
                    using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                    {
                        var file = new FileInfo(GetPhysicalPath(share, path));
                        if (file.Exists)
                        {
                            length = file.Length;
                            ret = ErrorCode.OK;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path);
            return ret;
        }

        protected ErrorCode PutBlockToShare(ShareDO share, string path, long fileOffset, byte[] buffer, int offset, int count)
        {
            LocalLogger.Enter(share, path, fileOffset, buffer, offset, count);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                using (var stream = new FileStream(GetPhysicalPath(share, path), FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                {
                    stream.Seek(fileOffset, SeekOrigin.Begin);
                    stream.Write(buffer, offset, count);
                }
                ret = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path, fileOffset, buffer, offset, count);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path, fileOffset, buffer, offset, count);
            return ret;
        }

        protected ErrorCode SetLengthOnShare(ShareDO share, string path, long length)
        {
            LocalLogger.Enter(share, path, length);
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                using (var stream = new FileStream(GetPhysicalPath(share, path), FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                {
                    // SetLength cuts the file or extends it, and the file is created first if
                    // missing; a length of 0 empties an existing file.
                    stream.SetLength(length);
                }
                ret = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path, length);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path, length);
            return ret;
        }

        /// <summary>
        /// Schreibt die mit SetDate gesetzte Zeit als Änderungszeit des Eintrags
        /// </summary>
        protected ErrorCode SetTriggeredTimeOnShare(ShareDO share, string path, DateTime time)
        {
            LocalLogger.Enter(share, path, time);
            // Sets the last write time on a file, or failing that on a directory at the path;
            // otherwise the result stays FileNotFound.
            ErrorCode ret = DataStorageErrorCode.FileNotFound;
            try
            {
                if (share != null)
                {
                    using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                    {
                        string fullPath = GetPhysicalPath(share, path);
                        if (File.Exists(fullPath))
                        {
                            File.SetLastWriteTime(fullPath, time);
                            ret = ErrorCode.OK;
                        }
                        else if (Directory.Exists(fullPath))
                        {
                            Directory.SetLastWriteTime(fullPath, time);
                            ret = ErrorCode.OK;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, share, path, time);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, share, path, time);
            return ret;
        }
        #endregion

        #region IDataStorage Members
        /// <summary>
        /// Legt ein Verzeichnis an oder eine leere Datei, deren Daten mit PutBlock folgen
        /// </summary>
        public virtual ErrorCode CreateEntry(string path, DataStorageEntryType type, out IDataStorageEntry entry)
        {
            LocalLogger.Enter(path, type);
            ErrorCode ret = ErrorCode.Invalid;
            entry = null;
            try
            {
                // File is the only type that touches the share here, through the abstract
                // SetLength with length 0; every other type value takes the directory branch.
                if (type == DataStorageEntryType.File)
                {
                    ret = SetLength(path, 0);
                    // The entry is built only when SetLength returned OK; otherwise entry stays
                    // null and SetLength's error code is returned.
                    if (ret == ErrorCode.OK)
                    {
                        var fileEntry = new DataStorageEntryDO();
                        fileEntry.Name = path;
                        fileEntry.Date = DateTime.Now;
                        fileEntry.Type = DataStorageEntryType.File;
                        fileEntry.RemoteActions = remoteProxy as IDataStorageRemoteActions;
                        entry = fileEntry;
                    }
                }
                else
                {
                    // CreateDirectoryEntry returns no error code, so only an exception from it
                    // turns this branch into Invalid.
                    entry = CreateDirectoryEntry(path);
                    ret = ErrorCode.OK;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, path, type);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", path, type);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, path, type);
            return ret;
        }

        /// <summary>
        /// Der kleinste freie Platz der Laufwerke, auf denen die Shares liegen
        /// </summary>
        public virtual ErrorCode GetFreeSpace(out long space)
        {
            LocalLogger.Enter();
            ErrorCode ret = ErrorCode.Invalid;
            // space starts at long.MaxValue so the first ready drive sets it through Math.Min. If
            // no share maps to a ready drive, the result stays Invalid and space stays
            // long.MaxValue.
            space = long.MaxValue;
            try
            {
                // The drive list is read once and matched against every share.
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (ShareDO share in GetShareData())
                {
                    using (new UncCredentials(share.Share, share.Username, share.Domain, share.Password))
                    {
                        // The drive is the one whose root is the longest start of the share path
                        string fullPath = Path.GetFullPath(share.Share);
                        DriveInfo shareDrive = null;
                        foreach (DriveInfo drive in drives)
                        {
                            string root = drive.RootDirectory.FullName;
                            // The comparison ignores case; for example, full path "D:\data\x" with
                            // roots "C:\" and "D:\" picks D.
                            if (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) &&
                                (shareDrive == null || root.Length > shareDrive.RootDirectory.FullName.Length))
                            {
                                shareDrive = drive;
                            }
                        }

                        // A share with no matching root, or whose drive is not ready, is skipped
                        // without changing space.
                        if (shareDrive != null && shareDrive.IsReady)
                        {
                            space = Math.Min(space, shareDrive.AvailableFreeSpace);
                            ret = ErrorCode.OK;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception on any share ends the loop and returns Invalid, while space keeps
                // the minimum found before it.
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, space);
            return ret;
        }

        /// <summary>
        /// Merkt die Zeit vor; TriggerRemoteAction schreibt sie auf die Shares, wenn die Datei
        /// fertig übertragen ist
        /// </summary>
        public virtual ErrorCode SetDate(string path, DateTime date)
        {
            LocalLogger.Enter(path, date);
            // Only records the time; a later call for the same path overwrites it, and nothing on
            // the share changes here.
            dateTimeDict[path] = date;
            LocalLogger.Leave(ErrorCode.OK, path, date);
            return ErrorCode.OK;
        }

        /// <summary>
        /// Derived classes implement the rest of IDataStorage. CreateEntry calls SetLength, so a
        /// File entry exists only as far as that implementation creates it.
        /// </summary>
        public abstract ErrorCode ListEntries(string path, out IList<IDataStorageEntry> entries);

        public abstract ErrorCode DeleteEntry(IDataStorageEntry entry);

        public abstract ErrorCode GetBlock(string path, long fileOffset, out int readBytes, byte[] buffer, int offset, int count);

        public abstract ErrorCode GetLength(string path, out long length);

        public abstract ErrorCode PutBlock(string path, long fileOffset, byte[] buffer, int offset, int count);

        public abstract ErrorCode SetLength(string path, long length);

        public abstract ErrorCode TriggerRemoteAction(string path, params object[] args);
        #endregion
    }
}
