// Stand-in for the outside servers that the program talks to and that cannot be had here (see
// README, "Stand-ins under stubs/"). Each server is a class of this assembly that implements
// IStandInServer; every server listens on loopback only and answers from files under stubs/data/.
//
//   StandInServers.exe [--data <folder>] [name ...]
//
// starts the named servers (all when none is named), prints "ready", and stops them on Enter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace StandInServers
{
    /// <summary>
    /// One stand-in server.
    /// </summary>
    public interface IStandInServer
    {
        string Name { get; }

        void Start(string dataDirectory);

        void Stop();
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string exeDirectory = Path.GetDirectoryName(new Uri(typeof(Program).Assembly.CodeBase).LocalPath);
            string data = Path.GetFullPath(Path.Combine(exeDirectory, Path.Combine("..", Path.Combine("stubs", "data"))));
            List<string> names = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    data = Path.GetFullPath(args[++i]);
                else
                    names.Add(args[i]);
            }

            List<IStandInServer> servers = typeof(Program).Assembly.GetTypes()
                .Where(t => typeof(IStandInServer).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .Select(t => (IStandInServer)Activator.CreateInstance(t))
                .Where(s => names.Count == 0 || names.Contains(s.Name, StringComparer.OrdinalIgnoreCase))
                .OrderBy(s => s.Name)
                .ToList();
            if (servers.Count == 0)
            {
                Console.Error.WriteLine("No stand-in server named " + string.Join(", ", names));
                return 1;
            }
            foreach (IStandInServer server in servers)
            {
                server.Start(data);
                Console.WriteLine("started " + server.Name);
            }
            Console.WriteLine("ready");

            // Without a console (stdin at its end) the servers run until the process is killed.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            foreach (IStandInServer server in servers)
                server.Stop();
            return 0;
        }
    }
}
