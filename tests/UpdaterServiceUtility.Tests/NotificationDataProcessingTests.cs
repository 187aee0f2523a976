namespace UpdaterServiceUtility.Tests
{
    using UpdaterServiceUtility.Models;
    using UpdaterServiceUtility.ProcessLaunch;
    using Xunit;

    public class NotificationDataProcessingTests
    {
        [Fact]
        public void EncodedNotificationDecodesWhole()
        {
            string encoded = NotificationDataProcessing.EncodeNotificationData("Update", "Restart now", "Reboot", ButtonAction.Reboot, true, false, "Details", ButtonAction.KnowMore, true);

            NotificationData data = NotificationDataProcessing.DecodeNotificationData(encoded);

            Assert.Equal(new object[] { "Update", "Restart now", "Reboot", ButtonAction.Reboot, true, false, "Details", ButtonAction.KnowMore, true },
                new object[] { data.Title, data.Message, data.ButtonText, data.ButtonAction, data.IsUpdateInstallInProgress, data.HideOkOpencwaRebootButton, data.KnowMoreButtonText, data.KnowMoreButtonAction, data.HideKnowMoreButton });
        }

        [Fact]
        public void EmptyFieldIsRefused()
        {
            string encoded = NotificationDataProcessing.EncodeNotificationData("Update", " ", "Ok", ButtonAction.Ok, false, false, "Details", ButtonAction.KnowMore, false);

            Assert.Equal(string.Empty, encoded);
            Assert.Null(NotificationDataProcessing.DecodeNotificationData(encoded));
        }
    }
}
