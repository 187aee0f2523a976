namespace UpdaterServiceUtility.Tests
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using Xunit;
    using static UpdaterServiceUtility.Models.WinApi;

    public class UtilityTests
    {
        private readonly Utility utility = new Utility();

        [Fact]
        public void CopyDataReachesTheWindowThatIsThere()
        {
            string windows = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(windows);
            File.WriteAllText(Path.Combine(windows, "4242"), string.Empty);
            Environment.SetEnvironmentVariable("OBROTRO_WINDOWS", windows);
            byte[] bytes = Encoding.UTF8.GetBytes("UpdateAvailable");
            var copyData = new COPYDATASTRUCT { cbData = bytes.Length, lpData = Marshal.AllocHGlobal(bytes.Length) };
            Marshal.Copy(bytes, 0, copyData.lpData, bytes.Length);
            try
            {
                Assert.Equal(1, this.utility.SendUpdaterMessage(new IntPtr(4242), 74, 0, ref copyData));
                Assert.Equal("UpdateAvailable", File.ReadAllText(Path.Combine(windows, "4242")));
                Assert.Equal(-1, this.utility.SendUpdaterMessage(new IntPtr(4243), 74, 0, ref copyData));
            }
            finally
            {
                Marshal.FreeHGlobal(copyData.lpData);
                Environment.SetEnvironmentVariable("OBROTRO_WINDOWS", null);
                Directory.Delete(windows, true);
            }
        }
    }
}
