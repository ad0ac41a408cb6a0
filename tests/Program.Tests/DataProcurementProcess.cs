/*
 * Wraps one run of WELTADOR.Taurus.DataProcurement.exe under mono, from bin/ or a given directory.
 * The constructor starts it, Platform polls until the published platform answers, Stop sends Enter
 * and waits, and Dispose kills whatever still runs. Standard output and standard error land in one
 * buffer under a lock, which Output reads. CopyBin gives tests a copy to edit. The assembly
 * attribute turns off parallel test runs, so only one started program runs at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// The DataProcurement exe started as a process under Mono, from bin/ or from a copy of it.
    /// </summary>
    public sealed class DataProcurementProcess : IDisposable
    {
        private readonly Process process;
        /// <summary>
        /// Written by the process's event threads and read by Output, so every access locks it.
        /// </summary>
        private readonly StringBuilder output = new StringBuilder();

        public static string BinDirectory
        {
            get { return Pathfinder.BasePath; }
        }

        public DataProcurementProcess(string directory = null, string arguments = "")
        {
            // A null directory means the shared bin/.
            Directory = directory ?? BinDirectory;
            process = StartMono(Path.Combine(Directory, "WELTADOR.Taurus.DataProcurement.exe"), arguments, output);
        }

        public string Directory { get; private set; }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        /// <summary>
        /// Starts a program under mono with MONO_IOMAP=all, collecting what it prints.
        /// </summary>
        public static Process StartMono(string program, string arguments, StringBuilder output)
        {
            // The program path is quoted so a directory with spaces stays one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + program + "\" " + arguments);
            info.UseShellExecute = false;
            // Standard input is redirected so Stop can send Enter.
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            // Relative paths the program uses resolve against its own directory, which for a copy
            // is the copy.
            info.WorkingDirectory = Path.GetDirectoryName(program);
            // MONO_IOMAP=all makes Mono ignore case and accept backslashes in file paths.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process started = new Process { StartInfo = info };
            // A null Data marks the end of a stream and is not appended.
            DataReceivedEventHandler collect = (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            started.OutputDataReceived += collect;
            started.ErrorDataReceived += collect;
            started.Start();
            started.BeginOutputReadLine();
            started.BeginErrorReadLine();
            return started;
        }

        /// <summary>
        /// Connects to the running program once it has published its platform.
        /// </summary>
        public ITaurusPlatform Platform()
        {
            // Polls every 250 ms for up to 60 s; an exception from IsAlive counts as not ready
            // yet, and a process that has already ended fails at once with its output.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (true)
            {
                ITaurusPlatform platform;
                if (TaurusPlatformFactory.Create(out platform) == ErrorCode.OK)
                {
                    try
                    {
                        if (((ICommunicationBase)platform).IsAlive())
                            return platform;
                    }
                    catch (Exception)
                    {
                    }
                }
                if (DateTime.Now > end || process.HasExited)
                    throw new InvalidOperationException("DataProcurement did not start:\n" + Output);
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Presses Enter and waits for the program to end; returns what it printed.
        /// </summary>
        public string Stop()
        {
            // Writes only while the process runs, since its input is closed once it has exited.
            if (!process.HasExited)
            {
                process.StandardInput.WriteLine();
                process.StandardInput.Flush();
            }
            WaitForExit();
            return Output;
        }

        public int WaitForExit()
        {
            // The timed wait fails the test after 60 s; the untimed wait that follows also lets
            // the output readers finish, so Output is complete.
            Assert.True(process.WaitForExit(60000), "DataProcurement did not end:\n" + Output);
            process.WaitForExit();
            return process.ExitCode;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
            process.Dispose();
        }

        /// <summary>
        /// A copy of bin/ for a run with changed configuration files.
        /// </summary>
        public static string CopyBin()
        {
            string target = Path.Combine(Path.GetTempPath(), "DataProcurement" + Guid.NewGuid().ToString("N"));
            CopyDirectory(BinDirectory, target);
            return target;
        }

        private static void CopyDirectory(string source, string target)
        {
            System.IO.Directory.CreateDirectory(target);
            foreach (string file in System.IO.Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            foreach (string directory in System.IO.Directory.GetDirectories(source))
            {
                // The log folder is skipped, so the copy starts without old logs.
                if (Path.GetFileName(directory) != "log")
                    CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)));
            }
        }
    }
}
