namespace CloudServices_RestClient.Schema
{
    /// <summary>
    ///     RestRequest schema which is the structure to hold parameters related to the 
    ///     REST client request.
    /// </summary>
    public class RestRequest
    {
        #region Properties

        /// <summary>
        ///     The body of the rest request. 
        ///     Only used when making a POST and/or PUT request.
        /// </summary>
        public string Body { get; set; }
        /// <summary>
        ///     The end point of the request. 
        ///     Example: /signup/
        ///     Full URL = http://[host]:[port]/[path]/[route-uri]
        /// </summary>
        public string RouteURI { get; set; }
        /// <summary>
        ///     The scope of the request aka the class and method to 
        ///     verify against the permissions assigned.
        /// </summary>
        public string Scope { get; set; }

        public bool Authenticate { get; set; }

        public string User { get; set; }
        public string Password { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        ///     RestRequest Constructor to set required properties
        /// </summary>
        /// <param name="scope">The scope of the resource API call.</param>
        public RestRequest(string scope)
        {
            this.Body = "";
            this.Scope = scope;
            this.RouteURI = "";
        }

        public RestRequest(string scope, string routeURI)
        {
            this.Body = "";
            this.Scope = scope;
            this.RouteURI = routeURI;
        }

        #endregion
    }
}
