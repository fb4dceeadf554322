/*
 * Registers EMAIL for an API key, passing KEY when it is given, then makes every later call
 * through a second client built on the returned key. It shows the account, server time and offered
 * version, and adds printer PRINTER only when no printer has that name. It then lists the printers
 * and prints each job not yet marked printed before setting it to printed, so a second run prints
 * no job twice.
 */
using System;
using System.Linq;

using CloudPrint;
using CloudPrint.ApiHelper;
using log4net.Config;
using Newtonsoft.Json.Linq;

namespace CloudPrintExample {
    /// <summary>
    /// Drives CloudPrint_ApiClient as a client program does: register, look around, register a printer, print its jobs.
    /// </summary>
    public class Program {
        public static int Main(string[] args) {
            if (args.Length < 2) {
                Console.WriteLine("usage: CloudPrintExample.exe EMAIL PRINTER [KEY]");
                return 1;
            }
            // log4net's console output is set up before the first client exists, so the client's
            // logging is shown.
            BasicConfigurator.Configure();

            JObject token = new CloudPrint_ApiClient("").Post_RegisterToken(args[0], args.Length > 2 ? args[2] : "");
            Console.WriteLine("key: " + token["key"]);

            CloudPrint_ApiClient client = new CloudPrint_ApiClient((string)token["key"]);
            Console.WriteLine("whoami: " + client.Get_Whoami()["email"]);
            Console.WriteLine("ping: " + client.Get_Ping()["time"]);
            Console.WriteLine("version: " + client.Get_UpdateInfo().Version);

            if (!client.Get_Printers().Any(p => (string)p["name"] == args[1])) {
                client.Post_Printer(new CloudPrint_Printer { Name = args[1] }.ToPostJSON());
            }
            foreach (JToken printer in client.Get_Printers()) {
                Console.WriteLine("printer " + printer["id"] + ": " + printer["name"]);
            }

            foreach (JToken printjob in client.Get_PrintJobs().Where(j => (string)j["state"] != "printed")) {
                JObject withContent = client.Get_PrintjobWithContent((int)printjob["id"]);
                Console.WriteLine("print job " + withContent["title"] + ": " + withContent["content"]);
                Console.WriteLine("status: " + client.Patch_PrintjobStatus((int)printjob["id"], "{ \"state\": \"printed\" }"));
            }
            return 0;
        }
    }
}
