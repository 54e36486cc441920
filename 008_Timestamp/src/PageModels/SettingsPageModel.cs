/*
 * Registers the device with a login token and manages the locally stored settings. LoginToken
 * calls the login API, then looks up the device's own record. Settings are saved only if both
 * calls succeed; any failure is reported through ErrorMessage. SaveSettings uses that message as
 * its success check before opening the main page. ResetSettings drops both tables and recreates
 * them empty.
 */
using AikaleimaShared;
using Aikaleima.Data;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Kirjautuminen.Data;
using KirjautuminenShared;
using Shared;
using Timestamp.Models;
using Timestamp.Data;

namespace Timestamp.PageModels;

public partial class SettingsPageModel : ObservableObject
{
    private AikaleimaApi aikaleimaApi;
    private KirjautuminenApi kirjautuminenApi;
    private TimeStampRepository timeStampRepository;
    private SettingsRepository settingsRepository;

    [ObservableProperty]
    private Settings settings = new();
    [ObservableProperty]
    public string logintoken;
    [ObservableProperty]
    public string errorMessage;

    public SettingsPageModel(
        AikaleimaApi aikaleimaApi,
        KirjautuminenApi kirjautuminenApi,
        SettingsRepository settingsRepository,
        TimeStampRepository timeStampRepository)
    {
        this.aikaleimaApi = aikaleimaApi;
        this.kirjautuminenApi = kirjautuminenApi;
        this.settingsRepository = settingsRepository;
        this.timeStampRepository = timeStampRepository;
        Logintoken = "";
        ErrorMessage = "";
    }

    private async Task LoadData()
    {
        // Load settings
        Settings = await settingsRepository.LoadAsync();
        // The stored login token fills the entry field, so an existing registration can be sent
        // again unchanged.
        Logintoken = Settings.LoginToken;
    }

    // Methods
    [RelayCommand]
    async Task Appearing()
    {
        // Load local data
        await LoadData();
    }

    [RelayCommand]
    async Task SaveSettings()
    {
        // Clears any earlier error, because the check below treats any non-empty message as
        // failure.
        ErrorMessage = "";

        // Get login token and keys from API
        var request = new Shared.Request("", Logintoken);
        // The request has an empty system token and the entered login token as its second value.
        await LoginToken(request);

        // LoginToken reports failure only by setting ErrorMessage, so the page stays open on any
        // error.
        if (ErrorMessage != "")
        {
            return;
        }

        await Shell.Current.GoToAsync($"//{nameof(Timestamp.Pages.MainPage)}");
    }

    [RelayCommand]
    async Task ResetSettings()
    {
        // Dropping both tables removes the registration and any unsent stamps.
        await settingsRepository.DropTableAsync();
        await timeStampRepository.DropTableAsync();

        // The tables are recreated before LoadData reads, so the page reloads with empty settings.
        await settingsRepository.Init();
        await timeStampRepository.Init();
        await LoadData();
        ErrorMessage = "Tiedot poistettu suortita rekisteröinti uudelleen";
    }

    private async Task LoginToken(Request request)
    {
        try
        {
            // Get login, system and device keys
            var accountResponse = await kirjautuminenApi.LoginAsync(request);
            if (accountResponse.MessageType == "alert-success")
            {
                // Save login, system key
                Settings.SystemToken = accountResponse.SystemKey;
                // These values change the in-memory Settings even if the device lookup below
                // fails; they are saved only on full success.
                Settings.Key = accountResponse.Key;
                Settings.LoginToken = accountResponse.LoginKey;

                // Get name info
                var device = new KeyRequest(Settings.SystemToken, Settings.Key, Settings.Key);
                // The device key is passed twice, so the device record is looked up by the
                // device's own key.
                var deviceResponse = await aikaleimaApi.DeviceByKeyAsync(device);
                if (deviceResponse.MessageType == "alert-success")
                {
                    Settings.StamperKey = deviceResponse.StamperKey;
                    // A missing stamper name becomes an empty string.
                    Settings.StamperName = deviceResponse.Stampername ?? "";
                    Settings.DeviceName = deviceResponse.Name;

                    // Save settings to repo
                    await settingsRepository.SaveAsync(Settings);
                }
                else
                {
                    ErrorMessage = deviceResponse.Message;
                }
            }
            else
            {
                ErrorMessage = accountResponse.Message;
            }
        }
        catch (Exception ex)
        {
            ErrorMessage = $"{ex.Message}";
        }
    }
}
