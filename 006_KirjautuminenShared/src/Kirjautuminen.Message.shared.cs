/*
 * Collects fixed Finnish status texts for account loading, login key and authentication account
 * creation, authentication requests with their state checks and updates, pin code checks, device
 * MFA data and authorizer setup. Several operations pair a success text with a failed one, while
 * others have only one of the two. As const strings the texts are compiled into referencing
 * assemblies, so editing one needs those assemblies rebuilt.
 */
namespace KirjautuminenShared
{
    public static class KirjautuminenMessages
    {
        public const string LoadAccountCacheSuccess = "Kirjautumiscachen lataus onnistui";
        public const string CreateAccountKeyFailed = "Kirjautumisavaimen luonti epäonnistui";
        public const string CreateAuthenticationAccountSuccess = "Kirjautumistilin luonti onnistui";
        public const string AccountExists = "Tilin on jo olemassa";
        public const string NoAccountKey = "Ei tiliavainta";
        public const string LoadAccountSuccess = "Tilin lataus onnistui";
        public const string LoadAccountFailed = "Tilin lataus epäonnistui";
        public const string AuthenticationAccepted = "Kirjautuminen hyväksytty";
        public const string AuthenticationFailed = "Kirjautuminen epäonnistui";
        public const string CreateAuthenticationFailed = "Kirjautumispyynnön luonti epäonnistui";
        public const string CreateAuthenticationSuccess = "Kirjautumispyynnön luonti onnistui";
        public const string CheckAuthenticationStateFailed = "Kirjautumispyynnön tilan tarkistus epäonnistui";
        public const string SetAuthenticationStateSuccess = "Kirjautumispyynnöntilan asetus onnistui";
        public const string SetAuthenticationStateFailed = "Kirjautumispyynnöntilan asetus epäonnistui";
        /// <summary>
        /// The text itself states a four-character minimum length, so a change to that minimum also
        /// needs a change to this text.
        /// </summary>
        public const string PincodeLengtError = "Pinkoodin vähimmäispituus 4-merkkiä";
        public const string PincodeInvalidError = "Pinkoodi virheellinen";
        public const string PincodeSuccess = "Pinkoodi oikein";
        public const string DeviceMFASetSuccess = "Kirjautumistiedon asettaminen onnistui";
        public const string DeviceMFALoadSuccess = "Kirjautumistiedon haku onnistui";
        public const string AuthorizerError = "Ei hyväksyntään liitettyä tiliä";
        public const string AccountAuthorizerSetSuccess = "Kirjautumisenvarmentajan asetus onnistui";
    }
}
