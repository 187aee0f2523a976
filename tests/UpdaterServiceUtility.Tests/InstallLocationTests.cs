namespace UpdaterServiceUtility.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using UpdaterServiceUtility.Models;
    using Xunit;

    public class InstallLocationTests : IDisposable
    {
        private const string IcaClientKey = @"Software\Obrotro\Install\ICA Client";

        private const string AdpKey = @"SOFTWARE\Obrotro\Install\AppDataProtection";

        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\ObrotroOnlinePluginPackWeb";

        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        private readonly RegistryValues registryValues = new RegistryValues();

        public InstallLocationTests()
        {
            // Start from the registry that the service finds on a new machine.
            RemoveKeys();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("OBROTRO_PREVIOUS_ADMIN_INSTALL", null);
            RemoveKeys();
            Directory.Delete(this.root, true);
        }

        private static void RemoveKeys()
        {
            Registry.CurrentUser.DeleteSubKeyTree(IcaClientKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(IcaClientKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(AdpKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
        }

        private string Folder(params string[] names)
        {
            string path = Path.Combine(this.root, Path.Combine(names));
            Directory.CreateDirectory(path);
            return path;
        }

        private static void SetValue(RegistryKey hive, string key, string name, string value)
        {
            using (RegistryKey subKey = hive.CreateSubKey(key))
            {
                subKey.SetValue(name, value);
            }
        }

        [Fact]
        public void InstallFolderComesFromTheInstallsHive()
        {
            string userInstall = this.Folder("user", "ICA Client");
            string adminInstall = this.Folder("admin", "ICA Client");
            this.Folder("user", "ICA Client", "Receiver");
            this.Folder("admin", "ICA Client", "AuthManager");
            SetValue(Registry.CurrentUser, IcaClientKey, "InstallFolder", userInstall);
            SetValue(Registry.LocalMachine, IcaClientKey, "InstallFolder", adminInstall);
            SetValue(Registry.LocalMachine, AdpKey, "InstallDir", this.Folder("adp"));

            Assert.Equal(userInstall, this.registryValues.GetIcaClientInstallationPath());
            Assert.Equal(Path.Combine(userInstall, "Receiver"), this.registryValues.GetReceiverFolderPath());
            Assert.Equal(adminInstall, this.registryValues.GetIcaClientInstallationPathForAdmin());
            Assert.Equal(Path.Combine(adminInstall, "AuthManager"), this.registryValues.GetAuthManagerFolderPathForAdmin());
            Assert.Equal(Path.Combine(this.root, "adp"), this.registryValues.GetADPInstallationPathForAdmin());

            Environment.SetEnvironmentVariable("OBROTRO_PREVIOUS_ADMIN_INSTALL", "1");
            Assert.Equal(adminInstall, this.registryValues.GetIcaClientInstallationPath());
            Assert.Equal(string.Empty, this.registryValues.GetReceiverFolderPath());

            Directory.Delete(adminInstall, true);
            Assert.Equal(string.Empty, this.registryValues.GetIcaClientInstallationPath());
        }

        [Fact]
        public void LostInstallFolderIsRestoredFromTheUninstallEntry()
        {
            string installLocation = this.Folder("Obrotro");
            string restored = this.Folder("Obrotro", "ICA Client") + Path.DirectorySeparatorChar;
            SetValue(Registry.LocalMachine, UninstallKey, "InstallLocation", installLocation);
            SetValue(Registry.CurrentUser, IcaClientKey, "InstallFolder", Path.Combine(this.root, "lost"));

            this.registryValues.FixComponentInstallPath();
            Assert.Equal(restored, Registry.CurrentUser.OpenSubKey(IcaClientKey).GetValue("InstallFolder"));

            string valid = this.Folder("valid");
            SetValue(Registry.CurrentUser, IcaClientKey, "InstallFolder", valid);
            this.registryValues.FixComponentInstallPath();
            Assert.Equal(valid, Registry.CurrentUser.OpenSubKey(IcaClientKey).GetValue("InstallFolder"));
        }

        [Fact]
        public void PluginInstallInfoLivesInTheInstallFolder()
        {
            const string FileName = "ObrotroPluginInstallInfo.json";
            Assert.Equal(Path.Combine(Path.GetTempPath(), FileName), PluginInstallInfo.GetJsonFilePath());

            Environment.SetEnvironmentVariable("OBROTRO_PREVIOUS_ADMIN_INSTALL", "1");
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Obrotro", FileName), PluginInstallInfo.GetJsonFilePath());
            Environment.SetEnvironmentVariable("OBROTRO_PREVIOUS_ADMIN_INSTALL", null);

            string install = this.Folder("ICA Client");
            SetValue(Registry.CurrentUser, IcaClientKey, "InstallFolder", install);
            string path = PluginInstallInfo.GetJsonFilePath();
            Assert.Equal(Path.Combine(install, FileName), path);

            var info = new PluginInstallInfo
            {
                RebootRequired = true,
                Installers = new List<Installer>
                {
                    new Installer { Id = "1", NameInCatalog = "Teams", NameInAppConfig = "MsTeamsPlugin", InstallStatus = InstallStatus.Installed, InstallerVersion = "1.2", InstallTime = new DateTime(2026, 12, 1, 8, 30, 0) },
                    new Installer { Id = "2", NameInCatalog = "Zoom", NameInAppConfig = "ZoomPlugin", InstallStatus = InstallStatus.Failed, InstallerVersion = "5.0" },
                },
            };
            File.WriteAllText(path, JsonConvert.SerializeObject(info));

            string json = File.ReadAllText(path);
            Assert.Equal(json, JsonConvert.SerializeObject(JsonConvert.DeserializeObject<PluginInstallInfo>(json)));
            Assert.Contains("\"InstallStatus\":2", json);
        }
    }
}
