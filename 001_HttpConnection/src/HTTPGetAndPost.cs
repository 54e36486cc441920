/*
 * Wraps a named HttpClient to send JSON GET and POST requests and return the parsed body together
 * with an error message. Both methods share one timeout and one set of read options, and neither
 * ever throws. Failures come back as a default value plus a message, and HTTP error statuses and
 * exceptions are reported differently by each method.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Shared;

namespace HttpConnection
{
    public class HTTPGetAndPost : IGetAndPost
    {
        /// <summary>
        /// Settings such as the base address come from the factory registration under clientName,
        /// which is also what a relative endpoint resolves against.
        /// </summary>
        private readonly HttpClient httpClient;
        private const int TimeoutSeconds = 45; // lyhyempi kuin HttpClient:n 100 s
        /// <summary>
        /// Used only when reading responses. Case-insensitive matching lets camelCase JSON bind to
        /// PascalCase properties.
        /// </summary>
        private JsonSerializerOptions options = new()
        {
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
        };

        public HTTPGetAndPost(IHttpClientFactory httpClientFactory, string clientName)
        {
            httpClient = httpClientFactory.CreateClient(clientName);
        }

        public async Task<(TResponse Data, string? ErrorMessage)> GetAsync<TResponse>(string endpoint)
        {
            try
            {
                // Yksittäisen haun aikakatkaisu (cancellationToken), ettei tule "timed out after 100 s"
                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(TimeoutSeconds));
                var request = new HttpRequestMessage(HttpMethod.Get, endpoint);
                request.Headers.Add("Accept", "application/json");

                // By default SendAsync buffers the whole body, so the timeout also covers the
                // download. When it expires, a cancellation exception is thrown and the catch
                // below turns it into a message.
                var response = await httpClient.SendAsync(request, cts.Token);

                // The message is the body text alone, without the status code that PostAsync adds.
                if (!response.IsSuccessStatusCode)
                {
                    string errorText = await response.Content.ReadAsStringAsync();
                    return (default, errorText);
                }

                string jsonContent = await response.Content.ReadAsStringAsync();
                // A JSON literal null yields default. An empty or malformed body throws
                // JsonException, which the catch below handles.
                var result = System.Text.Json.JsonSerializer.Deserialize<TResponse>(jsonContent, options);
                // Success reports an empty message rather than null.
                return (result, "");
            }
            catch (Exception ex)
            {
                // Palauta yksityiskohtaisempi virheviesti jotta kutsuva koodi voi näyttää käyttäjälle
                return (default, "Haku virhe: " + ex.GetType().Name + " - " + ex.Message);
            }
        }

        public async Task<(TResponse Data, string? ErrorMessage)> PostAsync<TRequest, TResponse>(string endpoint, TRequest data)
        {
            try
            {
                // Uses default settings rather than options, so null properties are written out.
                string jsonData = System.Text.Json.JsonSerializer.Serialize(data);
                var content = new StringContent(jsonData, Encoding.UTF8, "application/json");

                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(TimeoutSeconds));
                var request = new HttpRequestMessage(HttpMethod.Post, endpoint) { Content = content };
                request.Headers.Add("Accept", "application/json");

                var response = await httpClient.SendAsync(request, cts.Token);

                if (!response.IsSuccessStatusCode)
                {
                    string errorText = await response.Content.ReadAsStringAsync();
                    // For example, "HTTP 404: " followed by the response body.
                    return (default, $"HTTP {(int)response.StatusCode}: {errorText}");
                }

                string jsonResponse = await response.Content.ReadAsStringAsync();
                var result = System.Text.Json.JsonSerializer.Deserialize<TResponse>(jsonResponse, options);
                return (result, "");
            }
            catch (Exception ex)
            {
                // Returns only the message, without the type-name prefix used in GetAsync.
                return (default, ex.Message);
            }
        }
    }
}
