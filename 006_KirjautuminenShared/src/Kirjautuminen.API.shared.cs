/*
 * Gathers ten fixed GUID-formatted strings, each naming one login, account, authorizer or pin code
 * API call. Because the values are const, C# compiles each one into every assembly that references
 * it, so changing a value means rebuilding those callers as well.
 */
namespace KirjautuminenShared
{
    /// <summary>
    /// Kirjautumisen API kutsut
    /// </summary>
    public static class KirjautuminenAPICalls
    {
        /// <summary>
        /// Each value differs from the rest, so a call can be matched by its identifier string
        /// alone.
        /// </summary>
        public const string CreateAuthenticationAccount = "2BB084A2-4723-4141-8467-4020D947A95A";
        public const string CreateAccountLoginKey = "58F46321-B12A-422E-ABEB-6F352D5B5C6A";
        public const string Login = "B580DA03-5903-470E-87B3-286A21C303C3";
        public const string SetAccountAuthorizer = "AB22CDB2-440F-4F30-A161-99C4AF859FCB";
        public const string LoadAccount = "EB97A2C9-5D72-4396-81A9-53A7AE8F61FD";
        public const string AccountCheckState = "D4E5F6A1-B2C3-4711-8910-1234567890AB";
        public const string AccountActivateAuthentication = "2441F1F6-80AB-4501-9B64-BE94CFC9BD57";
        public const string AuthorizerCheckAuthenticationState = "062E4D18-FC87-4859-9C08-9200DF539788";
        public const string AuthorizerSetAuthenticationState = "117921AE-529B-4C47-8A2E-EE0AD0E50EE1";
        public const string PinCodeCheck = "AD58AE61-5DB2-4AD2-B6B4-CC9EEE613CC2";
    }
}
