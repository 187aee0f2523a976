namespace UtilityDotNet
{
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;

    /// <summary>
    /// Shared helpers for the product's uninstall entry and the logged on user.
    /// </summary>
    public class CWAHelper
    {
        private const string UninstallRegistryPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\ObrotroOnlinePluginPackWeb";

        private const string InstallLocationKey = "InstallLocation";

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr phToken);

        /// <summary>
        /// Gets the install location of the product from its entry under the uninstall key, HKLM first, then HKCU.
        /// </summary>
        /// <returns>The install location, or an empty string where there is none.</returns>
        public string GetCWAInstallLocationFromMSUninstallKey()
        {
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                using (RegistryKey key = root.OpenSubKey(UninstallRegistryPath))
                {
                    string value = key?.GetValue(InstallLocationKey) as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the token of the user logged on at the console. The caller closes it.
        /// </summary>
        /// <returns>The token, or IntPtr.Zero where no user is logged on.</returns>
        public IntPtr GetTokenOfLoggedOnUserUtil()
        {
            return WTSQueryUserToken(WTSGetActiveConsoleSessionId(), out IntPtr token) ? token : IntPtr.Zero;
        }
    }
}
