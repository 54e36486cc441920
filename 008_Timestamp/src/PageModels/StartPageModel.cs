/*
 * Gates entry behind a biometric check. The Appearing command clears any old error, waits briefly,
 * prompts through the injected IBiometric, and navigates to the main page on success. A
 * non-success status or a thrown exception instead shows the retry option and sets an error
 * message, whose emptiness drives IsErrorMessageVisible. StartTask reruns the same flow.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Plugin.Maui.Biometric;

namespace Timestamp.PageModels;

public partial class StartPageModel : ObservableObject
{
    readonly IBiometric biometric;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsErrorMessageVisible))]
    string errorMessage;

    /// <summary>
    /// Raised again whenever ErrorMessage changes, through NotifyPropertyChangedFor, so bindings to
    /// it stay in step.
    /// </summary>
    public bool IsErrorMessageVisible => !string.IsNullOrEmpty(ErrorMessage);

    [ObservableProperty]
    bool isRetryVisible;

    public StartPageModel(IBiometric biometric)
    {
        this.biometric = biometric;
        // Hidden until an attempt returns a non-success status or throws.
        IsRetryVisible = false;
    }

    [RelayCommand]
    async Task Appearing()
    {
        ErrorMessage = string.Empty;

        try
        {
            // Pieni viive varmistaa, että ikkuna on varmasti esillä ennen promptin käynnistystä
            await Task.Delay(100); 

            var request = new AuthenticationRequest
            {
                Title = "Vahvista henkilöllisyys",
                NegativeText = "Peruuta",
            };

            // Suoritetaan varsinainen tunnistus
            var result = await biometric.AuthenticateAsync(request, CancellationToken.None);

            // The leading "///" makes this an absolute Shell route, replacing the navigation
            // stack.
            if (result.Status == BiometricResponseStatus.Success)
            {
                // Tilaapvallinen navigointi Shell:in avulla
                await Shell.Current.GoToAsync("///MainPage");
            }
            else
            {
                IsRetryVisible = true;
                var statusText = result.ErrorMsg.ToString(); 
                ErrorMessage = "Tunnistus epäonnistui. Tila: " + statusText;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the delay, the prompt or navigation end here rather than escaping
            // the command.
            IsRetryVisible = true;
            ErrorMessage = "Tapahtui odottamaton virhe: " + ex.Message;
        }
    }

    [RelayCommand]
    async Task StartTask()
    {
        await Appearing();
    }
}
