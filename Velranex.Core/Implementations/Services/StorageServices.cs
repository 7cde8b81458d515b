/*
 * Two IStorageService implementations that differ only in which browser storage they reach through
 * IJavaScriptService. Values are serialized with Newtonsoft.Json on write and deserialized to the
 * requested type on read.
 */
using Newtonsoft.Json;
using Velranex.Core.Interfaces.Services;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Items in the browser's session storage, kept as JSON text.
    /// </summary>
    public class SessionStorageService : IStorageService
    {
        private readonly IJavaScriptService js;

        public SessionStorageService(IJavaScriptService js) => this.js = js;

        public async Task<T?> GetItem<T>(string key)
        {
            var json = await js.GetItemFromSessionStorage<string?>(key);
            // A missing key gives default(T), e.g. 0 for int and null for a class.
            return json == null ? default : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// A null value is stored as the text null, which reads back as default(T).
        /// </summary>
        public Task SetItem<T>(string key, T value) => js.SetItemToSessionStorage(key, JsonConvert.SerializeObject(value));

        public Task RemoveItem(string key) => js.RemoveItemFromSessionStorage(key);
    }

    /// <summary>
    /// Items in the browser's local storage, kept as JSON text.
    /// </summary>
    public class LocalStorageService : IStorageService
    {
        private readonly IJavaScriptService js;

        public LocalStorageService(IJavaScriptService js) => this.js = js;

        public async Task<T?> GetItem<T>(string key)
        {
            var json = await js.GetItemFromLocalStorage<string?>(key);
            // Same reading rule as the session-storage version above.
            return json == null ? default : JsonConvert.DeserializeObject<T>(json);
        }

        public Task SetItem<T>(string key, T value) => js.SetItemToLocalStorage(key, JsonConvert.SerializeObject(value));

        public Task RemoveItem(string key) => js.RemoveItemFromLocalStorage(key);
    }
}
