namespace UpdaterServiceUtility.ProcessLaunch
{
    /// <summary>
    /// Class containing flags which are used for Token Access operations.
    /// </summary>
    public static class TokenAccess
    {
        private const int StandardRightsRequired = 0xF0000;

        private const int TokenAssignPrimary = 0x00001;
        private const int TokenDuplicate = 0x00002;
        private const int TokenImpersonate = 0x00004;
        private const int TokenQuery = 0x00008;
        private const int TokenQuerySource = 0x00010;
        private const int TokenAdjustPrivileges = 0x00020;
        private const int TokenAdjustGroups = 0x00040;
        private const int TokenAdjustDefault = 0x00080;
        private const int TokenAdjustSessionId = 0x00100;

        /// <summary>
        /// Gets access write for duplicate token.
        /// </summary>
        /// <returns>The generated token access value.</returns>
        public static uint GetAllTokenAccess()
        {
            /* The Token rights are for WinXP/Win2k3 and above. MSDN link: http://msdn.microsoft.com/en-us/library/windows/desktop/aa374905(v=vs.85).aspx
             */
            return StandardRightsRequired | TokenAssignPrimary | TokenDuplicate | TokenImpersonate | TokenQuery | TokenQuerySource | TokenAdjustPrivileges | TokenAdjustGroups | TokenAdjustDefault | TokenAdjustSessionId;
        }
    }
}
