/*
 * Defines the JSON shape of a plugin install record, a list of installer entries plus a reboot
 * flag, mapped through Newtonsoft.Json attributes, and works out where that record's file lives.
 * The folder depends on a native check for a previous admin install: if there was one, a location
 * from CWAUtility is used; otherwise a path read through RegistryValues, or the temp folder when
 * that path is blank.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UpdaterServiceUtility.Models;
using UtilityDotNet;

namespace UpdaterServiceUtility
{
    public class PluginInstallInfo
    {
        [JsonProperty("Installers")]
        public List<Installer> Installers { get; set; }

        [JsonProperty("RebootRequired")]
        public bool RebootRequired { get; set; }

        /// <summary>
        /// Worked example: with no previous admin install and a registry path that is empty or
        /// whitespace, the result is the temp folder joined with ObrotroPluginInstallInfo.json.
        /// </summary>
        public static string GetJsonFilePath()
        {
            string rootPath;
            if (NativeUpdaterHelper.IsPreviousAdminInstall())
            {
                rootPath = new CWAUtility().GetProgramFilesObrotroLocation();
            }
            else
            {
                string icaClientLocation = new RegistryValues().GetIcaClientInstallationPath();
                rootPath = !string.IsNullOrWhiteSpace(icaClientLocation) ? icaClientLocation : Path.GetTempPath();
            }

            return Path.Combine(rootPath, "ObrotroPluginInstallInfo.json");
        }
    }

    public class Installer
    {
        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("NameInCatalog")]
        public string NameInCatalog { get; set; }

        [JsonProperty("NameInAppConfig")]
        public string NameInAppConfig { get; set; }

        [JsonProperty("InstallStatus")]
        public InstallStatus InstallStatus { get; set; }

        [JsonProperty("InstallerVersion")]
        public string InstallerVersion { get; set; }

        [JsonProperty("InstallTime")]
        public DateTime InstallTime { get; set; }
    }
}
