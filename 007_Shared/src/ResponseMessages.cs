/*
 * Message texts held as const strings, so their values are inlined into each assembly that
 * references them.
 */
namespace Shared;
public static class ResponseMessages
{
    public const string RequestError = "Haku virhe";
    public const string SaveSuccess = "Tallennus onnistui";
    public const string AuthenticationError = "Virheelliset kirjautumistiedot";
}
