using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;

using CloudServices_RestClient;
using CloudServices_RestClient.Schema;

using ZalraVo_CloudPrint;

using log4net;

namespace CloudPrint {
    /// <summary>
    /// CloudPrint_Service offers a .net interface wrapper for the CloudPrint API.
    /// </summary>
    public class CloudPrint_Service {

        private string apiKey;

        private List<CloudPrint_Printer> GetPrinters() {
            return null;
        }
    }
}
