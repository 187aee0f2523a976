namespace UpdaterServiceUtility.Models
{
    /// <summary>
    /// Install status of a plugin, handed to the native updater helper.
    /// </summary>
    public enum PLUGININSTALL_STATUS
    {
        NOT_INSTALLED,
        INSTALLED,
        FAILED
    }
}
