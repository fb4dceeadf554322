using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using CloudServices_RestClient.Schema;

namespace CloudServices_RestClient
{
    /// <summary>
    ///     RestClient contains the implementation for making RESTfull calls to the cloud API calls.
    /// </summary>
    public class RestClient
    {
        #region Fields

        private string _endPointURI;
        private string _apiKey;

        private readonly HttpClient _client;

        #endregion

        #region Constructor

        /// <summary>
        ///     RestClient Constructor used to set important members.
        /// </summary>
        /// <param name="endPointURI">The url of the end-point which the client needs to create the requests.</param>
        /// <param name="apiKey">The API key needed to authenticate with the API end-point.</param>
        public RestClient(string endPointURI, string apiKey)
        {
            this._endPointURI = endPointURI;
            this._apiKey = apiKey;

            // Make sure we can use TLS 1.2:
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            _client = new HttpClient();

            //BASIC AUTH
            _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", CreateBasicAuthToken(apiKey, ""));
        }

        #endregion

        #region Private Methods

        private string CreateBasicAuthToken(string user, string password)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
        }

        #endregion

        #region Public Methods

        public async Task<RestResponse> InvokeGetAsync(RestRequest parameters)
        {
            RestResponse returnValue = new RestResponse();

            // Build the URI in accordance with the end-point and the parameters passed.
            var uri = BuildURI(parameters);

            HttpResponseMessage response = await _client.GetAsync(uri);

            returnValue.ResponseBody = await response.Content.ReadAsStringAsync();
            returnValue.ResponseCode = response.StatusCode;
            returnValue.ResponseHeaders = response.Headers;

            return returnValue;
        }

        public async Task<RestResponse> InvokePostAsync(RestRequest parameters)
        {
            RestResponse returnValue = new RestResponse();

            // Build the URI in accordance with the end-point and the parameters passed.
            var uri = BuildURI(parameters);

            StringContent content = new StringContent(parameters.Body, Encoding.UTF8, "application/json");

            HttpResponseMessage response = await _client.PostAsync(uri, content);

            returnValue.ResponseBody = await response.Content.ReadAsStringAsync();
            returnValue.ResponseCode = response.StatusCode;
            returnValue.ResponseHeaders = response.Headers;

            return returnValue;
        }

        public async Task<RestResponse> InvokePatchAsync(RestRequest parameters)
        {
            RestResponse returnValue = new RestResponse();

            // Build the URI in accordance with the end-point and the parameters passed.
            var uri = BuildURI(parameters);

            StringContent content = new StringContent(parameters.Body, Encoding.UTF8, "application/json");

            // use custom HttpClientExtensions.PatchAsync(), since .NET HttpClient doesn't support method PATCH.
            HttpResponseMessage response = await _client.PatchAsync(uri, content);

            returnValue.ResponseBody = await response.Content.ReadAsStringAsync();
            returnValue.ResponseCode = response.StatusCode;
            returnValue.ResponseHeaders = response.Headers;

            return returnValue;
        }

        private string BuildURI(RestRequest parameters)
        {
            return this._endPointURI + parameters.RouteURI;
        }

        #endregion
    }
}
