/*
 * Registers a new device with its sign-in account through the two APIs, one call after another.
 * Each call depends on the result of an earlier one, and the method stops at the first response
 * whose MessageType is not AlertSuccess.
 */
using Aikaleima.Data;
using AikaleimaShared;
using Kirjautuminen.Data;
using Shared;

namespace LibraryExample;

public static class Admin
{
    /// <summary>Saves a stamper, two stamp categories and that stamper's device, and creates the device's
    /// sign-in account. Gives the account's login key, or the first error message.</summary>
    public static async Task<(string LoginKey, string? Error)> CreateDeviceLoginAsync(AikaleimaApi aikaleima, KirjautuminenApi kirjautuminen)
    {
        // The first six hex digits of a new GUID make this run's external keys distinct from keys
        // saved earlier on the same back end, for example "L-3f9a1c" and "IN-3f9a1c".
        var run = Guid.NewGuid().ToString("N")[..6];
        var stamper = await aikaleima.SaveStamperAsync(new StamperSaveRequest("Aikaleima", "", new StamperResponse { Name = "Maija Meikäläinen", ExternalKey = "L-" + run }));
        if (stamper.MessageType != MessageTypes.AlertSuccess) return ("", stamper.Message);
        foreach (var (name, key) in new[] { ("Työ alkaa", "IN-"), ("Työ päättyy", "OUT-") })
        {
            var category = await aikaleima.SaveStampcategoryAsync(new StampcategorySaveRequest("Aikaleima", "", new StampcategoryResponse { Name = name, ExternalKey = key + run }));
            if (category.MessageType != MessageTypes.AlertSuccess) return ("", category.Message);
        }
        // The device is linked to the stamper through the ExternalKey in the stamper's save
        // response, so the stamper must be saved first.
        var device = await aikaleima.SaveDeviceAsync(new DeviceSaveRequest("Aikaleima", "", new DeviceResponse { Name = "Puhelin " + run, StamperKey = stamper.ExternalKey }));
        if (device.MessageType != MessageTypes.AlertSuccess) return ("", device.Message);
        // The account is made for the device's Key from its save response, together with a fresh
        // "K-" value built from eight hex digits of another GUID.
        var account = await kirjautuminen.CreateAuthenticationAccountAsync(new KeyRequest("Aikaleima", device.Key, "K-" + Guid.NewGuid().ToString("N")[..8]));
        if (account.MessageType != MessageTypes.AlertSuccess) return ("", account.Message);
        return (account.LoginKey, null);
    }
}
