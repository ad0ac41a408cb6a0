/*
 * P/Invoke declarations for loading a native library, looking up an export by name and releasing
 * the library. Failures return IntPtr.Zero or false, and SetLastError leaves the Win32 error for
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace WELTADOR.Common.System.WinAPI
{
    /// <summary>
    /// Laden einer nativen Bibliothek und Auflösen ihrer Exporte (Windows).
    /// </summary>
    public static class Kernel32
    {
        [DllImport("kernel32", SetLastError = true)]
        public static extern IntPtr LoadLibrary(string libraryName);

        /// <summary>
        /// ExactSpelling stops the runtime from trying A or W suffixes, since GetProcAddress exists
        /// only under this name and takes the default ANSI string.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
