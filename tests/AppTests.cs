/*
 * xUnit tests that run the real app through HeadlessPlatform against a StandIn server. Each test
 * points the app's two URLs and XDG_DATA_HOME through environment variables before Start,
 * registers a device with the library example's Admin helper where needed, and then works the page
 * models directly. A screen counts as shown once the current page's BindingContext has the
 * expected model type, which is polled for because navigation and the appearing commands finish on
 * their own.
 */
using AikaleimaShared;
using KirjautuminenShared;
using LibraryExample;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Maui.Biometric;
using Shared;
using Timestamp.Data;
using Timestamp.Host;
using Timestamp.PageModels;
using Timestamp.Pages;

namespace Timestamp.Tests;

/// <summary>The app as MauiProgram joins it, on the host's headless platform, a new SQLite file and the stand-in.</summary>
public class AppTests
{
    static IServiceProvider StartApp(StandIn server, string? dataFolder = null)
    {
        // These variables must be set before Start, because MauiProgram reads them only while it
        // builds the container. Both services use the same server address.
        Environment.SetEnvironmentVariable("TIMESTAMP_AIKALEIMA_URL", server.Url);
        Environment.SetEnvironmentVariable("TIMESTAMP_KIRJAUTUMINEN_URL", server.Url);
        // XDG_DATA_HOME decides where LocalApplicationData points on Linux. A new temporary folder
        // therefore gives an empty database, while passing an earlier folder reopens that one.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataFolder ?? Directory.CreateTempSubdirectory().FullName);
        // The window handler carries the MauiContext built on the app's services, so tests resolve
        // the same singletons the app uses.
        return HeadlessPlatform.Start().Handler!.MauiContext!.Services;
    }

    static async Task Until(Func<bool> condition)
    {
        // Polls up to 200 times at 50 ms, about ten seconds, then asserts, so a condition that
        // never holds fails the test instead of hanging it.
        for (var i = 0; i < 200 && !condition(); i++)
            await Task.Delay(50);
        Assert.True(condition());
    }

    static async Task<TModel> ScreenAsync<TModel>()
    {
        await Until(() => HeadlessPlatform.CurrentPage().BindingContext is TModel);
        return (TModel)HeadlessPlatform.CurrentPage().BindingContext;
    }

    /// <summary>The library example's device, registered in a newly started app that shows MainPage.</summary>
    static async Task<(MainPageModel Main, IServiceProvider Services)> RegisteredAsync(StandIn server, string? dataFolder = null, bool shared = false)
    {
        var (loginKey, _) = await Admin.CreateDeviceLoginAsync(server.Aikaleima, server.Kirjautuminen);
        if (shared)
        {
            // Id 1 is the device Admin just saved on this new server. Clearing its StamperKey
            // makes a device without its own stamper, which the main page shows with a stamper key
            // field.
            var device = await server.Aikaleima.DeviceByIdAsync(new IdRequest("", "", 1));
            device.StamperKey = "";
            await server.Aikaleima.SaveDeviceAsync(new DeviceSaveRequest("", "", device));
        }
        var services = StartApp(server, dataFolder);
        var settings = await ScreenAsync<SettingsPageModel>();
        // Typing the login key and saving registers the device. The app then moves to MainPage,
        // whose two stamp categories load after it appears.
        settings.Logintoken = loginKey;
        await settings.SaveSettingsCommand.ExecuteAsync(null);
        var main = await ScreenAsync<MainPageModel>();
        await Until(() => main.StampTypes.Count == 2);
        return (main, services);
    }

    [Fact]
    public async Task A1_a_failed_identity_check_shows_retry_and_a_passed_one_goes_on()
    {
        await using var server = await StandIn.StartAsync();
        // The check reads this variable on every call, so setting it before Start makes the first
        // check fail.
        Environment.SetEnvironmentVariable("TIMESTAMP_BIOMETRIC_FAIL", "1");
        try
        {
            StartApp(server);
            var start = await ScreenAsync<StartPageModel>();
            await Until(() => start.IsRetryVisible);
            Assert.StartsWith("Tunnistus epäonnistui", start.ErrorMessage);
            Assert.True(start.IsErrorMessageVisible);

            Environment.SetEnvironmentVariable("TIMESTAMP_BIOMETRIC_FAIL", null);
            // The variable is cleared before the retry so that the second check passes.
            await start.StartTaskCommand.ExecuteAsync(null);
            // MainPage opens, and sends an unregistered device on to SettingsPage.
            await ScreenAsync<SettingsPageModel>();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TIMESTAMP_BIOMETRIC_FAIL", null);
        }

        // A check that throws, as on a device without biometrics, also offers the retry.
        var unavailable = new StartPageModel(new SensorMissing());
        await unavailable.AppearingCommand.ExecuteAsync(null);
        Assert.True(unavailable.IsRetryVisible);
    }

    class SensorMissing : IBiometric
    {
        public Task<AuthenticationResponse> AuthenticateAsync(AuthenticationRequest request, CancellationToken token) =>
            throw new InvalidOperationException("no sensor");
    }

    [Fact]
    public async Task A2_the_login_key_registers_the_device_and_a_wrong_one_shows_why()
    {
        await using var server = await StandIn.StartAsync();
        var (loginKey, _) = await Admin.CreateDeviceLoginAsync(server.Aikaleima, server.Kirjautuminen);
        var services = StartApp(server);
        var settings = await ScreenAsync<SettingsPageModel>();

        // A wrong key keeps the app on SettingsPage and shows the sign-in service's failure
        // message.
        settings.Logintoken = "wrong";
        await settings.SaveSettingsCommand.ExecuteAsync(null);
        Assert.Equal(KirjautuminenMessages.AuthenticationFailed, settings.ErrorMessage);
        Assert.IsType<SettingsPage>(HeadlessPlatform.CurrentPage());

        settings.Logintoken = loginKey;
        await settings.SaveSettingsCommand.ExecuteAsync(null);
        await ScreenAsync<MainPageModel>();
        // Read straight from the repository to show what registration stored locally.
        var stored = await services.GetRequiredService<SettingsRepository>().LoadAsync();
        Assert.Equal(("Aikaleima", loginKey, "Maija Meikäläinen"), (stored.SystemToken, stored.LoginToken, stored.StamperName));
        Assert.StartsWith("Puhelin", stored.DeviceName);
        Assert.StartsWith("L-", stored.StamperKey);
        Assert.NotEmpty(stored.Key);
    }

    [Fact]
    public async Task A3_deleting_local_data_empties_both_tables()
    {
        await using var server = await StandIn.StartAsync();
        var (main, services) = await RegisteredAsync(server);
        var stamps = services.GetRequiredService<TimeStampRepository>();
        // A pending stamp is added so the reset can be seen emptying the stamp table as well as
        // the settings.
        await stamps.AddItemAsync(new StampingRequest { Key = "k1", DeviceName = "d", StamperKey = "s", StampcategoryKey = "c", Timestamp = "t" });
        await main.NavigateToSettingsCommand.ExecuteAsync(null);
        var settings = await ScreenAsync<SettingsPageModel>();

        await settings.ResetSettingsCommand.ExecuteAsync(null);

        Assert.Equal("Tiedot poistettu suortita rekisteröinti uudelleen", settings.ErrorMessage);
        Assert.Equal(("", ""), (settings.Logintoken, (await services.GetRequiredService<SettingsRepository>().LoadAsync()).Key));
        Assert.Empty(await stamps.ListAsync(""));
    }

    [Fact]
    public async Task A4_the_main_page_shows_the_device_and_its_stored_stamp_types()
    {
        // Not disposed with await using, because the server is shut down partway through to test a
        // start without it.
        var server = await StandIn.StartAsync();
        var folder = Directory.CreateTempSubdirectory().FullName;
        // The folder is kept so the second start reopens this database.
        var (main, _) = await RegisteredAsync(server, folder);
        Assert.StartsWith("Puhelin", main.DeviceName);
        Assert.Equal("Maija Meikäläinen", main.StamperName);
        Assert.Equal(["Työ alkaa", "Työ päättyy"], main.StampTypes.Select(t => t.Name));
        Assert.False(main.IsCommonVisible);

        // Started again without the server, the stamp types come from the local file.
        await server.DisposeAsync();
        // The URLs still point to the closed server, so the two stamp types can only come from the
        // database in this folder.
        StartApp(server, folder);
        var again = await ScreenAsync<MainPageModel>();
        await Until(() => again.StampTypes.Count == 2);
    }

    [Fact]
    public async Task A5_a_stamp_is_sent_and_then_removed_locally()
    {
        await using var server = await StandIn.StartAsync();
        var (main, services) = await RegisteredAsync(server);

        // With no stamp type chosen, the command only sets an error message.
        await main.StartTaskCommand.ExecuteAsync(null);
        Assert.Equal("Valitse leimaustyyppi", main.ErrorMessage);

        main.SelectedStampType = main.StampTypes[1];
        // Started without await; the test polls StatusMessage for the success message instead.
        _ = main.StartTaskCommand.ExecuteAsync(null);
        await Until(() => main.StatusMessage == StampMessages.SaveStampsSuccess);

        // Single also checks that exactly one stamp reached the server.
        var sent = Assert.Single((await server.Aikaleima.StampsAsync(new Request("", ""))).Stamps);
        Assert.Equal((main.StampTypes[1].Key, main.StamperKey), (sent.StampcategoryKey, sent.StamperKey));
        Assert.Empty(await services.GetRequiredService<TimeStampRepository>().ListAsync(""));
        Assert.Equal("", main.ErrorMessage);
        Assert.Null(main.SelectedStampType);
    }

    [Fact]
    public async Task A5_a_shared_device_sends_the_typed_stamper_key_and_then_clears_it()
    {
        await using var server = await StandIn.StartAsync();
        var (main, _) = await RegisteredAsync(server, shared: true);
        Assert.True(main.IsCommonVisible);
        // The first stamper's key is typed into the shared device's stamper field, as a user would
        // type it.
        var stamperKey = (await server.Aikaleima.StamperNamesByUserAsync(new Request("", ""))).Values[0].Key;

        main.StamperKey = stamperKey;
        main.SelectedStampType = main.StampTypes[0];
        _ = main.StartTaskCommand.ExecuteAsync(null);
        await Until(() => main.StatusMessage == StampMessages.SaveStampsSuccess);

        Assert.Equal(stamperKey, Assert.Single((await server.Aikaleima.StampsAsync(new Request("", ""))).Stamps).StamperKey);
        Assert.Equal("", main.StamperKey);
    }

    [Fact]
    public async Task A6_a_failed_send_keeps_the_stamp_until_pending_stamps_are_discarded()
    {
        var server = await StandIn.StartAsync();
        var (main, services) = await RegisteredAsync(server);
        var stamps = services.GetRequiredService<TimeStampRepository>();
        // Closing the server before stamping makes the send fail, so the stamp stays in the local
        // table.
        await server.DisposeAsync();

        main.SelectedStampType = main.StampTypes[0];
        await main.StartTaskCommand.ExecuteAsync(null);
        Assert.True(main.IsRemoveStampsVisible);
        Assert.NotEmpty(main.ErrorMessage);
        var pending = Assert.Single(await stamps.ListAsync(""));
        var stored = await stamps.GetAsync(pending.Key);
        // The stored row is found by the stamp's Key and holds the stamper key in Token.
        Assert.Equal((pending.Key, main.StamperKey), (stored.Id, stored.Token));

        _ = main.RemoveStampsCommand.ExecuteAsync(null);
        // The removal runs without await, and the test waits for its message before checking the
        // table and the button.
        await Until(() => main.StatusMessage == "Poisto onnistui");
        Assert.Empty(await stamps.ListAsync(""));
        Assert.False(main.IsRemoveStampsVisible);
    }

    [Fact]
    public async Task A7_the_settings_button_opens_settings_through_its_route()
    {
        await using var server = await StandIn.StartAsync();
        var (main, _) = await RegisteredAsync(server);

        await main.NavigateToSettingsCommand.ExecuteAsync(null);

        await ScreenAsync<SettingsPageModel>();
        // The "settings" route registered in AppShell appears at the end of the Shell location.
        Assert.EndsWith("/settings", Shell.Current.CurrentState.Location.OriginalString);
    }
}
