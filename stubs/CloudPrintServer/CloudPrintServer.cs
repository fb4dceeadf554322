// Stand-in for the CloudPrint cloud API, which cannot be reached from here: it serves the
// routes that CloudPrint_ApiClient calls, from memory, on an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

using Newtonsoft.Json.Linq;

namespace CloudPrintServer {
    public class CloudPrintServer {
        #region Fields

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _version;
        private readonly Dictionary<string, string> _emails = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, JObject>> _printers = new List<KeyValuePair<string, JObject>>();
        private readonly List<KeyValuePair<string, JObject>> _printjobs = new List<KeyValuePair<string, JObject>>();
        private int _lastId;

        #endregion

        #region Constructors

        /// <param name="prefix">The listen prefix, such as http://127.0.0.1:5080/</param>
        /// <param name="version">The newest client version to offer on /updateinfo.</param>
        public CloudPrintServer(string prefix, string version) {
            _listener.Prefixes.Add(prefix);
            _version = version;
        }

        #endregion

        public static void Main(string[] args) {
            CloudPrintServer server = new CloudPrintServer(args[0], args[1]);
            server.Start();
            Console.WriteLine("CloudPrint stand-in listening on " + args[0] + ", Enter ends it");
            if (Console.ReadLine() == null) {
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
        }

        public void Start() {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() {
            _listener.Stop();
        }

        private void Serve() {
            while (_listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = _listener.GetContext();
                }
                catch (Exception) {
                    return;
                }
                HttpStatusCode status = HttpStatusCode.OK;
                JToken answer;
                try {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    answer = Answer(context.Request, body, ref status);
                }
                catch (Exception ex) {
                    status = HttpStatusCode.BadRequest;
                    answer = Error(ex.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.StatusCode = (int)status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JToken Answer(HttpListenerRequest request, string body, ref HttpStatusCode status) {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            string route = request.HttpMethod + " " + path[0];

            if (route == "POST register-token") {
                JObject account = JObject.Parse(body);
                string key = (string)account["key"] ?? Guid.NewGuid().ToString("N");
                _emails[key] = (string)account["email"];
                return new JObject { { "email", account["email"] }, { "key", key } };
            }

            string email;
            if (!_emails.TryGetValue(KeyOf(request.Headers["Authorization"]), out email)) {
                status = HttpStatusCode.Unauthorized;
                return Error("unknown key");
            }

            JObject found = path.Length > 1 ? Find(_printjobs, email, path[1]) : null;
            switch (route) {
                case "GET whoami":
                    return new JObject { { "email", email } };
                case "GET ping":
                    return new JObject { { "time", DateTime.UtcNow } };
                case "GET updateinfo":
                    return new JObject { { "version", _version } };
                case "GET printers":
                    return new JArray(Owned(_printers, email));
                case "POST printers":
                    return Add(_printers, email, JObject.Parse(body), "createTimestamp", DateTime.UtcNow);
                case "POST printjobs":
                    JObject printjob = JObject.Parse(body);
                    if (Find(_printers, email, (string)printjob["printer"]) == null) {
                        break;
                    }
                    return Add(_printjobs, email, printjob, "state", "queued");
                case "GET printjobs":
                    return new JArray(Owned(_printjobs, email).Select(job => {
                        JObject copy = (JObject)job.DeepClone();
                        copy.Remove("content");
                        return copy;
                    }));
                case "GET printjobs-with-content":
                    if (found != null) {
                        return found;
                    }
                    break;
                case "PATCH printjobs":
                    if (found != null) {
                        found.Merge(JObject.Parse(body));
                        return found;
                    }
                    break;
            }
            status = HttpStatusCode.NotFound;
            return Error("not found: " + request.HttpMethod + " " + request.Url.AbsolutePath);
        }

        private JObject Add(List<KeyValuePair<string, JObject>> items, string email, JObject item, string field, JToken value) {
            item["id"] = ++_lastId;
            item[field] = value;
            items.Add(new KeyValuePair<string, JObject>(email, item));
            return item;
        }

        private static IEnumerable<JObject> Owned(List<KeyValuePair<string, JObject>> items, string email) {
            return items.Where(item => item.Key == email).Select(item => item.Value);
        }

        private static JObject Find(List<KeyValuePair<string, JObject>> items, string email, string id) {
            return Owned(items, email).FirstOrDefault(item => (string)item["id"] == id);
        }

        private static string KeyOf(string authorization) {
            if (authorization == null || !authorization.StartsWith("Basic ")) {
                return "";
            }
            string user = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6)));
            return user.Split(':')[0];
        }

        private static JObject Error(string message) {
            return new JObject { { "error", message } };
        }
    }
}
