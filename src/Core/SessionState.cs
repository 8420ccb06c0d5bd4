/*
 * Holds per-session values whose fields start empty rather than null: empty strings, zero-length
 * byte arrays, LastResult of -1 and IsActive false.
 */
namespace Core
{
    internal class SessionState
    {
        internal string Token;
        internal string Key;
        internal string Label;
        internal byte[] Payload;
        internal byte[] Signature;
        internal int LastResult;
        internal bool IsActive;

        internal SessionState()
        {
            Token = string.Empty;
            Key = string.Empty;
            Label = string.Empty;
            Payload = new byte[0];
            Signature = new byte[0];
            LastResult = -1;
            IsActive = false;
        }
    }
}
