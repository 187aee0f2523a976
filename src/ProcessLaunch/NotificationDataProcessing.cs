namespace UpdaterServiceUtility.ProcessLaunch
{
    using System;
    using System.Text;

    using Newtonsoft.Json;
    using UpdaterServiceUtility.Models;

    /// <summary>
    /// Class containing methods to process notification data to pass messages to UpdaterProcess through arguments.
    /// </summary>
    public static class NotificationDataProcessing
    {
        /// <summary>
        /// Gets the notification data from the encoded string.
        /// </summary>
        /// <param name="argument">The encoded notification data.</param>
        /// <returns>The extracted notification data.</returns>
        public static NotificationData DecodeNotificationData(string argument)
        {
            if (string.IsNullOrWhiteSpace(argument))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<NotificationData>(Encoding.UTF8.GetString(Convert.FromBase64String(argument)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Encodes notification data.
        /// </summary>
        /// <param name="title">The title of the notification.</param>
        /// <param name="message">The message body to display in the notification.</param>
        /// <param name="buttonText">The text on the button in the notification.</param>
        /// <param name="buttonAction">The action of the button in the notification.</param>
        /// <param name="isUpdateInstallInProgress">becomes true when the notification is being called during Installation of components.</param>
        /// <param name="hideOkOpencwaRebootButton">becomes true when the main button should be hidden</param>
        /// <param name="knowMoreButtonText">The text on the seconday button in the notification.</param>
        /// <param name="knowMoreButtonAction">The action of the secondary button in the notification.</param>
        /// <param name="hideKnowMoreButton">becomes true when the "Know More" button should be hidden.</param>
        /// <returns>The encoded notification data.</returns>
        public static string EncodeNotificationData(string title, string message, string buttonText, ButtonAction buttonAction, bool isUpdateInstallInProgress, bool hideOkOpencwaRebootButton, string knowMoreButtonText, ButtonAction knowMoreButtonAction, bool hideKnowMoreButton)
        {
            if (string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(message) || string.IsNullOrWhiteSpace(buttonText) || string.IsNullOrWhiteSpace(knowMoreButtonText))
            {
                return string.Empty;
            }

            try
            {
                NotificationData notificationData = new NotificationData()
                {
                    Title = title,
                    Message = message,
                    ButtonText = buttonText,
                    ButtonAction = buttonAction,
                    IsUpdateInstallInProgress = isUpdateInstallInProgress,
                    HideOkOpencwaRebootButton = hideOkOpencwaRebootButton,
                    KnowMoreButtonText = knowMoreButtonText,
                    KnowMoreButtonAction = knowMoreButtonAction,
                    HideKnowMoreButton = hideKnowMoreButton
                };

                return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(notificationData)));

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
