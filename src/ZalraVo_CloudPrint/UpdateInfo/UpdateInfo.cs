using Newtonsoft.Json;

namespace ZalraVo_CloudPrint.UpdateInfo {
    /// <summary>
    /// UpdateInfo holds the answer of /updateinfo.
    /// </summary>
    public class UpdateInfo {
        /// <summary>
        /// The newest client version the server offers.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
