namespace Example
{
    using System;
    using UpdaterServiceUtility;
    using UpdaterServiceUtility.Models;
    using UpdaterServiceUtility.ProcessLaunch;

    /// <summary>
    /// What the updater service does when an update check may be due.
    /// Usage: Example.exe CHANNEL UPDATER_PROGRAM
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string channel = args[0];
            string updaterPath = args[1];
            IRegistryValues registryValues = new RegistryValues();

            double intervalMS = registryValues.GetPeriodicUpdateCheckIntervalInMS(channel);
            DateTime lastCheck = registryValues.GetLastAutoUpdateCheckDateTime();
            DateTime now = registryValues.GetCurrentDateTime();
            Console.WriteLine($"Check interval for {channel}: {TimeSpan.FromMilliseconds(intervalMS)}; last check: {lastCheck:s}");

            DateTime nextCheck = lastCheck.AddMilliseconds(intervalMS);
            if (now < nextCheck)
            {
                Console.WriteLine($"No check is due; the next one is at {nextCheck:s}");
                return;
            }

            Console.WriteLine($"Check time {now:s} stored: {registryValues.SetAutoUpdateCheckDateTime(now)}");

            IUpdaterHelper updaterHelper = new UpdaterHelper();
            updaterHelper.WriteUILog($"Update check due for the {channel} channel");
            Console.WriteLine("UI log written");

            string notification = NotificationDataProcessing.EncodeNotificationData("Obrotro Receiver", "Checking for updates", "Ok", ButtonAction.Ok, false, false, "Know more", ButtonAction.KnowMore, true);
            Console.WriteLine($"Notification: {notification}");

            bool launched = LaunchProcess.LaunchProcessInLoggedInUserContext(updaterPath, notification);
            Console.WriteLine($"Updater {updaterPath} launched in the logged-on user's context and ended: {launched}");
        }
    }
}
