using System.Net.Http;
using System.Threading.Tasks;

namespace CloudServices_RestClient
{
    /// <summary>
    ///     HttpClientExtensions adds the PATCH method, which the .NET Framework HttpClient lacks.
    /// </summary>
    public static class HttpClientExtensions
    {
        #region Public Methods

        public static Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content)
        {
            var request = new HttpRequestMessage(new HttpMethod("PATCH"), requestUri) { Content = content };

            return client.SendAsync(request);
        }

        #endregion
    }
}
