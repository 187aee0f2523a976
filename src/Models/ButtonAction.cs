namespace UpdaterServiceUtility.Models
{
    /// <summary>
    /// What a button of the notification does.
    /// </summary>
    public enum ButtonAction
    {
        Ok,
        OpenCwa,
        Reboot,
        KnowMore
    }
}
