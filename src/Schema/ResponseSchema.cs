namespace SpeedRunning.Schema.Json
{
    public static class LoginResponseSchema
    {
        /// <summary>
        /// Login error ids; each is the index of its message in StringIdConst.PreDefinedMsgs.
        /// </summary>
        public enum LoginError
        {
            GuidInvalid = 6,
            FbTokenInvalid = 8,
        }
    }

    public static class SystemResponseSchema
    {
        /// <summary>
        /// System notice ids ("st"); the message of each is at index id + 1 of
        /// StringIdConst.PreDefinedMsgs.
        /// </summary>
        public enum SysType
        {
            AppVerTooOld = 0,
            FileVerTooOld = 1,
            TokenExpired = 2,
        }
    }
}
