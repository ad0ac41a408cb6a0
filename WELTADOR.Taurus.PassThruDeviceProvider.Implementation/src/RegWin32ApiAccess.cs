/*
 * Opens registry keys in an explicit 32- or 64-bit registry view and reads string values through
 * advapi32 calls. _openSubKey pulls the native handle out of a managed RegistryKey by reflection
 * and calls RegOpenKeyEx with the read or write mask combined with a WOW64 flag. It then wraps the
 * returned handle back into a RegistryKey by constructing SafeRegistryHandle and RegistryKey
 * reflectively. The public OpenSubKey variants are thin wrappers over that path.
 * GetWindowsProductId first reads through the normal managed API and falls back to the 64-bit view
 * when that yields an empty value. ReadRegKey works on raw handles and closes what it opens.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Reflection;
using Microsoft.Win32.SafeHandles;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    public static class RegWin32ApiAccess
    {
        /// <summary>
        /// REGSAM - Contains the security information for a registry key. For more information
        /// on security of the registry, see Registry Key Security and Access Rights.
        /// </summary>
        public enum RegWow64Options
        {
            None = 0,
            /// <summary>
            /// These values are OR-ed into the access mask passed to RegOpenKeyEx: 0x0100 selects
            /// the 64-bit registry view and 0x0200 the 32-bit one, and None leaves the process
            /// default.
            /// </summary>
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        public enum RegistryRights
        {
            /// <summary>
            /// Maps the two access levels onto the KEY_READ and KEY_WRITE masks declared below;
            /// _openSubKey casts them to int.
            /// </summary>
            ReadKey = KEY_READ,
            WriteKey = KEY_WRITE
        }

        // Application and operating system:
        // Windows 8.1, Windows Server 2012 R2, Windows 8, Windows Server 2012, Windows
        // 7, Windows Server 2008 R2, Windows Embedded POSReady 7, Windows Server 2008,
        // Windows Embedded POSReady 2009, Windows Fundamentals for Legacy PCs, Windows
        // Vista, Windows XP, Windows Server 2003

        // LINK: http://msdn.microsoft.com/en-us/library/windows/desktop/ms724897(v=vs.85).aspx

        private const int KEY_CREATE_SUB_KEY = 4;
        private const int KEY_ENUMERATE_SUB_KEYS = 8;
        private const int KEY_NOTIFY = 16;
        private const int KEY_QUERY_VALUE = 1;
        private const int KEY_READ = 131097;
        private const int KEY_EXECUTE = 131097;
        private const int KEY_SET_VALUE = 2;
        private const int KEY_WOW64_32KEY = 512;
        private const int KEY_WOW64_64KEY = 256;
        private const int KEY_WRITE = 131078;
        private const int KEY_ALL_ACCESS = 983103;

        /// <summary>
        /// The hex values do not fit a positive int, so unchecked makes them negative ints, and
        /// converting to IntPtr sign-extends them in a 64-bit process, matching how Windows defines
        /// these predefined root handles.
        /// </summary>
        public static IntPtr
          HKEY_LOCAL_MACHINE = (IntPtr)unchecked((int)0x80000002),
          HKEY_CURRENT_USER = (IntPtr)unchecked((int)0x80000001);
        
        // DOCUMENTATION FOR RegOpenKeyEx (http://msdn.microsoft.com/en-us/library/windows/desktop/ms724897(v=vs.85).aspx)

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegOpenKeyEx(
            IntPtr hKey,
            string subKey,
            int ulOptions,
            int samDesired,
            out IntPtr hkResult);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegQueryValueEx(IntPtr hKey, string lpValueName,
          int lpReserved, out uint lpType, StringBuilder lpData, out uint lpcbData);

        // DOCUMENTATION FOR RegCloseKey
        // http://msdn.microsoft.com/en-us/library/windows/desktop/ms724837(v=vs.85).aspx

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegCloseKey(IntPtr hKey);

        // The following additional wrapper functions are only provided purely for conveniience and
        // to not have to type those ugly IntPtr values each time...


        public static RegistryKey OpenSubKey(RegistryKey parentKey, string subKeyName, bool writable, RegWow64Options options)
        {
            // throwOnError is false, so a failed open yields null rather than an exception.
            return _openSubKey(parentKey, subKeyName, writable, options, false);
        }

        public static RegistryKey OpenSubKeyForReadWithWow64Redirection(RegistryKey parentKey, string subKeyName)
        {
            // Forces the 32-bit registry view through KEY_WOW64_32KEY, read-only.
            return OpenSubKey(parentKey, subKeyName, false, RegWow64Options.KEY_WOW64_32KEY);
        }

        public static RegistryKey OpenSubKeyForReadWithoutWow64Redirection(RegistryKey parentKey, string subKeyName)
        {
            // Forces the 64-bit registry view through KEY_WOW64_64KEY, read-only, so a 32-bit
            // process reaches the native keys.
            return OpenSubKey(parentKey, subKeyName, false, RegWow64Options.KEY_WOW64_64KEY);
        }


        // http://stackoverflow.com/questions/17379637/regopenkeyex-error-code-1402


        private static RegistryKey _openSubKey(RegistryKey parentKey,
                                               string subKeyName,
                                               bool writable,
                                               RegWow64Options options,
                                               bool throwOnError)
        {
            // A null parent returns null. This lets callers chain opens without checking each
            // step, as GetWindowsProductId does, since a failure anywhere makes every later open
            // return null.
            if (parentKey == null || _getRegistryKeyHandle(parentKey) == IntPtr.Zero)
                return null;

            // Read access is the default; writable replaces the read mask with the write mask
            // rather than adding to it.
            int samDesired = (int)RegistryRights.ReadKey;
            if (writable)
                samDesired = (int)RegistryRights.WriteKey;


            IntPtr hKeyOpened;
            // The WOW64 flag is OR-ed into the access mask. Example: reading with KEY_WOW64_64KEY
            // passes 131097 | 256 = 131353.
            int ret = RegOpenKeyEx(_getRegistryKeyHandle(parentKey), subKeyName, 0, samDesired | (int)options, out hKeyOpened);
             
            // Any nonzero Win32 status counts as failure. With throwOnError it is wrapped in a
            // Win32Exception carrying that code; otherwise null is returned.
            if (ret != 0)
            {
                if (throwOnError)
                    throw new Exception("Exception encountered opening registry key.", new System.ComponentModel.Win32Exception(ret));

                return null;
            }

            // ownsHandle is true, so the returned RegistryKey closes the native handle when it is
            // disposed or finalized.
            return _pointerToRegistryKey(hKeyOpened, writable, true);
        }

        private static IntPtr _getRegistryKeyHandle(RegistryKey registryKey)
        {
            // Depends on the runtime's RegistryKey having a private instance field named hkey that
            // holds a SafeHandle.
            Type type = typeof(RegistryKey);

            // http://stackoverflow.com/questions/880989/how-to-access-the-private-members-of-a-c-sharp-class-from-outside/

            FieldInfo fi = type.GetField("hkey", BindingFlags.NonPublic | BindingFlags.Instance);

            // http://msdn.microsoft.com/en-us/library/microsoft.win32.safehandles.safehandlezerooruminusoneisinvalid(v=vs.110).aspx
            // SafeHandle is an abstract class concerning with memory management of kernel resources, mainly handles



            SafeHandle hKey = (SafeHandle)fi.GetValue(registryKey);
            // The raw handle stays owned by the parent RegistryKey and is valid only while that
            // key remains open.
            return hKey.DangerousGetHandle();
        }


        private static RegistryKey _pointerToRegistryKey(IntPtr hKey, bool writable, bool ownsHandle)
        {
            BindingFlags privateConstructors = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // SafeRegistryHandle is looked up by name in the assembly that defines
            // SafeHandleZeroOrMinusOneIsInvalid. Its (IntPtr, bool) constructor is then searched
            // among both public and non-public constructors.
            Type safeRegistryHandleType = typeof(SafeHandleZeroOrMinusOneIsInvalid).Assembly.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
            Type[] safeRegistryHandleConstructorTypes = new[] { typeof(IntPtr), typeof(bool) };
            ConstructorInfo safeRegistryHandleConstructor = safeRegistryHandleType.GetConstructor(privateConstructors, null, safeRegistryHandleConstructorTypes, null);
            object safeHandle = safeRegistryHandleConstructor.Invoke(new object[] { hKey, ownsHandle });

            Type registryKeyType = typeof(RegistryKey);
            Type[] registryKeyConstructorTypes = new[] { safeRegistryHandleType, typeof(bool) };
            // RegistryKey is built through its (SafeRegistryHandle, bool) constructor, with the
            // bool set to writable.
            ConstructorInfo registryKeyConstructor = registryKeyType.GetConstructor(privateConstructors, null, registryKeyConstructorTypes, null);
            return (RegistryKey)registryKeyConstructor.Invoke(new object[] { safeHandle, writable });
        }






        /// <summary>
        /// Opens keyPath with KEY_READ and no WOW64 flag, so the process's default view applies. It
        /// reads one value into a 1024-character buffer and returns null if either the open or the
        /// query fails.
        /// </summary>
        private static string ReadRegKey(IntPtr rootKey, string keyPath, string valueName)
        {
            // RegOpenKeyEx documentation: http://msdn.microsoft.com/en-us/library/windows/desktop/ms724897(v=vs.85).aspx

            IntPtr hKey;

            if (RegOpenKeyEx(rootKey, keyPath, 0, KEY_READ, out hKey) == 0)
            {
                uint pcbData = 1024;
                uint pType;

                string result = null;

                StringBuilder pvData = new StringBuilder((int)pcbData);

                if (RegQueryValueEx(hKey, valueName, 0, out pType, pvData, out pcbData) == 0)
                {
                    result = pvData.ToString();
                }

                // The handle is closed whether or not the value query succeeded.
                RegCloseKey(hKey);

                return result;
            }

            return null;
        }


        public static string GetWindowsProductId()
        {
            // These chained opens use the process's default view, so a 32-bit process is
            // redirected to the 32-bit branch; a missing ProductId becomes an empty string and
            // triggers the 64-bit fallback below.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE").OpenSubKey(@"Microsoft").OpenSubKey(@"Windows NT").OpenSubKey(@"CurrentVersion");
            string productId = (string)key.GetValue("ProductId") ?? string.Empty;
            if (productId == string.Empty)
            {
                // Each step opens one level in the 64-bit view with throwOnError false; a failed
                // step returns null, and every later step then returns null as well.
                var softwareKey = _openSubKey(Registry.LocalMachine,
                   @"SOFTWARE",
                   false,
                   RegWow64Options.KEY_WOW64_64KEY,
                   false);
                var microsoftKey = _openSubKey(softwareKey,
                    @"Microsoft",
                    false,
                    RegWow64Options.KEY_WOW64_64KEY,
                    false);
                var windowsKey = _openSubKey(microsoftKey,
                    @"Windows NT",
                    false,
                    RegWow64Options.KEY_WOW64_64KEY,
                    false);
                key = _openSubKey(windowsKey,
                  @"CurrentVersion",
                  false,
                  RegWow64Options.KEY_WOW64_64KEY,
                  false);
                productId = (string)key.GetValue("ProductId") ?? string.Empty;
            }

            return productId;
        }

        public static string TestReadRegKey()
        {
            // Reads the FunctionLibrary value of a fixed key under HKEY_LOCAL_MACHINE through the
            // raw-handle ReadRegKey path.
            return ReadRegKey(RegWin32ApiAccess.HKEY_LOCAL_MACHINE, @"SOFTWARE\PassThruSupport.04.04\WELTADOR Virgo Fahrzeugzugang PassThru", "FunctionLibrary");
        }

    }
}
