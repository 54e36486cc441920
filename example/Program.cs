// The libraries as an administrator would call them: a stamper, two stamp categories and a device are
// saved on the time-stamp back end, the device gets its sign-in account, and its login key is printed.
using Aikaleima.Data;
using HttpConnection;
using Kirjautuminen.Data;
using Microsoft.Extensions.DependencyInjection;

var services = new ServiceCollection();
services.AddHttpClient("Aikaleima", client => client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("TIMESTAMP_AIKALEIMA_URL") ?? "http://127.0.0.1:5080/"));
services.AddHttpClient("Kirjautuminen", client => client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("TIMESTAMP_KIRJAUTUMINEN_URL") ?? "http://127.0.0.1:5080/"));
var factory = services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>();

var (loginKey, error) = await LibraryExample.Admin.CreateDeviceLoginAsync(
    new AikaleimaApi(new HTTPGetAndPost(factory, "Aikaleima")),
    new KirjautuminenApi(new HTTPGetAndPost(factory, "Kirjautuminen")));
Console.WriteLine(error ?? loginKey);
return error == null ? 0 : 1;
