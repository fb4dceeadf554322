/*
 * Wraps the cloud print HTTP API: each public method builds a RestRequest for one route and sends
 * it through a RestClient, which prefixes the route with ENDPOINT. It then blocks on the task with
 * .Result and parses the response body into a JObject, JArray or UpdateInfo. The constructor
 * creates one shared client authenticated with the instance API key, while Post_RegisterToken
 * builds its own separate client. Failure handling differs per method: some log and rethrow, some
 * log and return null, and several let transport errors escape unlogged because the send sits
 * outside their try block.
 */
using CloudServices_RestClient;
using CloudServices_RestClient.Schema;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalraVo_CloudPrint;
using System;
using System.Net;
using System.Text;

namespace CloudPrint.ApiHelper {
    /// <summary>
    /// Construct with an API key; every method except Post_RegisterToken reuses the same client, so
    /// one instance serves all authenticated calls.
    /// </summary>
    public class CloudPrint_ApiClient {
        #region Fields

        private string _apiKey;
        /// <summary>
        /// Shared client for authenticated calls; RestClient sends the key as the Basic auth user
        /// name with an empty password, so for key abc the header carries the Base64 of abc:
        /// followed by nothing.
        /// </summary>
        private RestClient _restClient;

        #endregion

        #region Constructors

        /// <summary>
        /// CloudPrint_ApiClient Constructor
        /// </summary>
        /// <param name="apiKey">The API Key for authentication purposes.</param>
        public CloudPrint_ApiClient(string apiKey) {
            this._apiKey = apiKey;

            // ENDPOINT is a static readonly field, so it is already initialised when this instance
            // constructor runs, even though it is declared further down.
            _restClient = new RestClient(ENDPOINT, this._apiKey);

        }

        #endregion
        #region End-Points

        /// <summary>
        /// Read once per process from the CLOUDPRINT_ENDPOINT environment variable, falling back to
        /// the built-in address only when the variable is unset; routes such as /ping are appended
        /// by plain concatenation, so a trailing slash here would produce a double slash.
        /// </summary>
        public static readonly string ENDPOINT = Environment.GetEnvironmentVariable("CLOUDPRINT_ENDPOINT") ?? "https://api-client-cloudprint.zalravo.example";

        /// <summary>
        /// Registration call that does not use the instance key; the optional token is added to the
        /// body as a key field only when it is non-empty.
        /// </summary>
        public JObject Post_RegisterToken(String email, string token = "") {
            string DEFAULT_TOKEN = "";
            // Separate client whose credential comes from the local constant after Base64 decoding
            // and tab removal, not from _apiKey; a value that is not valid Base64 would throw
            // FormatException here, before any request is sent.
            RestClient unauthClient = new RestClient(ENDPOINT, Encoding.UTF8.GetString(Convert.FromBase64String(DEFAULT_TOKEN)).Replace("\t", ""));

            RestRequest request = new RestRequest(string.Empty, "/register-token");

            if (string.IsNullOrEmpty(token)) {
                request.Body = "{ \"email\": " + JsonConvert.ToString(email) + " }";
            }
            else {
                request.Body = "{ \"email\": " + JsonConvert.ToString(email) + ", \"key\": \"" + token + "\" }";
            }
            RestResponse apiResponse;
            try {
                // .Result blocks the caller until the POST completes; a failed send surfaces as an
                // AggregateException wrapping the HTTP error.
                apiResponse = unauthClient.InvokePostAsync(request).Result;
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                // Transport failures are logged and rethrown, whereas a body that is not a JSON
                // object only yields null below.
                throw;
            }

            try {
                return JObject.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
            }
            return null;
        }

        public JObject Get_Whoami() {
            RestRequest request = new RestRequest(string.Empty, "/whoami");

            // The send is outside the try, so a network failure reaches the caller without being
            // logged; only a failure to parse the body is caught.
            RestResponse apiResponse = _restClient.InvokeGetAsync(request).Result;
            
            try {
                return JObject.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
            }
            // Null means the body was not a JSON object, for example an empty body, an array or an
            // HTML error page, so callers must check for it.
            return null;
        }

        public JObject Get_Ping() {
            RestRequest request = new RestRequest(string.Empty, "/ping");
            // Same pattern as Get_Whoami: send errors escape unlogged, parse errors give null.
            RestResponse apiResponse = _restClient.InvokeGetAsync(request).Result;

            try {
                return JObject.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
            }

            return null;
        }

        /// <summary>
        /// Unlike the other getters, the send is also inside the try, so any failure, network or
        /// deserialisation, is logged and turned into null.
        /// </summary>
        public ZalraVo_CloudPrint.UpdateInfo.UpdateInfo Get_UpdateInfo() {
            try {

                RestRequest request = new RestRequest(string.Empty, "/updateinfo");

                RestResponse apiResponse = _restClient.InvokeGetAsync(request).Result;

                return
                    JsonConvert.DeserializeObject<ZalraVo_CloudPrint.UpdateInfo.UpdateInfo>(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                return null;
            }
        }

        /// <summary>
        /// Expects the body to be a JSON array; a non-array body is logged and rethrown, while a
        /// send failure is not caught here at all.
        /// </summary>
        public JArray Get_Printers() {
            RestRequest request = new RestRequest(string.Empty, "/printers");

            RestResponse apiResponse = _restClient.InvokeGetAsync(request).Result;

            try {
                // we do this here to make sure JSON code is correct
                return JArray.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                throw;
            }
        }

        /// <summary>
        /// printer is sent unchanged as the request body, such as the output of
        /// CloudPrint_Printer.ToPostJSON; any failure, including a response that is not a JSON
        /// object, is logged and rethrown.
        /// </summary>
        public JObject Post_Printer(string printer) {
            try {
                RestRequest request = new RestRequest(string.Empty, "/printers");
                request.Body = printer;

                RestResponse apiResponse = _restClient.InvokePostAsync(request).Result;

                // we do this here to make sure JSON code is correct
                return JObject.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                throw;
            }
        }

        /// <summary>
        /// All failures are logged and rethrown, so this method either returns a parsed array or
        /// throws, never null.
        /// </summary>
        public JArray Get_PrintJobs() {
            try {
                RestRequest request = new RestRequest(string.Empty, "/printjobs");

                RestResponse apiResponse = _restClient.InvokeGetAsync(request).Result;

                // we do this here to make sure JSON code is correct
                return JArray.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                throw;
            }
        }

        public JObject Get_PrintjobWithContent(int id) {
            try {
                // The numeric id is formatted into the path, so id 42 requests
                // /printjobs-with-content/42 under ENDPOINT.
                RestRequest request = new RestRequest(string.Empty, string.Format("/printjobs-with-content/{0}", id));

                RestResponse apiResponse = _restClient.InvokeGetAsync(request).Result;

                // we do this here to make sure JSON code is correct
                return JObject.Parse(apiResponse.ResponseBody);
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                throw;
            }
        }

        /// <summary>
        /// Sends printjob as a PATCH body and returns only the HTTP status code; the response body
        /// is not examined, so callers detect rejection by comparing the code, for example against
        /// HttpStatusCode.OK.
        /// </summary>
        public System.Net.HttpStatusCode Patch_PrintjobStatus(int id, string printjob) {
            try {
                RestRequest request = new RestRequest(string.Empty, string.Format("/printjobs/{0}", id));

                request.Body = printjob;

                RestResponse apiResponse = _restClient.InvokePatchAsync(request).Result;

                return apiResponse.ResponseCode;
            }
            catch (Exception ex) {
                CloudprintLogger.DoWrappedLog(log => {
                    log.Error(ex);
                });
                throw;
            }
        }

        #endregion

    }
}
