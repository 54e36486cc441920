/*
 * Holds the three account state values as Finnish string constants.
 */
namespace KirjautuminenShared
{
    public class AccountState
    {
        public const string Accepted = "Hyväksytty";
        public const string Active = "Aktiivinen";
        public const string Dismissed = "Hylätty";
    }
}
