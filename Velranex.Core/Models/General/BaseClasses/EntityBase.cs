namespace Velranex.Core.Models.General.BaseClasses
{
    /// <summary>
    /// Root of the stored models: identity, owner and creation time. Plugins can attach extra
    /// data to a model under a key; that data is not serialized, so it is lost on a JSON copy.
    /// </summary>
    public class EntityBase
    {
        private readonly Dictionary<string, object> pluginData = new();

        public int EntryId { get; set; }

        public int OwnerId { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// The data a plugin registered under the key, or null.
        /// </summary>
        public object? GetPluginData(string key) => pluginData.GetValueOrDefault(key);

        public IReadOnlyDictionary<string, object> GetPluginData() => pluginData;

        public void RegisterPluginData(string key, object value) => pluginData[key] = value;
    }
}
