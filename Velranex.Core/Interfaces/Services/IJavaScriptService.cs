/*
 * Declares the browser operations the views call through JS interop: clipboard, images, opening
 * and downloading files, printing, reading elements, evaluating expressions, and session and local
 * storage. All of them return tasks except EvaluateExpression and DefineGlobalVariable.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The browser functions the views call through JS interop.
    /// </summary>
    public interface IJavaScriptService
    {
        Task CopyToClipboard(string text);
        Task SetImageFromStream(string imgHtmlElementId, Stream imageStream, string mimeType);
        Task<BrowserType> IdentifyBrowser();
        Task OpenFile(Stream fileStream, string fileName, string? mimeType = null);
        Task DownloadFile(Stream fileStream, string fileName, string? mimeType = null);
        /// <summary>
        /// Overload for text content that is already in memory instead of in a stream.
        /// </summary>
        Task DownloadFile(string content, string fileName, string? mimeType = null);
        Task DownloadJsonFile(object obj, string fileName);
        Task<T> GetBrowserLanguage<T>();
        Task PrintDiv(string divElementId);
        Task<string?> GetElementContentAsText(string elementId, string? iFrameElementId = null);
        Task<bool> ElementExists(string elementId, string? iFrameElementId = null);
        /// <summary>
        /// Synchronous; the component and schema arrive as JSON strings, and the form data is named
        /// by a JS variable instead of being passed in.
        /// </summary>
        bool EvaluateExpression(string expression, object validationValue, string componentJsonstring, string schemaString, string formInstanceDataJsVariableName);
        Task<T> GetItemFromSessionStorage<T>(string key);
        /// <summary>
        /// The storage setters take a string that is already serialized JSON, while the getters
        /// return T.
        /// </summary>
        Task SetItemToSessionStorage(string key, string jsonData);
        Task RemoveItemFromSessionStorage(string key);
        Task<T> GetItemFromLocalStorage<T>(string key);
        Task SetItemToLocalStorage(string key, string jsonData);
        Task RemoveItemFromLocalStorage(string key);
        void DefineGlobalVariable(string variableName, object value);
    }
}
