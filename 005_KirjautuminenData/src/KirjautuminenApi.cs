using System.Threading.Tasks;
using KirjautuminenShared;
using Shared;

namespace Kirjautuminen.Data
{
    public class KirjautuminenApi
    {
        private IGetAndPost getAndPost;
        public KirjautuminenApi( IGetAndPost getAndPost)
        {
            this.getAndPost = getAndPost;
        }

        public async Task<AccountResponse> CreateAuthenticationAccountAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, AccountResponse>("2BB084A2-4723-4141-8467-4020D947A95A", request);
            if (data != null)
                return data;
            return new AccountResponse { MessageType = "alert-warning", Message = error };

        }
        public async Task<Response> CreateAccountLoginKeyAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>("58F46321-B12A-422E-ABEB-6F352D5B5C6A", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<AccountResponse> LoadAccountAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, AccountResponse>("EB97A2C9-5D72-4396-81A9-53A7AE8F61FD", request);
            if (data != null)
                return data;
            return new AccountResponse { MessageType = "alert-warning", Message = error };
        }
        public async Task<AccountResponse> LoginAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, AccountResponse>("B580DA03-5903-470E-87B3-286A21C303C3", request);
            if (data != null)
                return data;
            return new AccountResponse { MessageType = "alert-warning", Message = error };
        }
        public async Task<Response> AccountCheckStateAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, Response>("D4E5F6A1-B2C3-4711-8910-1234567890AB", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> SetAccountAuthorizerAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>("AB22CDB2-440F-4F30-A161-99C4AF859FCB", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> AuthorizerCheckAuthenticationStateAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, Response>("062E4D18-FC87-4859-9C08-9200DF539788", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }
        public async Task<Response> AccountActivateAuthenticationAsync(Request request)
        {
            var (data, error) = await this.getAndPost.PostAsync<Request, Response>("2441F1F6-80AB-4501-9B64-BE94CFC9BD57", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> AuthorizerSetAuthenticationStateAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>("117921AE-529B-4C47-8A2E-EE0AD0E50EE1", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }

        public async Task<Response> PinCodeCheckAsync(KeyRequest request)
        {
            var (data, error) = await this.getAndPost.PostAsync<KeyRequest, Response>("AD58AE61-5DB2-4AD2-B6B4-CC9EEE613CC2", request);
            if (data != null)
                return data;
            return new Response("alert-warning", error);
        }
    }
}
