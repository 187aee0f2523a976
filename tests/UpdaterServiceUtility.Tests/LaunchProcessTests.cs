namespace UpdaterServiceUtility.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using UpdaterServiceUtility.ProcessLaunch;
    using Xunit;

    public class LaunchProcessTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + " Program Files");

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ProgramRunsInItsFolderWithItsArgumentsAndIsWaitedFor()
        {
            Directory.CreateDirectory(this.folder);
            string program = Path.Combine(this.folder, "updater.sh");
            File.WriteAllText(program, "#!/bin/sh\nsleep 1\necho \"$@\" > launched.txt\npwd >> launched.txt\n");
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();

            Assert.True(LaunchProcess.LaunchProcessInLoggedInUserContext(program, "--notify eyJUaXRsZSI6"));
            Assert.Equal(new[] { "--notify eyJUaXRsZSI6", this.folder }, File.ReadAllLines(Path.Combine(this.folder, "launched.txt")));

            Assert.False(LaunchProcess.LaunchProcessInLoggedInUserContext(Path.Combine(this.folder, "missing.sh"), "--notify"));
        }
    }
}
