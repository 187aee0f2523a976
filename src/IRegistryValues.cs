namespace UpdaterServiceUtility
{
    using System;

    /// <summary>
    /// Updater settings, install locations and protection setup in the registry, see <see cref="RegistryValues"/>.
    /// </summary>
    public interface IRegistryValues
    {
        double GetPeriodicUpdateCheckIntervalInMS(string ChannelName);

        DateTime GetLastAutoUpdateCheckDateTime();

        bool SetAutoUpdateCheckDateTime(DateTime dateTime);

        string GetIcaClientInstallationPath();

        string GetIcaClientInstallationPathForAdmin();

        string GetADPInstallationPathForAdmin();

        string GetUpdateBinariesFolderPath();

        string GetReceiverFolderPath();

        string GetAuthManagerFolderPathForAdmin();

        bool SetEpUsbFilterRegValue();

        bool SetAppProtectionDriverStartType();

        bool isAppProtectionDormant();

        void SetAppProtectionActivated();

        string GetAppProtectionServiceExePath();

        bool SetDataProtectionDriverStartType(int driverStartType, int serviceStartType);

        bool IsDataProtectionOnDemandInstallationDone();

        void SetDataProtectionOnDemandInstallationDone();

        bool IsDataProtectionDormant();

        void SetDataProtectionActivated();

        void SetDataProtectionDeactivated();

        string GetDataProtectionServiceExePath();

        void FixComponentInstallPath();

        DateTime GetCurrentDateTime();

        bool DeleteOldPluginInstallStatusRegistryKeyIfExists();
    }
}
