namespace UpdaterServiceUtility
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Security;
    using System.Text.RegularExpressions;
    using Microsoft.Win32;
    using UtilityDotNet;

    /// <summary>
    /// This class helps to get/fetch the actual installation paths for the components which are supposed to be updated. 
    /// Utility functions to check/persist the current/last update check dates in the registry.
    /// Additions:-
    ///     1. Handles Auto update schedule persistance
    ///     2. Detects the right path based on windiows architecture for update binaries
    ///     3. Get/Set details on ADP
    ///     4. Sets the start types of the protection drivers and services
    /// </summary>
    public class RegistryValues : IRegistryValues
    {
        private const double DefaultUpdaterCheckIntervalForCanary = 60 * 60 * 1000; // 1 hour in ms

        private const string IcaClientInstallRegistryPath = @"Software\Obrotro\Install\ICA Client";

        private const string ADPInstallRegistryPath = @"SOFTWARE\Obrotro\Install\AppDataProtection";

        private const string ObrotroRegistryPath = @"SOFTWARE\Obrotro\ICA Client";

        private const string PeriodicUpdateCheckIntervalInSeconds = "PeriodicUpdateCheckIntervalInSeconds";

        private const string LastAutoUpdateCheckDateTime = "LastAutoUpdateCheckDateTime";

        private const string InstallFolderKey = "InstallFolder";

        private const string InstallDir = "InstallDir";

        private const string UpdateBinariesFolderName = @"Obrotro\UpdaterBinaries\";

        private const string AuthManagerFolderName = @"AuthManager";

        private const string CtxSupportDriverPath = @"SYSTEM\CurrentControlSet\Services\ctxsupport";

        private const string CtxIsolateDriverPath = @"SYSTEM\CurrentControlSet\Services\ctxisolate";

        private const string CtxDt2DriverPath = @"SYSTEM\CurrentControlSet\Services\ctxdt2";

        private const string CtxDs2DriverPath = @"SYSTEM\CurrentControlSet\Services\ctxds2";

        private const string CtxAdpPolicyServicePath = @"SYSTEM\CurrentControlSet\Services\CtxAdpPolicy";

        private const string CtxPkmServicePath = @"SYSTEM\CurrentControlSet\Services\CtxPkm";

        private const string CtxEncryptServicePath = @"SYSTEM\CurrentControlSet\Services\CtxEncrypt";

        private const string EntryProtectDriverPath = @"SYSTEM\CurrentControlSet\Services\ctxapdriver";

        private const string EpInjectDriverPath = @"SYSTEM\CurrentControlSet\Services\ctxapinject";

        private const string AppPSvcPath = @"SYSTEM\CurrentControlSet\Services\appprotectionsvc";

        private const string UsbDriverPath = @"SYSTEM\CurrentControlSet\Services\ctxapusbfilter";

        private const string LowerFiltersPath = @"SYSTEM\CurrentControlSet\Control\Class\{36FC9E60-C465-11CF-8056-444553540000}";

        private const string LowerFiltersKeyName = "LowerFilters";

        private const string EpusbLowerfiltersValue = "ctxapusbfilter";

        private const uint AppPSvcStartTypeValue = 2;

        private const uint DataPSvcStartTypeValue = 2;

        private const uint EpInjectStartTypeValue = 1;

        private const string StartTypeKeyName = "Start";

        private const uint EntryProtectStartTypeValue = 2;

        private const uint USBDriverStartTypeValue = 3;

        private const string IsAppProtectionActivePath = @"Software\Obrotro\AppProtection";

        private const string IsAppProtectionActiveKeyName = "IsAppProtectionActive";

        private const string IsDataProtectionActivePath = @"SOFTWARE\Obrotro\AppDataProtection";

        private const string IsDataProtectionActiveKeyName = "IsAppDataProtectionActive";

        private const string IsAppDataProtectionOnDemandInstallationDone = "IsAppDataProtectionOnDemandInstallationDone";

        /// <summary>
        /// Gets the periodic updates check interval in millisecond.
        /// Defaults to 24 hours, or 1 hour for the Canary channel; a value in seconds stored in the registry overrides it.
        /// </summary>
        /// <returns> Returns the periodic updates check interval in millisecond.</returns>
        public double GetPeriodicUpdateCheckIntervalInMS(string ChannelName)
        {
            double periodicIntervalMS = TimeSpan.FromDays(1).TotalMilliseconds; // Default interval
            try
            {
                if (!string.IsNullOrEmpty(ChannelName) && ChannelName.Equals("Canary", StringComparison.OrdinalIgnoreCase))
                {
                    periodicIntervalMS = DefaultUpdaterCheckIntervalForCanary;
                }

                using (RegistryKey parentKey = Registry.LocalMachine.CreateSubKey(ObrotroRegistryPath, true))
                {
                    if (parentKey != null)
                    {
                        // Items can be null if they reside in 32 bit and being queried from 64 bit
                        object value = parentKey.GetValue(PeriodicUpdateCheckIntervalInSeconds);

                        parentKey.Close();

                        if (value != null)
                        {
                            periodicIntervalMS = double.Parse(value.ToString()) * 1000;
                        }
                    }
                }

                return periodicIntervalMS;
            }
            catch (Exception)
            {
                return periodicIntervalMS; // return default value
            }
        }

        /// <summary>
        /// Returns last auto update check date time from registry.
        /// </summary>
        /// <returns>A <see cref="DateTime"/> value, stored in the registry.</returns>
        public DateTime GetLastAutoUpdateCheckDateTime()
        {
            DateTime result = DateTime.MinValue;
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(ObrotroRegistryPath))
                {
                    if (parentKey != null)
                    {
                        // Items can be null if they reside in 32 bit and being queried from 64 bit
                        string value = (string)parentKey.GetValue(LastAutoUpdateCheckDateTime);

                        parentKey.Close();

                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            result = DateTime.ParseExact(value, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Persist last auto update check date time in registry.
        /// </summary>
        /// <param name="dateTime">A <see cref="DateTime"/> value, stored in the registry.</param> 
        public bool SetAutoUpdateCheckDateTime(DateTime dateTime)
        {
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.CreateSubKey(ObrotroRegistryPath, true))
                {
                    if (parentKey != null)
                    {
                        parentKey.SetValue(LastAutoUpdateCheckDateTime, dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), RegistryValueKind.String);

                        parentKey.Close();
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the actual (Entire Installation) ICA Client installation path. If any exception occurs while fetching the path, empty string is returned.
        /// </summary>
        /// <returns>A <see cref="string"/> value, containing the ICA Client Installtion path.</returns>
        public string GetIcaClientInstallationPath()
        {
            try
            {
                string icaclientInstallPath = string.Empty;
                using (RegistryKey parentKey = (NativeUpdaterHelper.IsPreviousAdminInstall() ? Registry.LocalMachine : Registry.CurrentUser).OpenSubKey(IcaClientInstallRegistryPath))
                {
                    object value = parentKey?.GetValue(InstallFolderKey);

                    if (value != null && Directory.Exists(value.ToString()))
                    {
                        icaclientInstallPath = value.ToString();
                    }

                    parentKey?.Close();
                }

                return icaclientInstallPath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fetches the actual (Entire Installation) ICA Client installation path. If any exception occurs while fetching the path, empty string is returned.
        /// Assumption: Upgrade/Install is doing EUP, hence no need to check on HKCU for InstallFolder value.
        /// </summary>
        /// <returns>A <see cref="string"/> value, containing the ICA Client Installtion path.</returns>
        public string GetIcaClientInstallationPathForAdmin()
        {
            try
            {
                string icaclientInstallPath = string.Empty;
                using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(IcaClientInstallRegistryPath))
                {
                    object value = parentKey?.GetValue(InstallFolderKey);

                    if (value != null && Directory.Exists(value.ToString()))
                    {
                        icaclientInstallPath = value.ToString();
                    }

                    parentKey?.Close();
                }

                return icaclientInstallPath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Fetches the installation folder for ADP component
        /// </summary>
        /// <returns></returns>
        public string GetADPInstallationPathForAdmin()
        {
            try
            {
                string adpInstallPath = string.Empty;
                using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(ADPInstallRegistryPath))
                {
                    object value = parentKey?.GetValue(InstallDir);

                    if (value != null && Directory.Exists(value.ToString()))
                    {
                        adpInstallPath = value.ToString();
                    }

                    parentKey?.Close();
                }

                return adpInstallPath;
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Gets update binaries folder path based on the operating system.
        /// Returns a path like - %USERPROFILE%\Citrix\UpdaterBinaries\{new guid}
        /// On a 64 bit system any system32 part of the path is replaced by SysWOW64.
        /// </summary>
        /// <returns></returns>
        public string GetUpdateBinariesFolderPath()
        {
            try
            {
                string userFolder = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                string updateBinariesFolderPath = Path.Combine(userFolder, UpdateBinariesFolderName, Guid.NewGuid().ToString());

                if (Environment.Is64BitOperatingSystem)  // Returning 64 bit path for Update binaries location
                {
                    return Regex.Replace(updateBinariesFolderPath,
                                 "system32",
                                 "SysWOW64",
                                 RegexOptions.IgnoreCase);
                }

                return updateBinariesFolderPath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fetches the actual installation folder path of ICA Client/Receiver Component (Ex: %Installation folder%\ICA Client\Receiver). 
        /// If any exception occurs while fetching the path, empty string is returned.
        /// </summary>
        /// <returns>A <see cref="string"/> value, containing the Receiver component installtion path.</returns>
        public string GetReceiverFolderPath()
        {
            try
            {
                string receiverFolderPath = Path.Combine(this.GetIcaClientInstallationPath(), @"Receiver");

                return Directory.Exists(receiverFolderPath) ? receiverFolderPath : string.Empty;
            }
            catch (Exception)
            {
                // Ignore - Return default (empty string)
                return string.Empty;
            }
        }

        /// <summary>
        /// Fetches the actual installation folder path of ICA Client/AuthManager Component (Ex: %Installation folder%\ICA Client\AuthManager). 
        /// If any exception occurs while fetching the path, empty string is returned.
        /// </summary>
        /// <returns>A <see cref="string"/> value, containing the AuthManager component installtion path.</returns>
        public string GetAuthManagerFolderPathForAdmin()
        {
            try
            {
                string icaClientInstallationPath = this.GetIcaClientInstallationPathForAdmin();
                if (string.IsNullOrEmpty(icaClientInstallationPath))
                {
                    return string.Empty;
                }

                string authManagerFolderPath = Path.Combine(icaClientInstallationPath, AuthManagerFolderName);
                return Directory.Exists(authManagerFolderPath) ? authManagerFolderPath : string.Empty;
            }
            catch (Exception)
            {
                // Ignore - Return default (empty string)
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets EP usb driver registry value. This method checks if 'LowerFilters' key is already present in the registry, and appends EP usb driver filter to its value, 
        /// if EP usb driver value is not present in 'LowerFilters'. This might have other values based on the machine. 
        /// So we append only EP usb filter driver value, if not present.
        /// In case, 'LowerFilters' key is not present in the registry, it creates a new key 'LowerFilters' and adds EP usb filter driver as its value.
        /// </summary>
        /// <returns>A <see cref="bool"/> value.</returns>
        public bool SetEpUsbFilterRegValue()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(LowerFiltersPath, true))
                {
                    if (!Array.Exists(key.GetValueNames(), valueName => valueName == LowerFiltersKeyName))
                    {
                        // If there is no value for lowerfilters, add the EP usb filter
                        key.SetValue(LowerFiltersKeyName, new[] { EpusbLowerfiltersValue }, RegistryValueKind.MultiString);
                    }
                    else
                    {
                        List<string> lowerFiltersValues = new List<string>(key.GetValue(LowerFiltersKeyName) as string[]);

                        if (!lowerFiltersValues.Contains(EpusbLowerfiltersValue))
                        {
                            lowerFiltersValues.Add(EpusbLowerfiltersValue);
                            key.SetValue(LowerFiltersKeyName, lowerFiltersValues.ToArray(), RegistryValueKind.MultiString);
                        }
                    }

                    key.Close();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets EP driver registry value. EP depends on few drivers, this is to ensure we change the below driver values which are essential for entryprotect running on the machine.
        /// ctxapdriver, ctxapinject, appprotectionsvc, ctxapusbfilter
        /// </summary>
        /// <returns>A <see cref="bool"/> value.</returns>
        public bool SetAppProtectionDriverStartType()
        {
            try
            {
                using (RegistryKey entryProtectDriverKey = Registry.LocalMachine.CreateSubKey(EntryProtectDriverPath, true))
                {
                    using (RegistryKey epInjectDriverkey = Registry.LocalMachine.CreateSubKey(EpInjectDriverPath, true))
                    {
                        using (RegistryKey appPSvcKey = Registry.LocalMachine.CreateSubKey(AppPSvcPath, true))
                        {
                            using (RegistryKey usbDriverKey = Registry.LocalMachine.CreateSubKey(UsbDriverPath, true))
                            {
                                if (entryProtectDriverKey != null && epInjectDriverkey != null && appPSvcKey != null && usbDriverKey != null)
                                {
                                    entryProtectDriverKey.SetValue(StartTypeKeyName, EntryProtectStartTypeValue, RegistryValueKind.DWord);
                                    epInjectDriverkey.SetValue(StartTypeKeyName, EpInjectStartTypeValue, RegistryValueKind.DWord);
                                    appPSvcKey.SetValue(StartTypeKeyName, AppPSvcStartTypeValue, RegistryValueKind.DWord);
                                    usbDriverKey.SetValue(StartTypeKeyName, USBDriverStartTypeValue, RegistryValueKind.DWord);
                                    entryProtectDriverKey.Close();
                                    epInjectDriverkey.Close();
                                    appPSvcKey.Close();
                                    usbDriverKey.Close();
                                    return true;
                                }

                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the appprotection key is present in the machine.
        /// </summary>
        /// <returns>A <see cref="bool"/> value.</returns>
        public bool isAppProtectionDormant()
        {
            return Registry.LocalMachine.OpenSubKey(IsAppProtectionActivePath)?.GetValue(IsAppProtectionActiveKeyName) == null;
        }

        /// <summary>
        /// Sets the Entryprotect registry valie.
        /// </summary>
        public void SetAppProtectionActivated()
        {
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.CreateSubKey(IsAppProtectionActivePath, true))
                {
                    parentKey?.SetValue(IsAppProtectionActiveKeyName, "true", RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                throw new Exception("Exception in SetAppProtectionActivated");
            }
        }
        /// <summary>
        /// Gets the string for entryprotect service which is the installation path of entryprotect.
        /// </summary>
        /// <returns>A <see cref="string"/> representing the ImagePath.</returns>
        public string GetAppProtectionServiceExePath()
        {
            string keyName = "ImagePath";
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(AppPSvcPath))
                {
                    return parentKey?.GetValue(keyName).ToString().Trim('"');
                }
            }
            catch (Exception)
            {
                // Ignore - Return empty string
                return string.Empty;
            }
        }
        /// <summary>
        /// Set the dataprotection registry key after upgrade.
        /// </summary>
        /// <param name="driverStartType">The driver start type to set as registry value.</param>
        /// <param name="serviceStartType">The service start type to set as registry value.</param>
        /// <returns>A <see cref="bool"/> representing success.</returns>
        public bool SetDataProtectionDriverStartType(int driverStartType, int serviceStartType)
        {
            bool driverOperationsSucceeded = false;
            bool serviceOperationsSucceeded = false;
            try
            {
                using (RegistryKey ctxSupportDriverKey = Registry.LocalMachine.CreateSubKey(CtxSupportDriverPath, true))
                {
                    using (RegistryKey ctxIsolateDriverKey = Registry.LocalMachine.CreateSubKey(CtxIsolateDriverPath, true))
                    {
                        using (RegistryKey ctxdt2DriverKey = Registry.LocalMachine.CreateSubKey(CtxDt2DriverPath, true))
                        {
                            using (RegistryKey ctxds2DriverKey = Registry.LocalMachine.CreateSubKey(CtxDs2DriverPath, true))
                            {
                                if (ctxSupportDriverKey != null && ctxIsolateDriverKey != null && ctxdt2DriverKey != null && ctxds2DriverKey != null)
                                {
                                    ctxSupportDriverKey.SetValue(StartTypeKeyName, driverStartType, RegistryValueKind.DWord);
                                    ctxIsolateDriverKey.SetValue(StartTypeKeyName, driverStartType, RegistryValueKind.DWord);
                                    ctxdt2DriverKey.SetValue(StartTypeKeyName, driverStartType, RegistryValueKind.DWord);
                                    ctxds2DriverKey.SetValue(StartTypeKeyName, driverStartType, RegistryValueKind.DWord);
                                    ctxIsolateDriverKey.Close();
                                    ctxdt2DriverKey.Close();
                                    ctxds2DriverKey.Close();
                                    driverOperationsSucceeded = true;
                                }

                                if (ctxSupportDriverKey != null)
                                {
                                    ctxSupportDriverKey.Close();
                                }

                                if (ctxIsolateDriverKey != null)
                                {
                                    ctxIsolateDriverKey.Close();
                                }

                                if (ctxdt2DriverKey != null)
                                {
                                    ctxdt2DriverKey.Close();
                                }

                                if (ctxds2DriverKey != null)
                                {
                                    ctxds2DriverKey.Close();
                                }
                            }
                        }
                    }
                }

                if (driverOperationsSucceeded)
                {
                    using (RegistryKey ctxAdpPolicyServiceKey = Registry.LocalMachine.CreateSubKey(CtxAdpPolicyServicePath, true))
                    {
                        using (RegistryKey ctxPkmServiceKey = Registry.LocalMachine.CreateSubKey(CtxPkmServicePath, true))
                        {
                            if (ctxAdpPolicyServiceKey != null && ctxPkmServiceKey != null)
                            {
                                ctxAdpPolicyServiceKey.SetValue(StartTypeKeyName, serviceStartType, RegistryValueKind.DWord);
                                ctxPkmServiceKey.SetValue(StartTypeKeyName, serviceStartType, RegistryValueKind.DWord);
                                serviceOperationsSucceeded = true;
                            }

                            if (ctxAdpPolicyServiceKey != null)
                            {
                                ctxAdpPolicyServiceKey.Close();
                            }

                            if (ctxPkmServiceKey != null)
                            {
                                ctxPkmServiceKey.Close();
                            }
                        }
                    }
                }

                return driverOperationsSucceeded && serviceOperationsSucceeded;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the Appdataprotection.exe is successully installed as a service on the machine.
        /// </summary>
        /// <returns>A <see cref="bool"/> representing success.</returns>
        public bool IsDataProtectionOnDemandInstallationDone()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(IsDataProtectionActivePath))
            {
                return key?.GetValue(IsAppDataProtectionOnDemandInstallationDone) != null;
            }
        }

        /// <summary>
        /// Sets the Dataroprotection registry valie.
        /// </summary>
        public void SetDataProtectionOnDemandInstallationDone()
        {
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.CreateSubKey(IsDataProtectionActivePath, true))
                {
                    parentKey?.SetValue(IsAppDataProtectionOnDemandInstallationDone, "true", RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                throw new Exception("Exception in SetDataProtectionOnDemandInstallationDone");
            }
        }
        /// <summary>
        /// Checks if the appataprotection key is present in the machine.
        /// </summary>
        /// <returns>A <see cref="bool"/> value.</returns>
        public bool IsDataProtectionDormant()
        {
            return Registry.LocalMachine.OpenSubKey(IsDataProtectionActivePath)?.GetValue(IsDataProtectionActiveKeyName) == null;
        }

        /// <summary>
        /// Sets the Dataroprotection registry valie.
        /// </summary>
        public void SetDataProtectionActivated()
        {
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.CreateSubKey(IsDataProtectionActivePath, true))
                {
                    parentKey?.SetValue(IsDataProtectionActiveKeyName, "true", RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                throw new Exception("Exception in SetDataProtectionActivated");
            }
        }

        /// <summary>
        /// Sets the dataprotection registry value
        /// </summary>
        public void SetDataProtectionDeactivated()
        {
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.CreateSubKey(IsDataProtectionActivePath, true))
                {
                    parentKey?.SetValue(IsDataProtectionActiveKeyName, "false", RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                throw new Exception("Exception in SetDataProtectionDeactivated");
            }
        }

        /// <summary>
        /// Gets the string for dataprotection service which is the installation path of dataprotection.
        /// </summary>
        /// <returns>A <see cref="string"/> representing the ImagePath.</returns>
        public string GetDataProtectionServiceExePath()
        {
            string keyName = "ImagePath";
            try
            {
                using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(CtxPkmServicePath))
                {
                    return parentKey?.GetValue(keyName).ToString().Trim('"');
                }
            }
            catch (Exception)
            {
                // Ignore - Return empty string
                return string.Empty;
            }
        }

        /// <summary>
        /// Restore AC install folder location registry key if it does not exist.
        /// </summary>
        /// <returns></returns>
        public void FixComponentInstallPath()
        {
            try
            {
                RegistryKey parentKey = NativeUpdaterHelper.IsPreviousAdminInstall() ? Registry.LocalMachine : Registry.CurrentUser;
                string acInstallPath;
                try
                {
                    using (RegistryKey key = parentKey.OpenSubKey(IcaClientInstallRegistryPath))
                    {
                        // Items can be null if they reside in 32 bit and being queried from in 64 bit
                        object value = key?.GetValue(InstallFolderKey);
                        if (value != null && Directory.Exists(value.ToString()))
                        {
                            // Path is valid, nothing to fix
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    // Ignore
                }

                acInstallPath = new CWAHelper().GetCWAInstallLocationFromMSUninstallKey();
                acInstallPath = Path.Combine(acInstallPath, "ICA Client" + Path.DirectorySeparatorChar);
                if (Directory.Exists(acInstallPath))
                {
                    // Do best effort
                    using (RegistryKey acKey = parentKey.CreateSubKey(IcaClientInstallRegistryPath))
                    {
                        acKey?.SetValue(InstallFolderKey, acInstallPath, RegistryValueKind.String);
                        acKey?.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Ignore errors
            }
        }

        public DateTime GetCurrentDateTime()
        {
            return DateTime.Now;
        }

        public bool DeleteOldPluginInstallStatusRegistryKeyIfExists()
        {
            string keyName = "Software\\Obrotro\\ICA Client\\AutoUpdate";
            try
            {
                
                using (RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(keyName, true))
                {
                    if (parentKey != null)
                    {
                        parentKey.DeleteSubKeyTree("PluginInstallStatus");
                        return true;
                    }
                }
            }
            catch(Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Start types of a Windows service or driver.
        /// </summary>
        public enum ServiceStartType : int
        {
            SERVICE_BOOT_START = 0,
            SERVICE_AUTO_START = 2,
            SERVICE_DEMAND_START = 3,
            SERVICE_DISABLED = 4,
        }
    }
}
