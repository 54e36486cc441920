/*
 * Starts the StandInServer app for one test on a port the OS picks, with PinCode 1234, and builds
 * AikaleimaApi and KirjautuminenApi over a named HttpClient aimed at that port. Disposing stops
 * the app once. Test parallelization is off for the whole assembly.
 */
using Aikaleima.Data;
using BackendStandIn;
using HttpConnection;
using Kirjautuminen.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Shared;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Timestamp.Tests;

/// <summary>The back-end stand-in on a free 127.0.0.1 port, and the libraries over a named HttpClient on it.</summary>
public sealed class StandIn : IAsyncDisposable
{
    readonly WebApplication app;
    readonly IHttpClientFactory factory;
    bool stopped;
    public string Url { get; }

    StandIn(WebApplication app)
    {
        this.app = app;
        // StandIn is constructed only after StartAsync has run. The trailing slash keeps relative
        // endpoint paths under the base address.
        Url = app.Urls.First() + "/";
        var services = new ServiceCollection();
        services.AddHttpClient("StandIn", client => client.BaseAddress = new Uri(Url));
        factory = services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>();
    }

    public static async Task<StandIn> StartAsync()
    {
        var app = StandInServer.Build(["--urls", "http://127.0.0.1:0", "--PinCode", "1234", "--Logging:LogLevel:Default", "Warning"]);
        await app.StartAsync();
        return new StandIn(app);
    }

    public IGetAndPost GetAndPost() => new HTTPGetAndPost(factory, "StandIn");
    public AikaleimaApi Aikaleima => new(GetAndPost());
    public KirjautuminenApi Kirjautuminen => new(GetAndPost());

    public async ValueTask DisposeAsync()
    {
        // The stopped flag makes any later dispose a no-op.
        if (stopped) return;
        stopped = true;
        await app.StopAsync();
        await app.DisposeAsync();
    }
}
