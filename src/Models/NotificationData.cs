namespace UpdaterServiceUtility.Models
{
    /// <summary>
    /// Notification data passed to the Updater process through its arguments.
    /// </summary>
    public class NotificationData
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string ButtonText { get; set; }

        public ButtonAction ButtonAction { get; set; }

        public bool IsUpdateInstallInProgress { get; set; }

        public bool HideOkOpencwaRebootButton { get; set; }

        public string KnowMoreButtonText { get; set; }

        public ButtonAction KnowMoreButtonAction { get; set; }

        public bool HideKnowMoreButton { get; set; }
    }
}
