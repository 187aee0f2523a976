namespace UpdaterServiceUtility
{
    using System;
    using static UpdaterServiceUtility.Models.WinApi;

    /// <summary>
    /// Base utility functionalities, see <see cref="Utility"/>.
    /// </summary>
    public interface IUtility
    {
        bool DeleteDirectory(string directoryPath);

        void CleanCommonDownloadedBinariesFolder();

        int SendUpdaterMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT copydata);

        int SendUpdaterMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);

        System.Management.ManagementScope GetManagementScopeForPath(string path);
    }
}
