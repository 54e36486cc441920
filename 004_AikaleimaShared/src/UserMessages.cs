/*
 * Finnish texts for user outcomes such as login, lookup, saving, listing and a failed
 * registration-key update, plus a blocked change to a test user.
 */
namespace AikaleimaShared {
    public static class UserMessages {
        public const string UserLoginSuccess = "Käyttäjän kirjautuminen onnistui";
        /// <summary>
        /// The only English text among these message constants.
        /// </summary>
        public const string IPError = "Registered in different IP-address";
        public const string UserFoundSuccess = "Käyttäjätiedot löytyi";
        public const string UserNotExistError = "Käyttäjää ei ole";
        public const string UserNameNotExistError = "Käyttäjän nimeä ei ola annettu";
        public const string UserNotSetError = "Käyttäjä tietoa ei ole annettu";
        public const string UserSaveSuccess = "Käyttäjätiedot tallennettu";
        public const string TestUserModificationError = "Testikäytäjän muutos estetty";
        public const string SetUserRegistrationKeyFailed = "Käyttäjän rekisteri avaieme asetus epäonnistui";
        public const string UserListSuccess = "Käyttäjien haku onnistui";
    }
}
