using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using CloudPrint.ApiHelper;
using CloudServices_RestClient;
using CloudServices_RestClient.Schema;
using log4net.Appender;
using log4net.Config;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CloudPrint.Tests {
    /// <summary>
    /// Hosts the CloudPrint stand-in on a free loopback port and points CLOUDPRINT_ENDPOINT at it
    /// before CloudPrint_ApiClient is first touched.
    /// </summary>
    public class StandInFixture : IDisposable {
        /// <summary>
        /// The server echoes this on /updateinfo, and PingAndUpdateInfo expects it back.
        /// </summary>
        public const string Version = "2.5.1";
        public readonly string Endpoint;
        private readonly CloudPrintServer.CloudPrintServer _server;

        public StandInFixture() {
            // Binding port 0 makes the OS choose an unused port. The port is read back and the
            // probe stopped, which frees the port for the HttpListener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Endpoint = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end in a slash. Endpoint is kept bare because RestClient
            // joins it with paths such as "/printjobs".
            _server = new CloudPrintServer.CloudPrintServer(Endpoint + "/", Version);
            _server.Start();
            Environment.SetEnvironmentVariable("CLOUDPRINT_ENDPOINT", Endpoint);
        }

        public void Dispose() {
            _server.Stop();
        }
    }

    public class CloudPrint_ApiClientTests : IClassFixture<StandInFixture> {
        private readonly StandInFixture _standIn;

        public CloudPrint_ApiClientTests(StandInFixture standIn) {
            _standIn = standIn;
        }

        /// <summary>
        /// A keyless client registers the email, and the key from the reply authorizes later calls.
        /// </summary>
        private static string Register(string email) {
            return (string)new CloudPrint_ApiClient("").Post_RegisterToken(email)["key"];
        }

        [Fact]
        public void RegisterTokenWithoutAndWithKey() {
            CloudPrint_ApiClient client = new CloudPrint_ApiClient("");
            JObject first = client.Post_RegisterToken(@"dom\user@example.org");
            string key = (string)first["key"];
            Assert.False(string.IsNullOrEmpty(key));
            Assert.Equal(@"dom\user@example.org", (string)first["email"]);

            JObject again = client.Post_RegisterToken(@"dom\user@example.org", key);
            Assert.Equal(key, (string)again["key"]);
        }

        [Fact]
        public void WhoamiAnswersTheKeysAccountAndRefusesAnUnknownKey() {
            Assert.Equal("who@example.org", (string)new CloudPrint_ApiClient(Register("who@example.org")).Get_Whoami()["email"]);

            CloudPrint_ApiClient stranger = new CloudPrint_ApiClient("never-registered");
            Assert.NotNull(stranger.Get_Whoami()["error"]);

            // The memory appender is attached before the failing call, so the test can check that
            // Get_Printers logged at Error level as well as throwing.
            MemoryAppender logged = new MemoryAppender();
            BasicConfigurator.Configure(logged);
            Assert.ThrowsAny<Exception>(() => stranger.Get_Printers());
            Assert.Contains(logged.GetEvents(), e => e.Level == log4net.Core.Level.Error);
        }

        [Fact]
        public void PingAndUpdateInfo() {
            CloudPrint_ApiClient client = new CloudPrint_ApiClient(Register("ping@example.org"));
            Assert.NotNull(client.Get_Ping()["time"]);
            Assert.Equal(StandInFixture.Version, client.Get_UpdateInfo().Version);
        }

        [Fact]
        public void RegisteredPrinterIsListed() {
            CloudPrint_ApiClient client = new CloudPrint_ApiClient(Register("printers@example.org"));
            JObject stored = client.Post_Printer(new CloudPrint_Printer { Name = "Office" }.ToPostJSON());

            Assert.Contains(client.Get_Printers(), p => (int)p["id"] == (int)stored["id"] && (string)p["name"] == "Office");
        }

        [Fact]
        public async Task QueuedJobIsFetchedAndSetPrinted() {
            string key = Register("jobs@example.org");
            CloudPrint_ApiClient client = new CloudPrint_ApiClient(key);
            int printer = (int)client.Post_Printer(new CloudPrint_Printer { Name = "Front desk" }.ToPostJSON())["id"];
            RestRequest queue = new RestRequest(string.Empty, "/printjobs");
            queue.Body = new JObject { { "printer", printer }, { "title", "Invoice" }, { "content", "JVBERi0=" } }.ToString();
            int id = (int)JObject.Parse((await new RestClient(_standIn.Endpoint, key).InvokePostAsync(queue)).ResponseBody)["id"];

            JToken listed = client.Get_PrintJobs().Single(j => (int)j["id"] == id);
            // The job list strips content, so only the with-content route returns it.
            Assert.Null(listed["content"]);
            JObject fetched = client.Get_PrintjobWithContent(id);
            Assert.Equal("JVBERi0=", (string)fetched["content"]);
            Assert.Equal("queued", (string)fetched["state"]);

            Assert.Equal(HttpStatusCode.OK, client.Patch_PrintjobStatus(id, "{\"state\": \"printed\"}"));
            Assert.Equal("printed", (string)client.Get_PrintjobWithContent(id)["state"]);
            // This id lies far past any id issued in this run, so the lookup misses and the patch
            // gets 404.
            Assert.Equal(HttpStatusCode.NotFound, client.Patch_PrintjobStatus(id + 1000, "{\"state\": \"printed\"}"));
        }
    }
}
