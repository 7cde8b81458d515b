/*
 * Maps a JSON error body through Newtonsoft.Json; most properties bind to fixed lower-case JSON
 * names.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Velranex.Core.Dtos.General
{
    public class JsonSyntaxErrorResponse
    {
        [JsonProperty("detail")]
        public string Detail { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so its JSON name follows the serializer's naming
        /// settings.
        /// </summary>
        public IDictionary<string, string[]> Errors { get; set; }

        /// <summary>
        /// JsonExtensionData collects incoming properties that match no member and writes them back
        /// out when serializing.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, object> Extensions { get; set; }

        [JsonProperty("instance")]
        public string Instance { get; set; }

        /// <summary>
        /// Nullable, so a body without a status leaves it null instead of 0.
        /// </summary>
        [JsonProperty("status")]
        public int? Status { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("traceId")]
        public string TraceId { get; set; }

        public JsonSyntaxErrorResponse()
        { }

        /// <summary>
        /// Builds an error from a field-to-messages map alone, leaving every other property null.
        /// </summary>
        public JsonSyntaxErrorResponse(IDictionary<string, string[]> errors)
        {
            Errors = errors;
        }
    }
}
