/*
 * Opens an authenticated connection to a UNC path for the lifetime of one object through the
 * Windows NetUseAdd call, and closes it with NetUseDel on Dispose or finalization. The constructor
 * connects and throws Win32Exception on failure. The isConnected flag ensures only a connection
 * that was actually made gets removed. Callers wrap share access in a using block so the
 * connection ends with the block.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public sealed class UncCredentials : IDisposable
    {
        /// <summary>
        /// Field order and types must match the native USE_INFO_2 structure, because it is passed
        /// by reference to NetUseAdd as information level 2; Unicode strings match the
        /// wide-character API.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct USE_INFO_2
        {
            internal string ui2_local;
            internal string ui2_remote;
            internal string ui2_password;
            internal uint ui2_status;
            internal uint ui2_asg_type;
            internal uint ui2_refcount;
            internal uint ui2_usecount;
            internal string ui2_username;
            internal string ui2_domainname;
        }

        [DllImport("NetApi32.dll", EntryPoint = "NetUseAdd", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint NetUseAdd(
           string UncServerName,
           uint Level,
           ref USE_INFO_2 Buf,
           out uint ParmError);

        [DllImport("NetApi32.dll", EntryPoint = "NetUseDel", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint NetUseDel(
           string UncServerName,
           string UseName,
           uint ForceCond);

        /// <summary>
        /// Creates a new instance of UncCredentials.
        /// </summary>
        /// <exception cref="System.ComponentModel.Win32Exception">Throws a Win32 exception if
        /// the connection fails.</exception>
        public UncCredentials(String path, String username, String domainname, String password)
        {
            uncPath = path;
            // When domainname equals WSMREGENCYFAKEHOST, ignoring case, no connection is made:
            // isConnected stays false and Dispose later does nothing. A null domainname compares
            // unequal and connects.
            if( String.Compare(domainname, "WSMREGENCYFAKEHOST", StringComparison.OrdinalIgnoreCase) != 0)
            {
                AddUserCredentials(path, username, domainname, password);
            }
            
        }

        /// <summary>
        /// The destructor simply calls Dispose.
        /// </summary>
        ~UncCredentials()
        {
            // Dispose passes false to RemoveUserCredentials, so a failing NetUseDel during
            // finalization raises nothing.
            Dispose();
        }

        /// <summary>
        /// Calls a Win32 method to use a different set of credentials when accessing the path.
        /// specified in the constructor.
        /// </summary>
        /// <exception cref="System.ComponentModel.Win32Exception">Throws a Win32Exception if
        /// the call to NetUseAdd fails.</exception>
        private void AddUserCredentials(String path, String username, String domainname, String password)
        {
            // ui2_local stays null, so the connection is made without a local device name.
            USE_INFO_2 useInfo = new USE_INFO_2();
            useInfo.ui2_remote = path;
            useInfo.ui2_username = username;
            useInfo.ui2_domainname = domainname;
            useInfo.ui2_password = password;
            useInfo.ui2_asg_type = 0xFFFFFFFF;
            uint parmError;
            // A null server name makes the call on the local machine. Any nonzero result is the
            // error code and becomes a Win32Exception, leaving isConnected false.
            uint result = NetUseAdd(null, 2, ref useInfo, out parmError);
            if (result != 0)
            {
                throw new Win32Exception((int)result);
            }
            isConnected = true;
        }

        /// <summary>
        /// Calls NetUseDel to close the connection.
        /// </summary>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// Throws a Win32Exception if the call to NetUseDel fails.</exception>
        private void RemoveUserCredentials(bool throwException)
        {
            // Does nothing when no connection was made, e.g. after a failed NetUseAdd or for the
            // skipped domain.
            if (isConnected)
            {
                uint result = NetUseDel(null, uncPath, 2/*USE_LOTS_OF_FORCE*/);
                if (result != 0)
                {
                    if (throwException)
                    {
                        throw new Win32Exception((int)result);
                    }
                }
            }
        }

        /// <summary>
        /// This method is called from .NET when releasing this object.  This is specifically
        /// declared as an implementation of IDisposable.Dispose.
        /// </summary>
        public void Dispose()
        {
            // The disposed flag makes a second call do nothing. Suppressing finalization keeps the
            // finalizer from running Dispose again.
            if (!disposed)
            {
                RemoveUserCredentials(false);                   
            }
            disposed = true;
            GC.SuppressFinalize(this);
        }
    

        #region Fields
        private readonly String uncPath;                      // Variable to hold the path
        private Boolean disposed = false;               // Whether Dispose has been called
        private Boolean isConnected = false;		    // Whether the connection to the UNC has been made (and thus we can perform cleanup)
        #endregion
    }
}
