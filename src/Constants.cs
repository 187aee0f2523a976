namespace UpdaterServiceUtility
{
    /// <summary>
    /// Constants shared by the updater service utilities.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Name of the folder, beside the update binaries folders, that holds the binaries downloaded by the Updater.
        /// </summary>
        public const string DownloadedBinariesFolder = "DownloadedBinaries";
    }
}
