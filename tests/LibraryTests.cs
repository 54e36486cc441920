/*
 * Tests for AikaleimaApi, KirjautuminenApi and the IGetAndPost layer beneath them. Every test
 * starts its own server through StandIn.StartAsync, so no data carries over between tests, and the
 * expected ids 1 and 2 assume that fresh start. Each test builds its state through the API calls
 * in order, then checks MessageType, Message and the returned fields. Most checks compare tuples,
 * so one Assert.Equal covers several values and a failure shows all of them together.
 * DeviceWithStamperAsync and Stamp are shared setup helpers for the stamp tests.
 */
using AikaleimaShared;
using KirjautuminenShared;
using Shared;

namespace Timestamp.Tests;

public class LibraryTests
{
    /// <summary>
    /// Tests compare these MessageType values when only the outcome matters, and compare the
    /// message constants when the exact reason matters.
    /// </summary>
    const string Ok = MessageTypes.AlertSuccess;
    const string Refused = MessageTypes.AlertWarning;

    [Fact]
    public async Task L1_get_and_post_carry_json_through_the_named_client()
    {
        // await using stops and disposes the server when the test ends, whether it passes or an
        // assertion throws.
        await using var server = await StandIn.StartAsync();
        var http = server.GetAndPost();

        // Both calls return a (data, error) pair instead of throwing. The error is expected to be
        // empty on success. The POST must run first because the GET reads back the RaceMode it
        // stored.
        var (saved, postError) = await http.PostAsync<SettingsResponse, Response>(SettingAPICalls.SaveSettings, new SettingsResponse { RaceMode = true });
        var (settings, getError) = await http.GetAsync<SettingsResponse>(SettingAPICalls.GetSettings);

        Assert.Equal((Ok, ""), (saved.MessageType, postError));
        Assert.Equal((true, ""), (settings.RaceMode, getError));
    }

    [Fact]
    public async Task L1_an_http_error_or_an_unreachable_server_gives_no_data_and_the_error()
    {
        // No await using here, because the test stops the server itself partway through to make it
        // unreachable.
        var server = await StandIn.StartAsync();
        var http = server.GetAndPost();

        // An unknown path reaches the server but gets a 404. The client reports this as a null
        // result and an error text that begins with the status.
        var (missing, missingError) = await http.PostAsync<Request, Response>("no-such-endpoint", new Request("", ""));
        Assert.Null(missing);
        Assert.StartsWith("HTTP 404", missingError);

        // After disposal the client still targets the old port, so both calls fail at the
        // connection level. The GET error is expected to name the exception type after its fixed
        // prefix.
        await server.DisposeAsync();
        var (posted, postError) = await http.PostAsync<Request, Response>(StampAPICalls.Stamps, new Request("", ""));
        var (got, getError) = await http.GetAsync<SettingsResponse>(SettingAPICalls.GetSettings);
        Assert.Null(posted);
        // Only a non-empty POST error is required here, so its exact wording is not pinned down.
        Assert.NotEmpty(postError!);
        Assert.Null(got);
        Assert.StartsWith("Haku virhe: HttpRequestException", getError);
    }

    [Fact]
    public async Task L2_devices_are_saved_found_by_key_and_id_and_listed()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;
        // The device lookup below returns the stamper's name in Stampername, matched through the
        // device's StamperKey and the stamper's ExternalKey, so the stamper is saved first.
        await api.SaveStamperAsync(new StamperSaveRequest("", "", new StamperResponse { Name = "Maija", ExternalKey = "S1" }));

        // The saved response carries the server-assigned Id, which is 1 on a fresh server, and a
        // generated Key that the lookups below use.
        var device = await api.SaveDeviceAsync(new DeviceSaveRequest("", "", new DeviceResponse { Name = "Puhelin", StamperKey = "S1" }));
        Assert.Equal((Ok, DeviceMessages.DeviceSaveSuccess, 1), (device.MessageType, device.Message, device.Id));
        Assert.NotEmpty(device.Key);

        var byKey = await api.DeviceByKeyAsync(new KeyRequest("", "", device.Key));
        Assert.Equal((Ok, "Puhelin", "Maija"), (byKey.MessageType, byKey.Name, byKey.Stampername));

        // Resaving the returned object, which now carries Id 1, updates that device instead of
        // adding a second one. The single-entry name list confirms this.
        device.Name = "Puhelin 2";
        Assert.Equal(Ok, (await api.SaveDeviceAsync(new DeviceSaveRequest("", "", device))).MessageType);
        Assert.Equal("Puhelin 2", (await api.DeviceByIdAsync(new IdRequest("", "", 1))).Name);
        Assert.Equal([new IdValue(1, "Puhelin 2")], (await api.DeviceNamesByUserAsync(new Request("", ""))).Values);

        // An unknown key and an unknown id give different messages: DeviceError for the key and
        // DeviceNotExistError for the id.
        var unknown = await api.DeviceByKeyAsync(new KeyRequest("", "", "no-such-key"));
        Assert.Equal((Refused, DeviceMessages.DeviceError), (unknown.MessageType, unknown.Message));
        Assert.Equal(DeviceMessages.DeviceNotExistError, (await api.DeviceByIdAsync(new IdRequest("", "", 9))).Message);
    }

    [Fact]
    public async Task L3_settings_are_stored_once_changed()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;

        // An identical second save must report SettingsSaveNothingToSave rather than success, so a
        // save only counts when some value differs from what is stored.
        Assert.Equal(SettingMessages.SettingsSaveSuccess, (await api.SaveSettingsAsync(new SettingsResponse { RaceMode = true, System = "S" })).Message);
        Assert.Equal(SettingMessages.SettingsSaveNothingToSave, (await api.SaveSettingsAsync(new SettingsResponse { RaceMode = true, System = "S" })).Message);
        var settings = await api.GetSettingsAsync();
        Assert.Equal((Ok, true, "S"), (settings.MessageType, settings.RaceMode, settings.System));
    }

    /// <summary>
    /// Prepares what the stamp saves check: a stamper with key S1, a category with key IN (the one
    /// Stamp uses) and a device. It returns the device's Key, which the stamp requests use to name
    /// the sending device.
    /// </summary>
    static async Task<string> DeviceWithStamperAsync(StandIn server)
    {
        var api = server.Aikaleima;
        await api.SaveStamperAsync(new StamperSaveRequest("", "", new StamperResponse { Name = "Maija", ExternalKey = "S1" }));
        await api.SaveStampcategoryAsync(new StampcategorySaveRequest("", "", new StampcategoryResponse { Name = "Työ alkaa", ExternalKey = "IN" }));
        return (await api.SaveDeviceAsync(new DeviceSaveRequest("", "", new DeviceResponse { Name = "Puhelin" }))).Key;
    }

    /// <summary>
    /// Every stamp uses category IN and the same timestamp. The stamp is only accepted when
    /// stamperKey matches a saved stamper's ExternalKey, and key is the stamp's own identity.
    /// </summary>
    static StampingRequest Stamp(string key, string stamperKey) =>
        new() { Key = key, StamperKey = stamperKey, StampcategoryKey = "IN", Timestamp = "18.12.2026 10.00.00" };

    [Fact]
    public async Task L4_stamps_are_saved_listed_marked_restored_and_deleted()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;
        var deviceKey = await DeviceWithStamperAsync(server);

        // The device key is the request's second argument. The saved stamps come back with the
        // stamper name, category name and device key filled in from the keys that were sent.
        var saved = await api.SaveDeviceStampsAsync(new SaveDeviceStampsRequest("", deviceKey, [Stamp("k1", "S1"), Stamp("k2", "S1")]));
        Assert.Equal((Ok, StampMessages.SaveStampsSuccess), (saved.MessageType, saved.Message));
        Assert.Equal(["k1", "k2"], saved.Stamps.Select(s => s.Key));
        Assert.Equal(("Maija", "Työ alkaa", deviceKey), (saved.Stamps[0].StamperName, saved.Stamps[0].StampcategoryName, saved.Stamps[0].DeviceKey));
        // Sending k1 again still returns it in Stamps, but the later listing holds k1 only once,
        // so a repeated stamp key is not stored twice.
        Assert.Equal(["k1"], (await api.SaveDeviceStampsAsync(new SaveDeviceStampsRequest("", deviceKey, [Stamp("k1", "S1")]))).Stamps.Select(s => s.Key));

        // A single stamp is saved without a device and then the cache is saved. A second cache
        // save right after reports NoStampingData, because the first one left nothing pending.
        Assert.Equal(Ok, (await api.SaveStampAsync(Stamp("k3", "S1"))).MessageType);
        Assert.Equal(StampMessages.SaveStampCacheSuceess, (await api.SaveStampCacheAsync()).Message);
        Assert.Equal(StampMessages.NoStampingData, (await api.SaveStampCacheAsync()).Message);
        Assert.Equal(["k1", "k2", "k3"], (await api.StampsAsync(new Request("", ""))).Stamps.Select(s => s.Key));

        // Traced: k1 and k2 are marked transferred, and k2 is restored, so restoring it again
        // finds nothing to change. Deleting k1 and k2 then removes only the still-marked k1. After
        // that, deleting k1 again updates no rows and marking it finds nothing to move.
        Assert.Equal(StampMessages.MarkTransferedSuccess, (await api.MarkTransferedAsync(new KeyListRequest("", "", ["k1", "k2"]))).Message);
        Assert.Equal(StampMessages.RestoreTransferedSuccess, (await api.RestoreTransferedAsync(new KeyListRequest("", "", ["k2"]))).Message);
        Assert.Equal(StampMessages.NoStampDataToChange, (await api.RestoreTransferedAsync(new KeyListRequest("", "", ["k2"]))).Message);
        Assert.Equal(StampMessages.DeleteTransferedSuccess, (await api.DeleteTransferedAsync(new KeyListRequest("", "", ["k1", "k2"]))).Message);
        Assert.Equal(StampMessages.NoRowsToUpdate, (await api.DeleteTransferedAsync(new KeyListRequest("", "", ["k1"]))).Message);
        Assert.Equal(StampMessages.NoStampDataToMove, (await api.MarkTransferedAsync(new KeyListRequest("", "", ["k1"]))).Message);
        // The stamps left are k2 and k3, both with an empty State, so a restored stamp looks the
        // same as one that was never marked.
        var left = (await api.StampsAsync(new Request("", ""))).Stamps;
        Assert.Equal(["k2", "k3"], left.Select(s => s.Key));
        Assert.All(left, s => Assert.Equal("", s.State));
    }

    [Fact]
    public async Task L4_stamps_of_an_unknown_device_or_stamper_are_refused()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;
        var deviceKey = await DeviceWithStamperAsync(server);

        // An unknown device key refuses the whole batch: nothing is saved and Stamps comes back
        // empty.
        var unknownDevice = await api.SaveDeviceStampsAsync(new SaveDeviceStampsRequest("", "no-such-device", [Stamp("k1", "S1")]));
        Assert.Equal((Refused, DeviceMessages.DeviceError, 0), (unknownDevice.MessageType, unknownDevice.Message, unknownDevice.Stamps.Count));

        // In a mixed batch, the stamp with a known stamper is kept and the one with an unknown
        // stamper is dropped. The response is still Refused with StamperKeyInvalidError, even
        // though k1 was stored.
        var partly = await api.SaveDeviceStampsAsync(new SaveDeviceStampsRequest("", deviceKey, [Stamp("k1", "S1"), Stamp("k2", "nobody")]));
        Assert.Equal((Refused, StampMessages.StamperKeyInvalidError), (partly.MessageType, partly.Message));
        Assert.Equal(["k1"], partly.Stamps.Select(s => s.Key));

        // A single stamp with an unknown stamper is refused as well. The listing then shows that
        // only k1 from the mixed batch was stored.
        Assert.Equal(StampMessages.SaveStampError, (await api.SaveStampAsync(Stamp("k3", "nobody"))).Message);
        Assert.Equal(["k1"], (await api.StampsAsync(new Request("", ""))).Stamps.Select(s => s.Key));
    }

    [Fact]
    public async Task L5_stamp_categories_are_saved_found_and_listed()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;

        // Categories get ids in save order, 1 and then 2. The name list pairs each id with its
        // ExternalKey and name in that same order.
        var saved = await api.SaveStampcategoryAsync(new StampcategorySaveRequest("", "", new StampcategoryResponse { Name = "Työ alkaa", ExternalKey = "IN" }));
        await api.SaveStampcategoryAsync(new StampcategorySaveRequest("", "", new StampcategoryResponse { Name = "Työ päättyy", ExternalKey = "OUT" }));
        Assert.Equal((Ok, StampcategoryMessages.StampcategorySaveSuccess, 1), (saved.MessageType, saved.Message, saved.Id));

        Assert.Equal([new IdValueWithKey(1, "IN", "Työ alkaa"), new IdValueWithKey(2, "OUT", "Työ päättyy")],
            (await api.StampcategoryNamesAsync(new Request("", ""))).Values);
        Assert.Equal("Työ päättyy", (await api.StampcategoryAsync(new IdRequest("", "", 2))).Name);
        // Id 3 was never saved, so loading it gives StampcategoryLoadFail.
        Assert.Equal(StampcategoryMessages.StampcategoryLoadFail, (await api.StampcategoryAsync(new IdRequest("", "", 3))).Message);
    }

    [Fact]
    public async Task L6_stampers_are_saved_found_and_listed_by_external_key()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;

        // Renaming the returned object and saving it updates stamper 1 in place, as the
        // single-entry name list shows. Id 2 does not exist.
        var saved = await api.SaveStamperAsync(new StamperSaveRequest("", "", new StamperResponse { Name = "Maija", ExternalKey = "S1" }));
        Assert.Equal((Ok, StamperMessages.StamperSaveSuccess), (saved.MessageType, saved.Message));
        saved.Name = "Maija M";
        await api.SaveStamperAsync(new StamperSaveRequest("", "", saved));

        Assert.Equal([new IdValueWithKey(1, "S1", "Maija M")], (await api.StamperNamesByUserAsync(new Request("", ""))).Values);
        Assert.Equal("Maija M", (await api.StamperAsync(new IdRequest("", "", 1))).Name);
        Assert.Equal(StamperMessages.StamperNotExistError, (await api.StamperAsync(new IdRequest("", "", 2))).Message);
    }

    [Fact]
    public async Task L7_users_are_saved_found_listed_and_log_in_with_their_key()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;

        var saved = await api.SaveUserAsync(new UserSaveRequest("", "", new UserResponse { Name = "Pekka", LoginKey = "P-1" }));
        Assert.Equal((Ok, UserMessages.UserSaveSuccess), (saved.MessageType, saved.Message));

        // A user logs in with the LoginKey passed as the Request's second argument. An unknown key
        // gives UserNotExistError.
        var login = await api.UserLoginAsync(new Request("", "P-1"));
        Assert.Equal((UserMessages.UserLoginSuccess, "Pekka"), (login.Message, login.Name));
        Assert.Equal(UserMessages.UserNotExistError, (await api.UserLoginAsync(new Request("", "P-2"))).Message);
        Assert.Equal("Pekka", (await api.UserAsync(new IdRequest("", "", 1))).Name);
        Assert.Equal([new IdValue(1, "Pekka")], (await api.UsernamesAsync(new Request("", ""))).Values);
    }

    [Fact]
    public async Task L8_sign_in_accounts_are_created_and_log_in_with_their_login_key()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Kirjautuminen;

        // KeyRequest carries the system key, account key and login key in that order, and the
        // created account echoes all three back. A second create for the same system and account
        // reports AccountExists, whatever login key is sent.
        var created = await api.CreateAuthenticationAccountAsync(new KeyRequest("SYS", "DEV-1", "K-1"));
        Assert.Equal((Ok, "SYS", "DEV-1", "K-1"), (created.MessageType, created.SystemKey, created.Key, created.LoginKey));
        Assert.Equal(KirjautuminenMessages.AccountExists, (await api.CreateAuthenticationAccountAsync(new KeyRequest("SYS", "DEV-1", "K-9"))).Message);

        // CreateAccountLoginKeyAsync replaces the login key. LoadAccountAsync then reads K-2,
        // login with K-2 succeeds, and the old K-1 is refused with AuthenticationFailed.
        Assert.Equal(Ok, (await api.CreateAccountLoginKeyAsync(new KeyRequest("SYS", "DEV-1", "K-2"))).MessageType);
        Assert.Equal("K-2", (await api.LoadAccountAsync(new KeyRequest("SYS", "DEV-1", ""))).LoginKey);

        var login = await api.LoginAsync(new Request("", "K-2"));
        Assert.Equal((Ok, "SYS", "DEV-1", "K-2"), (login.MessageType, login.SystemKey, login.Key, login.LoginKey));
        var wrong = await api.LoginAsync(new Request("", "K-1"));
        Assert.Equal((Refused, KirjautuminenMessages.AuthenticationFailed), (wrong.MessageType, wrong.Message));
    }

    [Fact]
    public async Task L9_an_authorizer_approves_an_activated_account()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Kirjautuminen;
        await api.CreateAuthenticationAccountAsync(new KeyRequest("SYS", "DEV-1", "K-1"));

        // Traced: activation fails with AuthorizerError until an authorizer is set. Once BOSS is
        // set, activation succeeds, and BOSS, checking by its own key, sees the account as Active.
        // BOSS then accepts it, and the account reads Accepted. A later change to Dismissed is
        // refused, and an unknown account key fails the state check.
        Assert.Equal(KirjautuminenMessages.AuthorizerError, (await api.AccountActivateAuthenticationAsync(new Request("", "DEV-1"))).Message);
        Assert.Equal(KirjautuminenMessages.AccountAuthorizerSetSuccess, (await api.SetAccountAuthorizerAsync(new KeyRequest("", "DEV-1", "BOSS"))).Message);
        Assert.Equal(KirjautuminenMessages.CreateAuthenticationSuccess, (await api.AccountActivateAuthenticationAsync(new Request("", "DEV-1"))).Message);
        Assert.Equal(AccountState.Active, (await api.AuthorizerCheckAuthenticationStateAsync(new Request("", "BOSS"))).Message);

        Assert.Equal(KirjautuminenMessages.SetAuthenticationStateSuccess, (await api.AuthorizerSetAuthenticationStateAsync(new KeyRequest("", "BOSS", AccountState.Accepted))).Message);
        var state = await api.AccountCheckStateAsync(new Request("", "DEV-1"));
        Assert.Equal((Ok, AccountState.Accepted), (state.MessageType, state.Message));
        Assert.Equal(KirjautuminenMessages.SetAuthenticationStateFailed, (await api.AuthorizerSetAuthenticationStateAsync(new KeyRequest("", "BOSS", AccountState.Dismissed))).Message);
        Assert.Equal(KirjautuminenMessages.CheckAuthenticationStateFailed, (await api.AccountCheckStateAsync(new Request("", "DEV-2"))).Message);
    }

    [Fact]
    public async Task L10_pin_codes_are_checked_for_length_then_value()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Kirjautuminen;

        // StandIn.StartAsync starts the server with PinCode 1234. A wrong four-digit code fails on
        // its value, and a three-digit code fails on its length.
        var right = await api.PinCodeCheckAsync(new KeyRequest("", "", "1234"));
        Assert.Equal((Ok, KirjautuminenMessages.PincodeSuccess), (right.MessageType, right.Message));
        Assert.Equal(KirjautuminenMessages.PincodeInvalidError, (await api.PinCodeCheckAsync(new KeyRequest("", "", "4321"))).Message);
        Assert.Equal(KirjautuminenMessages.PincodeLengtError, (await api.PinCodeCheckAsync(new KeyRequest("", "", "123"))).Message);
    }

    [Fact]
    public async Task L11_saves_that_a_validator_refuses_come_back_with_its_errors()
    {
        await using var server = await StandIn.StartAsync();
        var api = server.Aikaleima;

        // Each save leaves one required field empty. The validator's message lands in the matching
        // error property, fields that passed stay empty, and MessageType is Refused.
        var device = await api.SaveDeviceAsync(new DeviceSaveRequest("", "", new DeviceResponse { Name = "" }));
        Assert.Equal((Refused, "Laitteen tunniste on pakollinen kenttä"), (device.MessageType, device.NameError));
        var stamper = await api.SaveStamperAsync(new StamperSaveRequest("", "", new StamperResponse { Name = "Maija" }));
        Assert.Equal((Refused, "", "Leimaajan tunnus on pakollinen kenttä"), (stamper.MessageType, stamper.NameError, stamper.ExternalKeyError));
        var category = await api.SaveStampcategoryAsync(new StampcategorySaveRequest("", "", new StampcategoryResponse { ExternalKey = "IN" }));
        Assert.Equal((Refused, "Leimauslajin nimi on pakollinen kenttä", ""), (category.MessageType, category.NameError, category.ExternalKeyError));
        var user = await api.SaveUserAsync(new UserSaveRequest("", "", new UserResponse()));
        Assert.Equal((Refused, "Nimi on pakollinen kenttä"), (user.MessageType, user.NameError));

        // Neither the refused device nor the refused stamper was stored, so both name lists stay
        // empty.
        Assert.Empty((await api.DeviceNamesByUserAsync(new Request("", ""))).Values);
        Assert.Empty((await api.StamperNamesByUserAsync(new Request("", ""))).Values);
    }
}
