/*
 * Drives the main timestamp screen: loads locally stored settings and stamp types, records a
 * stamp, and sends queued stamps to the API. Appearing calls LoadData, which initialises both
 * repositories before reading settings. If any of the four required settings values is empty,
 * LoadData sends the user to the settings page; otherwise it fills the screen's properties.
 * StartTask always writes the stamp to the local database before sending, so a failed send leaves
 * it queued for a later StartTask call. RemoveStamps clears that queue after a failed send.
 */
using Shared;
using System.Collections.ObjectModel;
using AikaleimaShared;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Timestamp.Models;
using Timestamp.Data;
using Aikaleima.Data;
using Kirjautuminen.Data;
using Microsoft.Maui;

namespace Timestamp.PageModels;

public partial class MainPageModel(

    AikaleimaApi aikaleimaApi,
    KirjautuminenApi kirjautuminenApi,
    SettingsRepository settingsRepository,
    TimeStampRepository timeStampRepository
    ) : ObservableObject
{
    public partial class TimestampRequest
    {
        public string Token { get; set; } = "";
        public DateTime StampingTime { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
    [ObservableProperty]
    private Settings settings = new();

    [ObservableProperty]
    private ObservableCollection<StampType> stampTypes = new();
    [ObservableProperty]
    string deviceName = "";
    private CancellationTokenSource? gpsCancellationTokenSource = new();

    [ObservableProperty]
    string stamperName = "";
    [ObservableProperty]
    string stamperKey = "";
    [ObservableProperty]
    StampType? selectedStampType;

    [ObservableProperty]
    private string _buttonText = "Tallenna";
    [ObservableProperty]
    private string errorMessage = "";
    [ObservableProperty]
    private string statusMessage = "";

    [ObservableProperty]
    public bool isRemoveStampsVisible;
    [ObservableProperty]
    public bool isCommonVisible;

    // Methods
    [RelayCommand]
    async Task Appearing()
    {
        // Load local data
        await LoadData();
    }

    async Task LoadData()
    {
        // Both repositories are initialised before any read, so LoadAsync and the later queue
        // calls run against prepared storage.
        await settingsRepository.Init();
        await timeStampRepository.Init();

        Settings = await settingsRepository.LoadAsync();

        // Only a fully registered device has all four values; a single empty one sends the user
        // back to registration instead of loading the page.
        if (string.IsNullOrEmpty(Settings.SystemToken)
        || string.IsNullOrEmpty(Settings.Key)
        || string.IsNullOrEmpty(Settings.LoginToken)
        || string.IsNullOrEmpty(Settings.DeviceName))
        {
            // Back to settings
            await Task.Delay(100);
            await Shell.Current.GoToAsync($"///{nameof(Timestamp.Pages.SettingsPage)}");
        }
        else
        {

            // Timestamp type buttons

            if (Settings.StampTypes.Any())
            {
                // Tyypit listalle
                StampTypes = new ObservableCollection<StampType>(Settings.StampTypes);
            }
            else
            {
                // Reached only when no stamp types are cached yet; after one successful load they
                // come from Settings and no API call is made.
                await LoadStampcategories();
            }

            DeviceName = Settings.DeviceName;

            StamperName = Settings.StamperName;
            StamperKey = Settings.StamperKey;

            // Compares with the empty string only, so a null StamperKey leaves IsCommonVisible
            // false.
            IsCommonVisible = Settings.StamperKey == "";
        }
    }

    private async Task LoadStampcategories()
    {
        try
        {
            // The request carries the stored system token and device key.
            var request = new Shared.Request(Settings.SystemToken, Settings.Key);

            // Load stampcategories from API
            var response = await aikaleimaApi.StampcategoryNamesAsync(request);

            if (response.MessageType == "alert-success")
            {
                // Save names to local storage
                Settings.StampTypes = response.Values.Select(x => new StampType() { Key = x.Key, Name = x.Value }).ToList();
                // Persisting the names lets later LoadData calls skip the API.
                await settingsRepository.SaveAsync(Settings);

                // Replace stamptypes with names from API
                this.StampTypes = new ObservableCollection<StampType>(Settings.StampTypes);


                ErrorMessage = "";

            }
            else
            {
                ErrorMessage = response.Message;
            }
        }
        catch (Exception ex)
        {
            ErrorMessage = $"{ex.Message}";
        }
    }

    [RelayCommand]
    Task NavigateToSettings(Settings settings)
            => Shell.Current.GoToAsync("settings");

    [RelayCommand]
    async Task StartTask()
    {
        StatusMessage = "";
        // The generated setter raises no change notification when the value is already empty, so
        // this call raises it explicitly.
        OnPropertyChanged(nameof(StatusMessage));

        // Stamp type yes?
        if (SelectedStampType == null)
        {
            ErrorMessage = $"Valitse leimaustyyppi";
            return;
        }

        // Build request
        var stampRequest = new StampingRequest
        {

            Key = Guid.NewGuid().ToString(),
            DeviceKey = Settings.Key,
            DeviceName = Settings.DeviceName,
            Timestamp = DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss"),
            StamperKey = this.StamperKey,
            StampcategoryKey = this.SelectedStampType.Key,
        };

        // Save to local db -> send when device in network
        await timeStampRepository.AddItemAsync(stampRequest);

        // This sends every queued stamp, including any left over from earlier failed sends, not
        // just the one added above.
        var response = await SendRecordedTimestampsToApi();
        // Only alert-warning counts as a failure here; it is returned when the send throws, and it
        // shows the remove button while the stamp stays queued.
        if (response.MessageType == "alert-warning")
        {
            StatusMessage = "";
            IsRemoveStampsVisible = true;
            ErrorMessage = response.Message;
            return;
        }

        // With no stamper stored in settings, the key typed on screen is cleared after a
        // successful send, so it must be entered again for the next stamp.
        if (Settings.StamperKey == "")
        {
            StamperKey = "";
        }

        SelectedStampType = null;
        ErrorMessage = "";
        StatusMessage = response.Message;

        // Viestin näyttöajan jälkeen se poistetaan.
        await Task.Delay(4000);
        StatusMessage = "";
    }

    [RelayCommand]
    private async Task RemoveStamps()
    {
        StatusMessage = "";
        OnPropertyChanged(nameof(StatusMessage));

        var timestamps = await timeStampRepository.ListAsync("");
        if (timestamps.Any())
        {
            foreach (var item in timestamps)
            {
                // Rows are deleted by their Timestamp text, which uses the dd.MM.yyyy HH.mm.ss
                // format set in StartTask.
                await timeStampRepository.DeleteItemByTimestampAsync(item.Timestamp);
            }
        }

        IsRemoveStampsVisible = false;
        ErrorMessage = "";
        StatusMessage = "Poisto onnistui";
        // Viestin näyttöajan jälkeen se poistetaan.
        await Task.Delay(4000);
        StatusMessage = "";
    }

    /// <summary>
    /// Send all recorded timestamps to the API and remove them from the local database if sent successfully.
    /// </summary>
    private async Task<StampsResponse> SendRecordedTimestampsToApi()
    {
        try
        {
            var timestamps = await timeStampRepository.ListAsync("");
            if (timestamps.Any())
            {
                var request = new SaveDeviceStampsRequest(
                                    Settings.SystemToken,
                                    Settings.Key,
                                    timestamps);

                // Deleted in database if successfully saved by API
                var response = await aikaleimaApi.SaveDeviceStampsAsync(request);

                // Only stamps that the API lists in its reply are deleted by key; any it leaves
                // out stay in the local queue.
                foreach (var item in response.Stamps)
                {
                    await timeStampRepository.DeleteItemAsync(item.Key);
                }

                return response;
            }

            // Returned with an empty stamp list when nothing is queued, so the caller treats it as
            // success and shows this message.
            return new StampsResponse("alert-info", "No unsent timestamps to send.", []);
        }
        catch (Exception ex)
        {
            // Any exception, from the local read or the API call, becomes an alert-warning
            // response instead of being thrown to StartTask.
            return new StampsResponse("alert-warning", $"Error sending timestamps to API: {ex.Message}", []);
        }
    }
}
