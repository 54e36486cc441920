using System.Collections.Generic;

namespace KirjautuminenShared
{
    /// <summary>
    /// Sisältää kirjautumisen vastauksen, tyyppi on "Account"
    /// </summary>
    public class AccountResponse
    {
        public string MessageType { get; set; } = "";
        public string Message { get; set; } = "";
        /// <summary>
        /// Systemistä välittyvä avain, yksikäsitteinen tuottaja
        /// </summary>
        public string SystemKey { get; set; } = "";
        /// <summary>
        /// Kirjautumisavain, salaisuus
        /// </summary>
        public string Key { get; set; } = "";
        /// <summary>
        /// Kirjautumiskäyttäjän avain
        /// </summary>
        public string AuthorizerKey { get; set; } = "";
        /// <summary>
        /// Kirjautumistavan avain, esimerkiksi sähköposti tai puhelinnumero
        /// </summary>
        public string LoginKey { get; set; } = "";
    }
    
    public class AccountsResponse
    {
        public string MessageType { get; set; } = string.Empty;
        public string Message { get; set; } = "";
        public List<AccountResponse> Authentications { get; set; } = new();
    }
}
