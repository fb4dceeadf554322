/*
 * Checks that a printer parsed from JSON leaves out its id when serialised for posting, while
 * keeping its name, default flag, state and nested computer. It also checks that the computer
 * round-trips through ToJSON into a new CloudPrint_Computer with its id and hostname intact.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace CloudPrint.Tests {
    public class CloudPrint_ModelsTests {
        [Fact]
        public void PrinterPostJsonLeavesOutIdAndComputerReadsBack() {
            CloudPrint_Printer printer = new CloudPrint_Printer(
                "{\"id\": 7, \"name\": \"Office\", \"default\": true, \"state\": \"online\", \"computer\": {\"id\": 3, \"hostname\": \"desk\"}}");

            JObject posted = JObject.Parse(printer.ToPostJSON());
            Assert.Null(posted["id"]);
            Assert.Equal("Office", (string)posted["name"]);
            Assert.True((bool)posted["default"]);
            Assert.Equal("online", (string)posted["state"]);
            Assert.Equal("desk", (string)posted["computer"]["hostname"]);

            CloudPrint_Computer computer = new CloudPrint_Computer(printer.Computer.ToJSON());
            Assert.Equal(3, computer.Id);
            Assert.Equal("desk", computer.Hostname);
        }
    }
}
