/*
 * Declares managed entry points into a native updater helper library and into user32, and keeps a
 * small amount of static state describing the current auto update scenario. NativeUpdaterHelper
 * holds the extern declarations, the marshaling layouts and enums they need, and
 * SetAutoUpdateCallerConfig. That method writes the scenario fields and is the only route to the
 * private native configuration call. UpdaterHelper exposes a subset of these calls as instance
 * methods behind IUpdaterHelper, forwarding each one directly. Because the scenario fields are
 * static, every caller in the process shares one configuration.
 */
using System;
using System.Runtime.InteropServices;
using UpdaterServiceUtility.Models;

namespace UpdaterServiceUtility
{
    /// <summary>
    /// Most declarations pass strings as UTF-16 through CharSet.Unicode and use StdCall; those that
    /// omit CallingConvention get the DllImport default, Winapi, which is StdCall on 32-bit
    /// Windows.
    /// </summary>
    public static class NativeUpdaterHelper
    {
        /// <summary>
        /// Sets the scenario to be performed during auto update
        /// </summary>
        /// <param name="auScenario">Auto update scenario</param>
        /// <param name="pluginListToBeUpdated">a comma separated plugin Id list</param>
        /// <returns>bool if the scenario is possible to set</returns>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "SetAutoUpdateCallConfig", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetAutoUpdateCallConfig(AUTOUPDATE_SCENARIO auScenario, string pluginListToBeUpdated);

        /// <summary>
        /// Check if update is available or not based on scenario
        /// </summary>
        /// <param name="pCount">Output parameter. Holds count of available updates</param>
        /// <param name="auScenario">Auto Update Scenario</param>
        /// <param name="pluginListToBeUpdated">a comma separated plugin Id list</param>
        /// <returns>0 if no update available, 1 if update already happened, 2 if update is canceled, else -1</returns>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsUpdateAvailable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int IsUpdateAvailable(ref int pCount, AUTOUPDATE_SCENARIO auScenario, string pluginListToBeUpdated = "");

        /// <summary>
        /// Get available updates
        /// </summary>
        /// <param name="ppAvailableUpdates">String Array of available updates</param>
        /// <returns>Number of available updates. -1 on erro</returns>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "GetAvailableUpdates", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetAvailableUpdates(ref IntPtr ppAvailableUpdates);

        /// <summary>
        /// Triggers native caller cancellation function in download phase
        /// </summary>
        /// <returns>Status of the cancellation request</returns>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IntiateDownloadCancellation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern uint IntiateDownloadCancellation();

        /// <summary>
        /// Function to write the automatic update windows service logs to ICA Client UI logs
        /// </summary>
        /// <param name="log">The log message which needs to be logged</param>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "WriteUILog", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void WriteUILog([In, MarshalAs(UnmanagedType.LPWStr)] string log);

        /// <summary>
        /// Sends message to the parent window.
        /// </summary>
        /// <param name="hWnd">To the client UI window's handle</param>
        /// <param name="Msg">The message.</param>
        /// <param name="wParam">Message argument 1</param>
        /// <param name="lParam">Message argument 2</param>
        /// <returns>value returned by the message sent.</returns>      
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, Int32 wParam, IntPtr lParam);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "SetUpdaterCheckTimeAsCurrentTime", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern uint SetUpdaterCheckTimeAsCurrentTime();

        /// <summary>
        /// A bool return with no MarshalAs is read as a 4-byte Win32 BOOL, so any nonzero native
        /// value becomes true.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsRemindMeAvailable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsRemindMeAvailable();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "BootstrapUpdaterValidationImpl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern uint BootstrapUpdaterValidationImpl();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "InitiateUpdaterCheckCancellation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern uint InitiateUpdaterCheckCancellation();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "LockAutoUpdateTempFiles", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void LockAutoUpdateTempFiles();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsPreviousAdminInstall", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsPreviousAdminInstall();
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsUserAdmin", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsUserAdmin();

        /// <summary>
        /// No CharSet or calling convention is given here, so the defaults apply; the window handle
        /// is passed through unchanged as a pointer-sized value.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "DownloadUpdate")]
        public static extern bool DownloadUpdate(int iUpdaterIds, IntPtr hWnd);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "InstallUpdates")]
        public static extern uint InstallUpdates(int iUpdaterType, IntPtr handleToWindow);

        /// <summary>
        /// Declared with SetLastError so Marshal.GetLastWin32Error can report why a false return
        /// happened; the size field of changeInfo must hold the struct's size, 8 bytes for its two
        /// uint fields, before the call.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ChangeWindowMessageFilterEx", SetLastError = true)]
        public static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint msg, ChangeWindowMessageFilterExAction action, ref CHANGEFILTERSTRUCT changeInfo);

        /// <summary>
        /// Sequential Unicode layout with inline buffers: ByValTStr with SizeConst 260 reserves 260
        /// UTF-16 characters, 520 bytes, for each string, so the whole block is 4 + 520 + 520 =
        /// 1044 bytes, and longer strings are cut to 259 characters plus the terminator.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class AutoUpdateSchedulerPolicy
        {
            /// <summary>
            /// The initializer of 3 applies to instances built in managed code; when fields are
            /// copied in from native memory they overwrite it.
            /// </summary>
            public int dwSchedulerDifferCount = 3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string strStartTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string strEndTime;
        }

        public struct CHANGEFILTERSTRUCT
        {
            public uint size;
            public MessageFilterInfo info;
        }

        /// <summary>
        /// These values and those of ChangeWindowMessageFilterExAction mirror the user32 codes
        /// written to the info field and passed as the action argument.
        /// </summary>
        public enum MessageFilterInfo : uint
        {
            None = 0,
            AlreadyAllowed = 1,
            AlreadyDisAllowed = 2,
            AllowedHigher = 3
        }

        public enum ChangeWindowMessageFilterExAction : uint
        {
            Reset = 0,
            Allow = 1,
            DisAllow = 2
        }

        /// <summary>
        /// The result comes back as a raw pointer; CharSet has no effect on it, so reading any text
        /// behind it is left to the caller.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "GetSelectedUpdaterChannel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetSelectedUpdaterChannel(IntPtr hUserSessionToken);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsCWAActive", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsCWAActive();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsSelfServiceInActive", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsSelfServiceInActive();

        /// <summary>
        /// Native code invokes this with StdCall, passing two ids and a flag.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void ProcessMonitorCallBack(int parentId, int processId, bool isCreated);

        /// <summary>
        /// The delegate is turned into a native function pointer, so the caller must keep a
        /// reference to it until StopProcessMonitor has been called, or the garbage collector may
        /// reclaim it while native code still calls it.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "StartProcessMonitor", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int StartProcessMonitor(Delegate callback);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "StopProcessMonitor", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int StopProcessMonitor();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "UpdaterCleanUp", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern uint UpdaterCleanUp();

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsShowSFPolicyPopUp", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsShowSFPolicyPopUp();

        /// <summary>
        /// Optional arguments default to session -1 and a zero token; C# bakes these values in at
        /// each call site.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "GetAutoUpdateState", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern AUTOUPDATE_STATE GetAutoUpdateState(IntPtr policyinfo, int sessionId = -1, IntPtr hUserSessionToken = default);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "SetDownloadStatus")]
        public static extern void SetDownloadStatus(UInt32 dwStatus);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "SetInstallStatus")]
        public static extern void SetInstallStatus(UInt32 dwStatus);

        /// <summary>
        /// These static fields hold the last scenario set through SetAutoUpdateCallerConfig and are
        /// shared by every caller in the process.
        /// </summary>
        public static bool _genericAutoUpdateScenario = true;

        /// <summary>
        /// Keeps the comma separated plugin id list exactly as passed; it stays empty until a
        /// configuration is set.
        /// </summary>
        public static string _pluginIDsList = string.Empty;

        public static AUTOUPDATE_SCENARIO _aUTOUPDATE_SCENARIO = AUTOUPDATE_SCENARIO.GENERIC;


        /// <summary>
        /// The pointer is passed by reference so the native side can write an address back; the
        /// result is a raw address, not a marshaled object.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "GetAutoUpdateSchedulerPolicy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool GetAutoUpdateSchedulerPolicy(ref IntPtr autoUpdateSchedulerPolicy, IntPtr hUserSessionToken = default);

        /// <summary>
        /// Checks if user is active to trigger auto update
        /// </summary>
        /// <param name="hUserSessionToken">User session token handle</param>
        /// <returns>true if user is active, false if user is inactive</returns>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "CheckIfUserIsActiveForAutoUpdate", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool CheckIfUserIsActiveForAutoUpdate(IntPtr hUserSessionToken);

        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "IsUpdateEligibleBasedOnGACSFilePresence", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern bool IsUpdateEligibleBasedOnGACSFilePresence();

        /// <summary>
        /// Worked example: INSTALL_SPECIFIED_PLUGINS with "A,B" stores that scenario, passes both
        /// to the native side, keeps "A,B" and clears the generic flag; GENERIC with the same list
        /// stores the list but leaves the flag as it was.
        /// </summary>
        public static void SetAutoUpdateCallerConfig(AUTOUPDATE_SCENARIO autoUpdateScenario, string pluginIDsList)
        {
            try
            {
                // The scenario is stored before the native call, so if that call throws, the
                // scenario field is already updated while the plugin list and flag keep their
                // previous values.
                _aUTOUPDATE_SCENARIO   = autoUpdateScenario;
                SetAutoUpdateCallConfig(autoUpdateScenario, pluginIDsList);
                // Store the plugin id list for install and configure scenario
                _pluginIDsList = pluginIDsList;
                // Only FTU and INSTALL_SPECIFIED_PLUGINS clear the flag, and this method never
                // sets it back to true, so after either of them a later GENERIC configuration
                // still leaves it false.
                if (autoUpdateScenario == AUTOUPDATE_SCENARIO.FTU || autoUpdateScenario == AUTOUPDATE_SCENARIO.INSTALL_SPECIFIED_PLUGINS)
                {
                    _genericAutoUpdateScenario = false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the caller is not told that
                // configuration failed; ToString carries the type, message and stack trace.
                WriteUILog("Exception during updating caller config: " + e.ToString());
            }
        }

        /// <summary>
        /// Reports one plugin at a time; the id travels as a UTF-16 string.
        /// </summary>
        [DllImport("ObrotroReceiverUpdaterHelper.dll", EntryPoint = "UpdateSpecifiedPluginStatus", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void UpdateSpecifiedPluginStatus(string pluginId, PLUGININSTALL_STATUS statusCode);

    }

    /// <summary>
    /// Instance wrapper that lets callers work through IUpdaterHelper instead of the static class;
    /// each method forwards to one NativeUpdaterHelper member with no extra logic.
    /// </summary>
    public class UpdaterHelper : IUpdaterHelper
    {
        public void WriteUILog(string log)
        {
            NativeUpdaterHelper.WriteUILog(log);
        }

        public AUTOUPDATE_STATE GetAutoUpdateState(IntPtr policyinfo)
        {
            // Passes -1 and IntPtr.Zero explicitly, the same values the extern's optional
            // parameters would supply.
            return NativeUpdaterHelper.GetAutoUpdateState(policyinfo, -1 , IntPtr.Zero);
        }

        public uint SetUpdaterCheckTimeAsCurrentTime()
        {
            return NativeUpdaterHelper.SetUpdaterCheckTimeAsCurrentTime();
        }

        public uint UpdaterCleanUp()
        {
            return NativeUpdaterHelper.UpdaterCleanUp();
        }

        public bool IsUserAdmin()
        {
            return NativeUpdaterHelper.IsUserAdmin();
        }

        public bool IsShowSFPolicyPopUp()
        {
            return NativeUpdaterHelper.IsShowSFPolicyPopUp();
        }

        public bool IsPreviousAdminInstall()
        {
            return NativeUpdaterHelper.IsPreviousAdminInstall();
        }

        public void SetAutoUpdateCallerConfig(AUTOUPDATE_SCENARIO autoUpdateScenario, string pluginIDsList)
        {
            // Routes through the managed wrapper rather than the extern, so the static scenario
            // fields are updated along with the native configuration.
            NativeUpdaterHelper.SetAutoUpdateCallerConfig(autoUpdateScenario, pluginIDsList);
        }

        public void UpdateSpecifiedPluginStatus(string pluginId, PLUGININSTALL_STATUS statusCode)
        {
            NativeUpdaterHelper.UpdateSpecifiedPluginStatus(pluginId, statusCode);
        }
    }
}
