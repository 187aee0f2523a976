namespace UpdaterServiceUtility.ProcessLaunch
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using UtilityDotNet;

    /// <summary>
    /// Class containing methods for process launch functionalities like launching a process in logged in user context.
    /// </summary>
    public static class LaunchProcess
    {
        /// <summary>
        /// Create and launch the process with a given file and its arguments on the logged on user session.
        /// </summary>
        /// <param name="processFilePath">Process name to launch e.g. notepad.exe</param>
        /// <param name="arguments">Arguments for the process</param>
        /// <returns>Retrun false if there is any error while launching the process</returns>
        public static bool LaunchProcessInLoggedInUserContext(string processFilePath, string arguments)
        {
            bool isUserImpersonated = false;
            IntPtr hUserToken = IntPtr.Zero;
            IntPtr hDupedToken = new CWAHelper().GetTokenOfLoggedOnUserUtil();
            ProcessInformation procInfo = new ProcessInformation();
            try
            {
                SecurityAttributes sa = new SecurityAttributes()
                {
                    inheritHandle = false,
                    securityDescriptor = IntPtr.Zero
                };

                sa.length = Marshal.SizeOf(sa);

                StartupInfo si = new StartupInfo()
                {
                    wShowWindow = 1 // SW_SHOWNORMAL
                };
                si.cb = Marshal.SizeOf(si);

                string workingDirectory = Path.GetDirectoryName(processFilePath);

                // Below flags are used along with OpenProcessToken to get a handle with all the necessary access rights
                // We need this access right to get a primary token from linked token, which is required to launch process in that user context.
                uint tokenAccess = TokenAccess.GetAllTokenAccess();
                isUserImpersonated = AppLaunchApis.ImpersonateLoggedOnUser(hDupedToken);

                if (!isUserImpersonated)
                {
                    return false;
                }

                if (AppLaunchApis.DuplicateTokenEx(hDupedToken, tokenAccess, ref sa, SecurityImpersonationLevel.SecurityImpersonation, TokenType.TokenPrimary, ref hUserToken))
                {
                    bool success = AppLaunchApis.CreateProcessAsUser(hUserToken, null, "\"" + processFilePath + "\" " + arguments, ref sa,
                        ref sa, false, 0, IntPtr.Zero, workingDirectory, ref si, out procInfo);

                    if (success)
                    {
                        AppLaunchApis.WaitForSingleObject(procInfo.hProcess, uint.MaxValue);
                    }

                    return success;
                }

                return false;
            }
            catch (Exception)
            {
                // Eat up any exception
                return false;
            }
            finally
            {
                AppLaunchApis.CloseHandle(hUserToken);
                AppLaunchApis.CloseHandle(hDupedToken);
                AppLaunchApis.CloseHandle(procInfo.hProcess);
                AppLaunchApis.CloseHandle(procInfo.hThread);
                if (isUserImpersonated)
                {
                    AppLaunchApis.RevertToSelf();
                }
            }
        }
    }
}
