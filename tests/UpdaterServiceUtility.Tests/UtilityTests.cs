namespace UpdaterServiceUtility.Tests
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Xunit;
    using static UpdaterServiceUtility.Models.WinApi;

    public class UtilityTests
    {
        private readonly Utility utility = new Utility();

        [Fact]
        public void DownloadedBinariesAreRemoved()
        {
            RegistryValues registryValues = new RegistryValues();
            string binaries = registryValues.GetUpdateBinariesFolderPath();
            string common = Path.GetDirectoryName(binaries);
            bool commonExisted = Directory.Exists(common);
            Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), binaries);
            Assert.NotEqual(binaries, registryValues.GetUpdateBinariesFolderPath());

            Directory.CreateDirectory(Path.Combine(binaries, "Receiver"));
            File.WriteAllText(Path.Combine(binaries, "Receiver", "setup.exe"), "MZ");
            Assert.True(this.utility.DeleteDirectory(binaries));
            Assert.False(Directory.Exists(binaries));
            Assert.True(this.utility.DeleteDirectory(binaries));

            string downloaded = Path.Combine(common, "DownloadedBinaries");
            Directory.CreateDirectory(downloaded);
            File.WriteAllText(Path.Combine(downloaded, "update.exe"), "MZ");
            this.utility.CleanCommonDownloadedBinariesFolder();
            Assert.False(Directory.Exists(downloaded));
            if (!commonExisted)
            {
                Directory.Delete(common);
            }
        }

        [Fact]
        public void ManagementScopeFitsTheProcessArchitecture()
        {
            System.Management.ManagementScope scope = this.utility.GetManagementScopeForPath(@"root\SecurityProvider");

            Assert.Equal(@"root\SecurityProvider", scope.Path.Path);
            Assert.True(scope.Options.EnablePrivileges);
            Assert.Equal(Environment.Is64BitProcess ? 64 : 32, scope.Options.Context["__ProviderArchitecture"]);
            Assert.Equal(true, scope.Options.Context["__RequiredArchitecture"]);
        }

        [Fact]
        public void CopyDataReachesTheWindowThatIsThere()
        {
            string windows = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(windows);
            File.WriteAllText(Path.Combine(windows, "4242"), string.Empty);
            Environment.SetEnvironmentVariable("OBROTRO_WINDOWS", windows);
            byte[] bytes = Encoding.UTF8.GetBytes("UpdateAvailable");
            var copyData = new COPYDATASTRUCT { cbData = bytes.Length, lpData = Marshal.AllocHGlobal(bytes.Length) };
            Marshal.Copy(bytes, 0, copyData.lpData, bytes.Length);
            try
            {
                Assert.Equal(1, this.utility.SendUpdaterMessage(new IntPtr(4242), 74, 0, ref copyData));
                Assert.Equal("UpdateAvailable", File.ReadAllText(Path.Combine(windows, "4242")));
                Assert.Equal(-1, this.utility.SendUpdaterMessage(new IntPtr(4243), 74, 0, ref copyData));
            }
            finally
            {
                Marshal.FreeHGlobal(copyData.lpData);
                Environment.SetEnvironmentVariable("OBROTRO_WINDOWS", null);
                Directory.Delete(windows, true);
            }
        }
    }
}
