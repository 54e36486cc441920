/*
 * Builds the app's dependency-injection container. Two named HTTP clients back the AikaleimaApi
 * and KirjautuminenApi singletons, and both repositories share one SQLite file under local
 * application data. IBiometric resolves to BiometricStandIn, and page models and pages are
 * transient, so each resolution builds a new instance.
 */
using Aikaleima.Data;
using HttpConnection;
using Kirjautuminen.Data;
using Plugin.Maui.Biometric;
using Timestamp.Data;
using Timestamp.PageModels;
using Timestamp.Pages;

namespace Timestamp;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        // Both default to the back-end stand-in's local address.
        var aikaleimaUrl = Environment.GetEnvironmentVariable("TIMESTAMP_AIKALEIMA_URL") ?? "http://127.0.0.1:5080/";
        var kirjautuminenUrl = Environment.GetEnvironmentVariable("TIMESTAMP_KIRJAUTUMINEN_URL") ?? "http://127.0.0.1:5080/";
        // Each client name must match the name later passed to HTTPGetAndPost, because
        // IHttpClientFactory looks clients up by that name.
        builder.Services.AddHttpClient("Aikaleima", client => client.BaseAddress = new Uri(aikaleimaUrl));
        builder.Services.AddHttpClient("Kirjautuminen", client => client.BaseAddress = new Uri(kirjautuminenUrl));
        builder.Services.AddSingleton(services => new AikaleimaApi(new HTTPGetAndPost(services.GetRequiredService<IHttpClientFactory>(), "Aikaleima")));
        builder.Services.AddSingleton(services => new KirjautuminenApi(new HTTPGetAndPost(services.GetRequiredService<IHttpClientFactory>(), "Kirjautuminen")));

        // SpecialFolderOption.Create makes the folder if it is missing. On Linux this folder
        // follows XDG_DATA_HOME, which the tests set to choose a database.
        var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        var connectionString = "Data Source=" + Path.Combine(folder, "Timestamp.db3");
        // Both repositories get the same connection string, so settings and stamps live in one
        // database file.
        builder.Services.AddSingleton(new SettingsRepository(connectionString));
        builder.Services.AddSingleton(new TimeStampRepository(connectionString));

        builder.Services.AddSingleton<IBiometric, BiometricStandIn>();

        builder.Services.AddTransient<StartPageModel>();
        builder.Services.AddTransient<MainPageModel>();
        builder.Services.AddTransient<SettingsPageModel>();
        builder.Services.AddTransient<StartPage>();
        builder.Services.AddTransient<MainPage>();
        builder.Services.AddTransient<SettingsPage>();

        return builder.Build();
    }
}
