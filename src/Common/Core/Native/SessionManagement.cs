namespace BelvoVik.Tac.ClientServices.Common.Core.Native
{
    /// <summary>
    /// Holds the session id of the desktop session this process runs in.
    /// </summary>
    public static class SessionManagement
    {
        internal static uint CurrentSid { get; private set; }

        public static void SetCurrentSid(uint sid)
        {
            CurrentSid = sid;
        }
    }
}
