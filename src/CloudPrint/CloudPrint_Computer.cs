/*
 * Holds a computer record as exchanged with the cloud print API, mapped to the JSON names given in
 * the JsonProperty attributes; an instance can be built from a JSON string and written back with
 * ToJSON.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using System.IO;

namespace CloudPrint
{
    public class CloudPrint_Computer
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("inet")]
        public string Inet { get; set; }
        [JsonProperty("inet6")]
        public string Inet6 { get; set; }
        [JsonProperty("hostname")]
        public string Hostname { get; set; }
        [JsonProperty("version")]
        public string Version { get; set; }
        [JsonProperty("jre")]
        public string Jre { get; set; }
        [JsonProperty("createTimestamp")]
        public DateTime CreateTimeStamp { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// Uses default serializer settings, so every property is written, nulls included, under
        /// its attribute name.
        /// </summary>
        public string ToJSON()
        {
            JsonSerializer serializer = JsonSerializer.Create();
            StringWriter strWriter = new StringWriter();
            serializer.Serialize(strWriter, this);
            return strWriter.ToString();
        }

        #region Constructors
        public CloudPrint_Computer() { }

        /// <summary>
        /// Populate fills this instance in place; fields absent from the JSON keep their defaults,
        /// such as 0 for Id.
        /// </summary>
        public CloudPrint_Computer(string json)
        {
            JsonSerializer serializer = JsonSerializer.Create();
            serializer.Populate(new StringReader(json), this);
        }
        #endregion

    }
}
