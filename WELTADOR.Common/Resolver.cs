/*
 * Lets the process load assemblies from extra directories. Register adds a directory and, on the
 * first registration only, hooks Resolve into the AppDomain's AssemblyResolve event, which the
 * runtime raises after its own probing fails. Resolve then looks for "<simple name>.dll" in each
 * registered directory, in registration order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace WELTADOR.Common
{
    /// <summary>
    /// Löst Assemblies aus registrierten Verzeichnissen auf, die nicht neben dem Programm liegen.
    /// </summary>
    public static class Resolver
    {
        /// <summary>
        /// Shared by Register and the resolve handler, which both lock on it; duplicates are never
        /// added.
        /// </summary>
        private static readonly List<string> directories = new List<string>();

        public static void Register(string directory)
        {
            lock (directories)
            {
                if (directories.Count == 0)
                    AppDomain.CurrentDomain.AssemblyResolve += Resolve;
                if (!directories.Contains(directory))
                    directories.Add(directory);
            }
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            // Only the simple name is used, so the version and culture of the request are ignored.
            // The first directory holding the file wins, and null tells the runtime the assembly
            // was not found here.
            string fileName = new AssemblyName(args.Name).Name + ".dll";
            lock (directories)
            {
                foreach (string directory in directories)
                {
                    string path = Path.Combine(directory, fileName);
                    if (File.Exists(path))
                        return Assembly.LoadFrom(path);
                }
            }
            return null;
        }
    }
}
