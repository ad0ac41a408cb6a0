/*
 * Each test copies the agent's data, makes the two share folders and seeds files on them where
 * needed. It then starts the TDSServer and agent StandInProcess instances and the program, drives
 * the platform's ISISShareDataStorage, and checks the share folders directly on disk. Writes reach
 * both shares, and listing the root mirrors the reference share onto the other. Under SWTONLINE
 * the newest copy on either share is read and nothing is mirrored. Paths that leave a share are
 * refused with Invalid, and missing files give FileNotFound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WELTADOR.Common;
using WELTADOR.Taurus.DataStorage.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The WSM provider's data storage on the agent stand-in's two shares, used from this
    /// process through the platform.
    /// </summary>
    public class ShareDataStorageTests
    {
        /// <summary>
        /// The share folders of a copy of the agent's data: the reference share (getKsdShare) and
        /// the other one (getAntaresTransferShare).
        /// </summary>
        private static string[] Shares(string data)
        {
            // shares[0] is the reference share and shares[1] the other. Both exist before the
            // agent starts, so an empty share is already there; the last test calls this only for
            // that effect.
            string[] shares = { Path.Combine(data, "agent", "shares", "ksd"), Path.Combine(data, "agent", "shares", "transfer") };
            foreach (string share in shares)
                Directory.CreateDirectory(share);
            return shares;
        }

        private static IDataStorage WsmStorage(ITaurusPlatform platform)
        {
            IList<IDataStorage> storages;
            Assert.Equal(ErrorCode.OK, platform.GetDataStorageList(out storages));
            return storages.Single(s => s.Name == "ISISShareDataStorage");
        }

        private static void WriteFile(string path, string text, DateTime date)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            // Set after the write, which would otherwise leave the current time as the file's
            // date; the listing tests compare these dates.
            File.SetLastWriteTime(path, date);
        }

        [Fact]
        public void FilesAndFoldersAreWrittenReadAndDeletedOnBothShares()
        {
            string data = WsmProviderTests.CopyAgentData();
            string[] shares = Shares(data);
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(data, "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDataStorage storage = WsmStorage(program.Platform());

                IDataStorageEntry folder, file;
                // Names are relative to the share root and use forward slashes; the folder is
                // created before the file inside it.
                Assert.Equal(ErrorCode.OK, storage.CreateEntry("docs", DataStorageEntryType.Folder, out folder));
                Assert.Equal(ErrorCode.OK, storage.CreateEntry("docs/a.txt", DataStorageEntryType.File, out file));
                byte[] text = Encoding.UTF8.GetBytes("Hallo Welt");
                Assert.Equal(ErrorCode.OK, storage.PutBlock("docs/a.txt", 0, text, 0, text.Length));
                foreach (string share in shares)
                    Assert.Equal("Hallo Welt", File.ReadAllText(Path.Combine(share, "docs", "a.txt")));

                // The block comes back into the caller's buffer at the given offset.
                byte[] buffer = new byte[8];
                int read;
                // File offset 6, buffer offset 2, count 6. Hallo Welt has 10 bytes, so only 4
                // remain from offset 6: read is 4, and Welt fills buffer[2] to buffer[5].
                Assert.Equal(ErrorCode.OK, storage.GetBlock("docs/a.txt", 6, out read, buffer, 2, 6));
                Assert.Equal(4, read);
                Assert.Equal("Welt", Encoding.UTF8.GetString(buffer, 2, 4));

                long length;
                Assert.Equal(ErrorCode.OK, storage.SetLength("docs/a.txt", 5));
                Assert.Equal(ErrorCode.OK, storage.GetLength("docs/a.txt", out length));
                Assert.Equal(5, length);

                // The date reaches the shares when the entry's remote action is triggered.
                DateTime date = new DateTime(2020, 5, 6, 7, 8, 9);
                Assert.Equal(ErrorCode.OK, storage.SetDate("docs/a.txt", date));
                Assert.NotEqual(date, File.GetLastWriteTime(Path.Combine(shares[0], "docs", "a.txt")));
                // The entry from CreateEntry is cast to DataStorageEntryDO to reach its
                // RemoteActions; after the trigger, both shares hold the truncated text and the
                // set date.
                Assert.Equal(ErrorCode.OK, ((DataStorageEntryDO)file).RemoteActions.TriggerRemoteAction("docs/a.txt"));
                foreach (string share in shares)
                {
                    Assert.Equal("Hallo", File.ReadAllText(Path.Combine(share, "docs", "a.txt")));
                    Assert.Equal(date, File.GetLastWriteTime(Path.Combine(share, "docs", "a.txt")));
                }

                IList<IDataStorageEntry> entries;
                // Listing the root with an empty path goes into subfolders: the folder and
                // docs/a.txt, named by its full relative path, make 2 entries.
                Assert.Equal(ErrorCode.OK, storage.ListEntries("", out entries));
                Assert.Equal(2, entries.Count);
                Assert.Equal("docs", entries.Cast<DataStorageEntryDO>().Single(e => e.Type == DataStorageEntryType.Folder).Name);
                DataStorageEntryDO listed = entries.Cast<DataStorageEntryDO>().Single(e => e.Type == DataStorageEntryType.File);
                Assert.Equal("docs/a.txt", listed.Name);
                Assert.Equal(5, listed.Length);
                Assert.Equal(date, listed.Date);

                long space;
                Assert.Equal(ErrorCode.OK, storage.GetFreeSpace(out space));
                // The free space must be positive and below long.MaxValue; the inclusive bounds
                // exclude 0 and long.MaxValue themselves.
                Assert.InRange(space, 1, long.MaxValue - 1);

                Assert.Equal(ErrorCode.OK, storage.DeleteEntry(listed));
                // A recursive scan of each share finds only the docs folder once the file is
                // deleted, so the deletion reaches both shares.
                foreach (string share in shares)
                    Assert.Equal(new[] { "docs" }, Directory.GetFileSystemEntries(share, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
                Assert.Equal(ErrorCode.OK, storage.DeleteEntry(folder));
                foreach (string share in shares)
                    Assert.Empty(Directory.GetFileSystemEntries(share));

                program.Stop();
            }
        }

        [Fact]
        public void ListingCopiesTheReferenceShareToTheOtherAndRemovesWhatItLacks()
        {
            string data = WsmProviderTests.CopyAgentData();
            string[] shares = Shares(data);
            DateTime date = new DateTime(2021, 1, 2, 3, 4, 5);
            // Seeded before the program starts: new.txt is only on the reference share,
            // changed.txt is on both with the reference copy a day newer, and an old/sub tree is
            // only on the other share.
            WriteFile(Path.Combine(shares[0], "docs", "new.txt"), "neu", date);
            WriteFile(Path.Combine(shares[0], "docs", "changed.txt"), "geändert", date);
            WriteFile(Path.Combine(shares[1], "docs", "changed.txt"), "alt", date.AddDays(-1));
            WriteFile(Path.Combine(shares[1], "old", "sub", "gone.txt"), "weg", date);
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(data, "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDataStorage storage = WsmStorage(program.Platform());

                IList<IDataStorageEntry> entries;
                // Only the reference share's content is listed, and the listing itself brings the
                // other share into line.
                Assert.Equal(ErrorCode.OK, storage.ListEntries("", out entries));
                Assert.Equal(new[] { "docs", "docs/changed.txt", "docs/new.txt" }, entries.Select(e => e.Name).OrderBy(n => n));

                Assert.Equal("neu", File.ReadAllText(Path.Combine(shares[1], "docs", "new.txt")));
                // The copy keeps the reference file's date, and the older changed.txt is replaced
                // by the reference text.
                Assert.Equal(date, File.GetLastWriteTime(Path.Combine(shares[1], "docs", "new.txt")));
                Assert.Equal("geändert", File.ReadAllText(Path.Combine(shares[1], "docs", "changed.txt")));
                // The whole old folder, subfolder included, is removed because the reference share
                // lacks it.
                Assert.False(Directory.Exists(Path.Combine(shares[1], "old")));

                program.Stop();
            }
        }

        [Fact]
        public void UnderSwtOnlineTheNewestCopyOnEitherShareIsRead()
        {
            string data = WsmProviderTests.CopyAgentData();
            string[] shares = Shares(data);
            DateTime date = new DateTime(2021, 1, 2, 3, 4, 5);
            // package.txt is on both shares; the copy on the other share is a day newer and one
            // byte longer (older has 5 bytes, newer! has 6).
            WriteFile(Path.Combine(shares[0], "SWTONLINE", "package.txt"), "older", date.AddDays(-1));
            WriteFile(Path.Combine(shares[1], "SWTONLINE", "package.txt"), "newer!", date);
            WriteFile(Path.Combine(shares[0], "SWTONLINE", "only0.txt"), "0", date);
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(data, "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDataStorage storage = WsmStorage(program.Platform());

                IList<IDataStorageEntry> entries;
                Assert.Equal(ErrorCode.OK, storage.ListEntries("SWTONLINE", out entries));
                Assert.Equal(new[] { "SWTONLINE/only0.txt", "SWTONLINE/package.txt" }, entries.Select(e => e.Name).OrderBy(n => n));
                DataStorageEntryDO package = entries.Cast<DataStorageEntryDO>().Single(e => e.Name == "SWTONLINE/package.txt");
                // Date and length come from the newer copy on shares[1], not from the reference
                // share.
                Assert.Equal(date, package.Date);
                Assert.Equal(6, package.Length);

                long length;
                Assert.Equal(ErrorCode.OK, storage.GetLength("SWTONLINE/package.txt", out length));
                Assert.Equal(6, length);
                byte[] buffer = new byte[16];
                int read;
                // The 16-byte buffer is larger than the file, so read is 6, the newer copy's
                // length.
                Assert.Equal(ErrorCode.OK, storage.GetBlock("SWTONLINE/package.txt", 0, out read, buffer, 0, buffer.Length));
                Assert.Equal("newer!", Encoding.UTF8.GetString(buffer, 0, read));
                // Nothing is mirrored here.
                Assert.False(File.Exists(Path.Combine(shares[1], "SWTONLINE", "only0.txt")));

                // Deleting removes the newest copy only; the older one is read then.
                Assert.Equal(ErrorCode.OK, storage.DeleteEntry(package));
                // After the delete, the older copy on the reference share answers, and read is now
                // 5.
                Assert.Equal(ErrorCode.OK, storage.GetBlock("SWTONLINE/package.txt", 0, out read, buffer, 0, buffer.Length));
                Assert.Equal("older", Encoding.UTF8.GetString(buffer, 0, read));

                program.Stop();
            }
        }

        [Fact]
        public void MissingFilesAndPathsLeavingTheShareGiveErrors()
        {
            string data = WsmProviderTests.CopyAgentData();
            Shares(data);
            // outside.txt sits in the folder that holds both shares, so a path climbing out of a
            // share names a file that exists. The Invalid answers below therefore come from the
            // path, not from a missing file.
            File.WriteAllText(Path.Combine(data, "agent", "shares", "outside.txt"), "outside");
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(data, "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDataStorage storage = WsmStorage(program.Platform());

                byte[] buffer = new byte[4];
                int read;
                long length;
                // Missing files answer DataStorageErrorCode.FileNotFound in ordinary folders and
                // under SWTONLINE alike; DeleteEntry needs only the entry's name.
                Assert.Equal(DataStorageErrorCode.FileNotFound, storage.GetBlock("docs/none.txt", 0, out read, buffer, 0, 4));
                Assert.Equal(DataStorageErrorCode.FileNotFound, storage.GetLength("none.txt", out length));
                Assert.Equal(DataStorageErrorCode.FileNotFound, storage.DeleteEntry(new DataStorageEntryDO { Name = "none.txt" }));
                Assert.Equal(DataStorageErrorCode.FileNotFound, storage.GetBlock("SWTONLINE/none.txt", 0, out read, buffer, 0, 4));
                Assert.Equal(DataStorageErrorCode.FileNotFound, storage.GetLength("SWTONLINE/none.txt", out length));

                IList<IDataStorageEntry> entries;
                Assert.Equal(ErrorCode.Invalid, storage.ListEntries("..", out entries));
                Assert.Null(entries);
                Assert.Equal(ErrorCode.Invalid, storage.ListEntries("SWTONLINE/../..", out entries));
                // From either share root, SWTONLINE/../.. climbs to agent/shares, so this path
                // names the seeded outside.txt and is still refused.
                Assert.Equal(ErrorCode.Invalid, storage.GetLength("SWTONLINE/../../outside.txt", out length));
                Assert.Equal(ErrorCode.Invalid, storage.GetBlock("SWTONLINE/../../outside.txt", 0, out read, buffer, 0, 4));

                program.Stop();
            }
        }
    }
}
