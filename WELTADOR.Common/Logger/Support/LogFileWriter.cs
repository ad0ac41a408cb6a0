/*
 * Writes log lines to one file per program: the folder comes from the "LogPath" setting resolved
 * against the application path, and the name from the entry assembly. Each WriteLine opens,
 * appends and closes the file under a lock, so every line is on disk once the call returns.
 * File-system failures are swallowed and never reach the caller.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using WELTADOR.Common.Logger.Interface;

namespace WELTADOR.Common.Logger.Support
{
    /// <summary>
    /// Hängt Protokollzeilen an die Datei &lt;LogPath&gt;\&lt;Programm&gt;.log an; LogPath kommt
    /// aus den Einstellungen, ohne sie ist es das Unterverzeichnis "log" der Anwendung.
    /// </summary>
    public class LogFileWriter : ILogWriter
    {
        private readonly object fileLock = new object();
        private readonly string fileName;

        public LogFileWriter()
        {
            string folder = Pathfinder.GetSetting("LogPath");
            // Path.Combine returns the second path unchanged when it is absolute, so an absolute
            // LogPath is used as is and a relative one lands under the application path.
            folder = string.IsNullOrEmpty(folder) ? Path.Combine(Pathfinder.MirroredApplicationPath, "log") : Path.Combine(Pathfinder.MirroredApplicationPath, folder);
            Assembly entry = Assembly.GetEntryAssembly();
            // There is no entry assembly when the process is started by an unmanaged host, so the
            // AppDomain's friendly name is used instead.
            string program = entry != null ? entry.GetName().Name : AppDomain.CurrentDomain.FriendlyName;
            fileName = Path.Combine(folder, program + ".log");
        }

        public void WriteLine(string line)
        {
            // The lock keeps lines from threads of this process from interleaving.
            // FileShare.ReadWrite lets other readers and processes keep the file open meanwhile.
            lock (fileLock)
            {
                try
                {
                    // Runs on every call, so a log folder deleted while the program is running is
                    // recreated.
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    using (var stream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    using (var writer = new StreamWriter(stream, Encoding.UTF8))
                    {
                        writer.WriteLine(line);
                    }
                }
                catch (IOException)
                {
                    // Protokollieren darf die Arbeit nie abbrechen.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
