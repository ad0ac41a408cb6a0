using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The stand-in servers (bin/StandInServers.exe) started as a process, optionally with a copy
    /// of stubs/data and only some of the servers.
    /// </summary>
    public sealed class StandInProcess : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        public StandInProcess(string dataDirectory, params string[] servers)
        {
            string arguments = (dataDirectory != null ? "--data \"" + dataDirectory + "\" " : "") + string.Join(" ", servers);
            process = DataProcurementProcess.StartMono(Path.Combine(DataProcurementProcess.BinDirectory, "StandInServers.exe"), arguments, output);
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!Output.Contains("ready"))
            {
                Assert.False(process.HasExited || DateTime.Now > end, "Stand-ins did not start:\n" + Output);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The repository's stubs/data folder.
        /// </summary>
        public static string DataDirectory
        {
            get { return Path.GetFullPath(Path.Combine(DataProcurementProcess.BinDirectory, Path.Combine("..", Path.Combine("stubs", "data")))); }
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.StandardInput.WriteLine();
                if (!process.WaitForExit(10000))
                    process.Kill();
            }
            process.WaitForExit();
            process.Dispose();
        }
    }
}
