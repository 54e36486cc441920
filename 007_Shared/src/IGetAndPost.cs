/*
 * Async GET and POST calls by endpoint, each returning typed data with a nullable error message.
 */
namespace Shared;
public interface IGetAndPost
{
    Task<(TResponse Data, string? ErrorMessage)> GetAsync<TResponse>(string endpoint);
    Task<(TResponse Data, string? ErrorMessage)> PostAsync<TRequest, TResponse>(string endpoint, TRequest data);
}
