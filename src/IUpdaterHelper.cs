namespace UpdaterServiceUtility
{
    using System;
    using UpdaterServiceUtility.Models;

    /// <summary>
    /// Calls into the native updater helper, see <see cref="UpdaterHelper"/>.
    /// </summary>
    public interface IUpdaterHelper
    {
        void WriteUILog(string log);

        AUTOUPDATE_STATE GetAutoUpdateState(IntPtr policyinfo);

        uint SetUpdaterCheckTimeAsCurrentTime();

        uint UpdaterCleanUp();

        bool IsUserAdmin();

        bool IsShowSFPolicyPopUp();

        bool IsPreviousAdminInstall();

        void SetAutoUpdateCallerConfig(AUTOUPDATE_SCENARIO autoUpdateScenario, string pluginIDsList);

        void UpdateSpecifiedPluginStatus(string pluginId, PLUGININSTALL_STATUS statusCode);
    }
}
