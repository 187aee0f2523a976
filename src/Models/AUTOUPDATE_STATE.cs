namespace UpdaterServiceUtility.Models
{
    /// <summary>
    /// State of the auto update, as the native updater helper answers it.
    /// </summary>
    public enum AUTOUPDATE_STATE
    {
        AUTO,
        MANUAL,
        DISABLED
    }
}
