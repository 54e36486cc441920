/*
 * Wraps a set of remote calls for account authentication. Each async method posts its request
 * through the injected IGetAndPost to one endpoint named in KirjautuminenAPICalls and returns the
 * decoded reply. When no data comes back, the method builds a fallback response with message type
 * "alert-warning" and the error text, so callers get a response object on that path rather than
 * one to null-check. The class holds no state beyond the injected poster, and the shown code sets
 * no required order between the calls.
 */
using System.Threading.Tasks;
using KirjautuminenShared;
using Shared;

namespace Kirjautuminen.Data
{
    public class KirjautuminenApi
    {
        /// <summary>
        /// The single shared transport that every method goes through; it is assigned only in the
        /// constructor.
        /// </summary>
        private IGetAndPost getAndPost;
        public KirjautuminenApi( IGetAndPost getAndPost)
        {
            this.getAndPost = getAndPost;
        }

        /// <summary>
        /// Posts a KeyRequest and returns the decoded AccountResponse; when data is null, the error
        /// string becomes its Message under "alert-warning".
        /// </summary>
        public async Task<AccountResponse> CreateAuthenticationAccountAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, AccountResponse>(KirjautuminenAPICalls.CreateAuthenticationAccount, request);
            if (data != null)
                return data;
            return new AccountResponse { MessageType = "alert-warning", Message = error };

        }
        /// <summary>
        /// Same pattern, but Response has a two-argument constructor (message type, then message)
        /// that is used for the fallback.
        /// </summary>
        public async Task<Response> CreateAccountLoginKeyAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>(KirjautuminenAPICalls.CreateAccountLoginKey, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<AccountResponse> LoadAccountAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, AccountResponse>(KirjautuminenAPICalls.LoadAccount, request);
            if (data != null)
                return data;
            return new AccountResponse { MessageType = "alert-warning", Message = error };
        }
        /// <summary>
        /// Unlike the key-based calls, this one takes a plain Request.
        /// </summary>
        public async Task<AccountResponse> LoginAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, AccountResponse>(KirjautuminenAPICalls.Login, request);
            if (data != null)
                return data;
            return new AccountResponse { MessageType = "alert-warning", Message = error };
        }
        /// <summary>
        /// Returns Response rather than AccountResponse, so the caller gets only a message type and
        /// text.
        /// </summary>
        public async Task<Response> AccountCheckStateAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, Response>(KirjautuminenAPICalls.AccountCheckState, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> SetAccountAuthorizerAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>(KirjautuminenAPICalls.SetAccountAuthorizer, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> AuthorizerCheckAuthenticationStateAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, Response>(KirjautuminenAPICalls.AuthorizerCheckAuthenticationState, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }
        public async Task<Response> AccountActivateAuthenticationAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, Response>(KirjautuminenAPICalls.AccountActivateAuthentication, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> AuthorizerSetAuthenticationStateAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>(KirjautuminenAPICalls.AuthorizerSetAuthenticationState, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        /// <summary>
        /// Any non-null reply is returned as is, whatever its own message type; only a null reply
        /// is turned into the warning.
        /// </summary>
        public async Task<Response> PinCodeCheckAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>(KirjautuminenAPICalls.PinCodeCheck, request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }
    }
}
