using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Shared.Helpers
{
    /// <summary>
    /// Reads a polymorphic object: the value of its "Type" property picks the concrete class to
    /// build. An unknown or missing value builds the declared type. Writing is left to the default
    /// serializer.
    /// </summary>
    public abstract class JsonConverterBase : JsonConverter
    {
        private const string TYPE_PROPERTY_NAME = "Type";

        /// <summary>
        /// The concrete class for each value of the "Type" property.
        /// </summary>
        protected abstract Dictionary<string, Type> PropertyTypeValueToObject { get; }

        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) =>
            PropertyTypeValueToObject.Values.Any(objectType.IsAssignableFrom);

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var json = JObject.Load(reader);
            var typeValue = json.GetValue(TYPE_PROPERTY_NAME, StringComparison.OrdinalIgnoreCase)?.ToString();

            var targetType = typeValue != null && PropertyTypeValueToObject.TryGetValue(typeValue, out var mappedType)
                ? mappedType
                : objectType;

            var target = Activator.CreateInstance(targetType);
            using var jsonReader = json.CreateReader();
            serializer.Populate(jsonReader, target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
