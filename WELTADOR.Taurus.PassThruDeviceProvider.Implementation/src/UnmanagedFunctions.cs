/*
 * Declares kernel32 and ole32 entry points for loading a native library at run time, resolving its
 * exports by name or ordinal, unloading it, and turning a COM ProgID into a CLSID. SetLastError on
 * the kernel32 imports lets callers read the Win32 error after a failure.
 */
using System;
using System.Runtime.InteropServices;
using WELTADOR.Common.Logger;
using System.Security;
using System.Security.Permissions;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    internal static class UnmanagedFunctions
    {
        [DllImport("kernel32", SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string librayName);

        /// <summary>
        /// ExactSpelling stops the marshaler from searching for A- or W-suffixed names;
        /// GetProcAddress is exported only under its plain name.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, uint ordinal);

        [DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("ole32.dll")]
        public static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)]string lpszProgID, out Guid pClsid);
    }
}
