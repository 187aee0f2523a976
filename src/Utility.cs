namespace UpdaterServiceUtility
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using UpdaterServiceUtility.Models;
    using static UpdaterServiceUtility.Models.WinApi;

    /// <summary>
    /// Base utility class which provides base functionalities.
    /// 1. Methods to clean up directories with downloaded binaries.
    /// 2. Methods to send a WM_COPYDATA message to a window.
    /// 3. A method to create a WMI management scope for the current process architecture.
    /// </summary>
    public class Utility : IUtility
    {
        /// <summary>
        /// Deletes the given directory with all the files it contains.
        /// </summary>
        public bool DeleteDirectory(string directoryPath)
        {
            try
            {
                if (Directory.Exists(directoryPath))
                {
                    Directory.GetFiles(directoryPath, "*.*", SearchOption.AllDirectories).ToList().ForEach(f => File.Delete(f));
                    Directory.Delete(directoryPath, true);
                }

                return true;
            }
            catch (Exception)
            {
                // eat the exception and just return
                return false;
            }
        }

        /// <summary>
        /// This method cleans DownloadedBinaries folder, which Updater has downloaded as per update schedule.
        /// </summary>
        public void CleanCommonDownloadedBinariesFolder()
        {
            string downloadedBinariesFolderPath = Path.Combine(Path.GetDirectoryName(new RegistryValues().GetUpdateBinariesFolderPath()), Constants.DownloadedBinariesFolder);
            this.DeleteDirectory(downloadedBinariesFolderPath);
        }

        #region native/interop

        private IntPtr IntPtrAlloc<T>(T param)
        {
            IntPtr retVal = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            Marshal.StructureToPtr(param, retVal, false);
            return retVal;
        }

        /// <summary>
        /// This is an overload method to send a message (also used to pass launch state info in some cases)  to a window 
        /// handle specified through a copyData structure
        /// </summary>
        /// <param name="hWnd">Window Handle</param>
        /// <param name="Msg">Not used, WM_COPYDATA is always sent</param>
        /// <param name="wParam">The wParam of the message</param>
        /// <param name="copydata">The data to pass to the window</param>
        /// <returns></returns>
        public int SendUpdaterMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT copydata)
        {
            IntPtr ptrCopyData = Marshal.AllocHGlobal(Marshal.SizeOf(copydata));

            try
            {
                Marshal.StructureToPtr(copydata, ptrCopyData, false);

                return SendUpdaterMessage(hWnd, Msg, wParam, ptrCopyData);
            }
            finally
            {
                Marshal.FreeHGlobal(ptrCopyData);
            }
        }

        /// <summary>
        /// An overloaded method for SendMessage() that sends WM_COPYDATA with a timeout, so that a hung receiver does not block the caller.
        /// </summary>
        /// <param name="hWnd">Window Handle</param>
        /// <param name="Msg">Not used, WM_COPYDATA is always sent</param>
        /// <param name="wParam">The wParam of the message</param>
        /// <param name="lParam">Pointer to the COPYDATASTRUCT to pass to the window</param>
        /// <returns></returns>
        public int SendUpdaterMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam)
        {
            int lpdwResult = -1;

            //Make the system call for inter process communication - non graceful receipt won't lead the Updater process to hang. 
            SendMessageTimeout(hWnd,
                               74u, // WM_COPYDATA
                               new IntPtr(wParam),
                               lParam,
                               SendMessageTimeoutFlags.SMTO_ABORTIFHUNG,
                               1000u,
                               out lpdwResult);
            return lpdwResult;
        }

        /// <summary>
        /// Returns ManagementScope object to decide architecture provider and path for wmi query
        /// </summary>
        /// <param name="path">
        /// @"root\SecurityProvider"
        /// </param>
        /// <returns></returns>
        public System.Management.ManagementScope GetManagementScopeForPath(string path)
        {
            System.Management.ConnectionOptions scopeOptions = new System.Management.ConnectionOptions();

            scopeOptions.EnablePrivileges = true;
            scopeOptions.Context.Add("__ProviderArchitecture", Environment.Is64BitProcess ? 64 : 32);
            scopeOptions.Context.Add("__RequiredArchitecture", true);

            return new System.Management.ManagementScope(path, scopeOptions);
        }
        #endregion
    }
}
