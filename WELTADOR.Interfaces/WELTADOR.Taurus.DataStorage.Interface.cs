/*
 * Defines a file-and-directory data store whose implementations are remote objects. Entries are
 * listed, created and deleted by '/'-separated path, and file contents are read and written in
 * blocks at a file offset. DataStorageEntryDO is the serializable entry passed between the sides
 * and can carry a handle for remote actions. DataStorageErrorCode derives the store's error codes
 * from its class name and local numbers. Its static constructor registers the type with ErrorCode
 * once those codes exist.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataStorage.Interface
{
    #region Enums

    /// <summary>
    /// Art eines Eintrags. Directory und Folder sind dasselbe (ein Verzeichnis).
    /// </summary>
    public enum DataStorageEntryType
    {
        File = 0,

        Directory = 1,
        /// <summary>
        /// Has the same value as Directory, so an entry with value 1 matches either name.
        /// </summary>
        Folder = Directory,
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Eintrag (Datei oder Verzeichnis) eines Datenspeichers; Name ist der Pfad mit '/'.
    /// </summary>
    public interface IDataStorageEntry
    {
        string Name { get; }
        DateTime Date { get; }
    }

    /// <summary>
    /// Aktionen, die ein Datenspeicher auf der Gegenseite anstoßen kann.
    /// </summary>
    public interface IDataStorageRemoteActions
    {
        ErrorCode TriggerRemoteAction(string path, params object[] args);
    }

    /// <summary>
    /// Datenspeicher mit Dateien und Verzeichnissen. Implementierungen sind Remote-Objekte.
    /// </summary>
    public interface IDataStorage
    {
        string Name { get; }

        ErrorCode CreateEntry(string path, DataStorageEntryType type, out IDataStorageEntry entry);
        ErrorCode DeleteEntry(IDataStorageEntry entry);
        ErrorCode ListEntries(string path, out IList<IDataStorageEntry> entries);
        ErrorCode GetFreeSpace(out long space);
        ErrorCode GetLength(string path, out long length);
        ErrorCode SetLength(string path, long length);
        /// <summary>
        /// readBytes gives how many of the count bytes from fileOffset were written into buffer,
        /// starting at offset; [In, Out] marks the buffer to be marshaled back to the caller once
        /// filled.
        /// </summary>
        ErrorCode GetBlock(string path, long fileOffset, out int readBytes, [In, Out] byte[] buffer, int offset, int count);
        ErrorCode PutBlock(string path, long fileOffset, byte[] buffer, int offset, int count);
        ErrorCode SetDate(string path, DateTime date);
    }

    #endregion

    #region Data objects

    [Serializable]
    public class DataStorageEntryDO : IDataStorageEntry
    {
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public DataStorageEntryType Type { get; set; }

        /// <summary>Länge in Bytes (nur bei Dateien).</summary>
        public long Length { get; set; }

        public IDataStorageRemoteActions RemoteActions { get; set; }
    }

    #endregion

    #region Error codes

    public class DataStorageErrorCode
    {
        /// <summary>
        /// Must stay above the codes because static initializers run in text order. Placed below
        /// them, it would reset the type that CreateErrorCode had just found to null, and the
        /// static constructor would then fail on classType.Name.
        /// </summary>
        private static Type classType = null;

        public static readonly ErrorCode FileNotFound = (ErrorCode)CreateErrorCode(0);
        public static readonly ErrorCode InsufficientStorageSpace = (ErrorCode)CreateErrorCode(1);

        static DataStorageErrorCode()
        {
            ErrorCode.RegisterType(classType, classType.Name);
        }

        private static int CreateErrorCode(int errorCode)
        {
            if (classType == null)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                classType = method.ReflectedType;
            }
            // Local numbers 0 and 1 become FileNotFound and InsufficientStorageSpace, each made
            // absolute against this class's name.
            return ErrorCode.GetAbsoluteErrorNumber(classType.Name, errorCode);
        }
    }

    #endregion
}
