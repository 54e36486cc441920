// Stand-in for the Plugin.Maui.Biometric package (a device's fingerprint/face sensor), which no
// registry here serves: only the members that StartPageModel uses, and one plain sensor stand-in.
namespace Plugin.Maui.Biometric;

public enum BiometricResponseStatus
{
    Success,
    Failure,
}

public class AuthenticationRequest
{
    public string Title { get; set; } = "";
    public string NegativeText { get; set; } = "";
}

public class AuthenticationResponse
{
    public BiometricResponseStatus Status { get; set; }
    public string ErrorMsg { get; set; } = "";
}

public interface IBiometric
{
    Task<AuthenticationResponse> AuthenticateAsync(AuthenticationRequest request, CancellationToken token);
}

/// <summary>
/// The sensor stand-in: every check succeeds, unless the environment variable
/// TIMESTAMP_BIOMETRIC_FAIL is "1" at the time of the check.
/// </summary>
public class BiometricStandIn : IBiometric
{
    public Task<AuthenticationResponse> AuthenticateAsync(AuthenticationRequest request, CancellationToken token)
    {
        var failed = Environment.GetEnvironmentVariable("TIMESTAMP_BIOMETRIC_FAIL") == "1";
        return Task.FromResult(new AuthenticationResponse
        {
            Status = failed ? BiometricResponseStatus.Failure : BiometricResponseStatus.Success,
            ErrorMsg = failed ? "Failure" : "",
        });
    }
}
