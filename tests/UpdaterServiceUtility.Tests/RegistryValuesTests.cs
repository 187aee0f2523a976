namespace UpdaterServiceUtility.Tests
{
    using System;
    using System.Globalization;
    using Microsoft.Win32;
    using Xunit;

    public class RegistryValuesTests : IDisposable
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

        private const string LowerFiltersKey = @"SYSTEM\CurrentControlSet\Control\Class\{36FC9E60-C465-11CF-8056-444553540000}";

        private const string IcaClientKey = @"SOFTWARE\Obrotro\ICA Client";

        private readonly RegistryValues registryValues = new RegistryValues();

        public RegistryValuesTests()
        {
            // Start from the registry that the service finds on a new machine, e.g. after a run of the example.
            this.Dispose();
        }

        public void Dispose()
        {
            foreach (string key in new[] { IcaClientKey, LowerFiltersKey, @"Software\Obrotro\AppProtection", @"SOFTWARE\Obrotro\AppDataProtection" })
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }

            foreach (string service in new[] { "ctxapdriver", "ctxapinject", "appprotectionsvc", "ctxapusbfilter", "ctxsupport", "ctxisolate", "ctxdt2", "ctxds2", "CtxAdpPolicy", "CtxPkm" })
            {
                Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + service, false);
            }
        }

        private static object GetValue(string key, string name)
        {
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(key))
            {
                return subKey?.GetValue(name);
            }
        }

        private static void SetValue(string key, string name, object value)
        {
            using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey(key))
            {
                subKey.SetValue(name, value);
            }
        }

        [Fact]
        public void CheckIntervalFollowsTheChannelUnlessTheRegistryOverridesIt()
        {
            Assert.Equal(TimeSpan.FromHours(24).TotalMilliseconds, this.registryValues.GetPeriodicUpdateCheckIntervalInMS("Release"));
            Assert.Equal(TimeSpan.FromHours(1).TotalMilliseconds, this.registryValues.GetPeriodicUpdateCheckIntervalInMS("canary"));

            SetValue(IcaClientKey, "PeriodicUpdateCheckIntervalInSeconds", 600);
            Assert.Equal(600000, this.registryValues.GetPeriodicUpdateCheckIntervalInMS("Release"));
            Assert.Equal(600000, this.registryValues.GetPeriodicUpdateCheckIntervalInMS("Canary"));
        }

        [Fact]
        public void LastCheckTimeReadsBackToTheSecond()
        {
            Assert.Equal(DateTime.MinValue, this.registryValues.GetLastAutoUpdateCheckDateTime());

            Assert.True(this.registryValues.SetAutoUpdateCheckDateTime(new DateTime(2026, 12, 11, 9, 15, 42, 678)));
            Assert.Equal(new DateTime(2026, 12, 11, 9, 15, 42), this.registryValues.GetLastAutoUpdateCheckDateTime());

            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // The Thai Buddhist calendar counts 2569 for 2026.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                Assert.True(this.registryValues.SetAutoUpdateCheckDateTime(new DateTime(2026, 12, 11, 9, 15, 42)));
                Assert.Equal(new DateTime(2026, 12, 11, 9, 15, 42), this.registryValues.GetLastAutoUpdateCheckDateTime());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AppProtectionSetup()
        {
            Assert.True(this.registryValues.SetEpUsbFilterRegValue());
            Assert.Equal(new[] { "ctxapusbfilter" }, GetValue(LowerFiltersKey, "LowerFilters"));
            SetValue(LowerFiltersKey, "LowerFilters", new[] { "partmgr" });
            this.registryValues.SetEpUsbFilterRegValue();
            this.registryValues.SetEpUsbFilterRegValue();
            Assert.Equal(new[] { "partmgr", "ctxapusbfilter" }, GetValue(LowerFiltersKey, "LowerFilters"));

            Assert.True(this.registryValues.SetAppProtectionDriverStartType());
            Assert.Equal(new object[] { 2, 1, 2, 3 }, Array.ConvertAll(new[] { "ctxapdriver", "ctxapinject", "appprotectionsvc", "ctxapusbfilter" }, s => GetValue(ServicesKey + s, "Start")));

            Assert.True(this.registryValues.isAppProtectionDormant());
            this.registryValues.SetAppProtectionActivated();
            Assert.False(this.registryValues.isAppProtectionDormant());

            SetValue(ServicesKey + "appprotectionsvc", "ImagePath", "\"/opt/Obrotro/AppProtectionService.exe\"");
            Assert.Equal("/opt/Obrotro/AppProtectionService.exe", this.registryValues.GetAppProtectionServiceExePath());
        }

        [Fact]
        public void DataProtectionSetup()
        {
            Assert.True(this.registryValues.SetDataProtectionDriverStartType(1, 3));
            Assert.Equal(new object[] { 1, 1, 1, 1, 3, 3 }, Array.ConvertAll(new[] { "ctxsupport", "ctxisolate", "ctxdt2", "ctxds2", "CtxAdpPolicy", "CtxPkm" }, s => GetValue(ServicesKey + s, "Start")));

            Assert.False(this.registryValues.IsDataProtectionOnDemandInstallationDone());
            this.registryValues.SetDataProtectionOnDemandInstallationDone();
            Assert.True(this.registryValues.IsDataProtectionOnDemandInstallationDone());

            Assert.True(this.registryValues.IsDataProtectionDormant());
            this.registryValues.SetDataProtectionActivated();
            Assert.False(this.registryValues.IsDataProtectionDormant());
            this.registryValues.SetDataProtectionDeactivated();
            Assert.Equal("false", GetValue(@"SOFTWARE\Obrotro\AppDataProtection", "IsAppDataProtectionActive"));

            SetValue(ServicesKey + "CtxPkm", "ImagePath", "\"/opt/Obrotro/CtxPkm.exe\"");
            Assert.Equal("/opt/Obrotro/CtxPkm.exe", this.registryValues.GetDataProtectionServiceExePath());
        }

        [Fact]
        public void OldPluginInstallStatusKeyIsRemovedOnce()
        {
            Registry.LocalMachine.CreateSubKey(IcaClientKey + @"\AutoUpdate\PluginInstallStatus").Close();

            Assert.True(this.registryValues.DeleteOldPluginInstallStatusRegistryKeyIfExists());
            Assert.Null(Registry.LocalMachine.OpenSubKey(IcaClientKey + @"\AutoUpdate\PluginInstallStatus"));
            Assert.False(this.registryValues.DeleteOldPluginInstallStatusRegistryKeyIfExists());
        }
    }
}
