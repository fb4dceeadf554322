/*
 * Holds a printer record, including its owning computer as a nested object, with JSON names set by
 * attributes. ToJSON writes every field, ToPostJSON drops any property whose JSON name is id, and
 * the string constructor fills an instance from JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;

namespace CloudPrint {
    public class CloudPrint_Printer {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("computer")]
        public CloudPrint_Computer Computer { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("capabilities")]
        public string Capabilities { get; set; }
        /// <summary>
        /// Nullable, so a missing or null default value in the JSON stays null rather than becoming
        /// false.
        /// </summary>
        [JsonProperty("default")]
        public bool? _Default { get; set; }
        [JsonProperty("createTimestamp")]
        public DateTime CreateTimestamp { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }

        public string ToJSON() {
            JsonSerializer serializer = JsonSerializer.Create();
            StringWriter strWriter = new StringWriter();
            serializer.Serialize(strWriter, this);
            return strWriter.ToString();
        }

        public string ToPostJSON() {
            var serializerSettings = new JsonSerializerSettings();
            // A contract resolver applies to every type serialized, so the nested Computer also
            // loses its id, not just the printer itself.
            serializerSettings.ContractResolver = new SkipFieldsContractResolver(new[] { "id" });

            JsonSerializer serializer = JsonSerializer.Create(serializerSettings);

            var strWriter = new StringWriter();
            serializer.Serialize(strWriter, this);
            return strWriter.ToString();
        }

        #region Constructors
        public CloudPrint_Printer() { }

        public CloudPrint_Printer(string json) {
            JsonSerializer serializer = JsonSerializer.Create();
            serializer.Populate(new StringReader(json), this);
        }
        #endregion

        public class SkipFieldsContractResolver : DefaultContractResolver {
            private readonly string[] _fields;

            public SkipFieldsContractResolver(string[] fields) {
                _fields = fields;
            }

            /// <summary>
            /// Filters on the JSON property name after attribute renaming, so it matches id rather
            /// than the C# name Id, and the comparison is case-sensitive.
            /// </summary>
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) {
                return base.CreateProperties(type, memberSerialization).Where(p => !_fields.Any(f => f == p.PropertyName)).ToList();
            }
        }
    }
}
