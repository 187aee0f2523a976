namespace UpdaterServiceUtility.Tests
{
    using System;
    using System.IO;
    using UpdaterServiceUtility.Models;
    using Xunit;

    public class UpdaterHelperTests : IDisposable
    {
        private readonly string logPath = Path.GetTempFileName();

        private readonly IUpdaterHelper helper = new UpdaterHelper();

        public UpdaterHelperTests()
        {
            Environment.SetEnvironmentVariable("OBROTRO_UPDATER_UI_LOG", this.logPath);
        }

        public void Dispose()
        {
            foreach (string name in new[] { "OBROTRO_UPDATER_UI_LOG", "OBROTRO_AUTOUPDATE_STATE", "OBROTRO_SHOW_SF_POLICY_POPUP" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }

            File.Delete(this.logPath);
        }

        [Fact]
        public void CallsReachTheHelperLog()
        {
            this.helper.WriteUILog("Service started: Überprüfung");
            NativeUpdaterHelper._genericAutoUpdateScenario = true;
            this.helper.SetAutoUpdateCallerConfig(AUTOUPDATE_SCENARIO.GENERIC, "");
            Assert.True(NativeUpdaterHelper._genericAutoUpdateScenario);
            this.helper.SetAutoUpdateCallerConfig(AUTOUPDATE_SCENARIO.INSTALL_SPECIFIED_PLUGINS, "plugin1,plugin2");
            this.helper.UpdateSpecifiedPluginStatus("plugin1", PLUGININSTALL_STATUS.FAILED);

            Assert.False(NativeUpdaterHelper._genericAutoUpdateScenario);
            Assert.Equal("plugin1,plugin2", NativeUpdaterHelper._pluginIDsList);
            Assert.Equal(
                new[] { "Service started: Überprüfung", "SetAutoUpdateCallConfig scenario=0 plugins=", "SetAutoUpdateCallConfig scenario=2 plugins=plugin1,plugin2", "UpdateSpecifiedPluginStatus plugin=plugin1 status=2" },
                File.ReadAllLines(this.logPath));
        }

        [Fact]
        public void AnswersAreTheHelpers()
        {
            Assert.Equal(AUTOUPDATE_STATE.AUTO, this.helper.GetAutoUpdateState(IntPtr.Zero));
            Assert.False(this.helper.IsShowSFPolicyPopUp());

            Environment.SetEnvironmentVariable("OBROTRO_AUTOUPDATE_STATE", "2");
            Environment.SetEnvironmentVariable("OBROTRO_SHOW_SF_POLICY_POPUP", "1");

            Assert.Equal(AUTOUPDATE_STATE.DISABLED, this.helper.GetAutoUpdateState(IntPtr.Zero));
            Assert.True(this.helper.IsShowSFPolicyPopUp());
            Assert.Equal(Environment.UserName == "root", this.helper.IsUserAdmin());
        }
    }
}
