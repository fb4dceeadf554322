using System.Net;
using System.Net.Http.Headers;

namespace CloudServices_RestClient.Schema
{
    /// <summary>
    ///     RestResponse schema which is related structure to return the API call result with.
    /// </summary>
    public class RestResponse
    {
        #region Constructors

        public RestResponse() { }

        #endregion
        #region Properties

        /// <summary>
        ///     The HTTP response code of the resource API call.
        /// </summary>
        public HttpStatusCode ResponseCode { get; set; }
        /// <summary>
        ///     The body of the resource API call.
        /// </summary>
        public string ResponseBody { get; set; }
        /// <summary>
        ///     The response headers of the resource API call.
        /// </summary>
        public HttpResponseHeaders ResponseHeaders { get; set; }

        #endregion

    }
}
