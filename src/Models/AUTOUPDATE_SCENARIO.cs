namespace UpdaterServiceUtility.Models
{
    /// <summary>
    /// Scenario of an auto update, handed to the native updater helper as an int.
    /// </summary>
    public enum AUTOUPDATE_SCENARIO
    {
        GENERIC,
        FTU,
        INSTALL_SPECIFIED_PLUGINS
    }
}
