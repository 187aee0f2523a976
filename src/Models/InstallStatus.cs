namespace UpdaterServiceUtility.Models
{
    /// <summary>
    /// Install status of an installer in the plugin install info.
    /// </summary>
    public enum InstallStatus
    {
        NotInstalled,
        Installed,
        Failed
    }
}
