/*
 * Bridges .NET code to browser JavaScript through Blazor's JS interop. Each public method picks a
 * JS function name from the constants below and forwards its arguments through one of the private
 * UseJavaScriptMethod helpers, which call the asynchronous runtime. RunJavaScriptMethodSync and
 * DefineGlobalVariable instead call the in-process runtime synchronously. File downloads and opens
 * are turned into byte arrays, with a MIME type guessed from the file name when none is given.
 * Storage reads come back as strings and pass through DeserializeStoredItem, while storage writes
 * take JSON text the caller has already produced.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using MimeTypes;
using Newtonsoft.Json;
using Microsoft.JSInterop;
using System.Text;

namespace Velranex.Core.Views.ViewLogic
{
    public class JavaScriptService : IJavaScriptService
    {
        /// <summary>
        /// Both runtime fields hold the same object; the second is used only for the synchronous
        /// calls.
        /// </summary>
        private readonly IJSRuntime jsRuntime;
        private readonly IJSInProcessRuntime jSInProcessRuntime;

        #region JSMethodNames
        private const string SET_IMAGE_JS_METHOD_NAME = "setImage";
        private const string DEFINEVARIABLE_METHOD_NAME = "defineGlobalVariable";
        private const string DOWNLOAD_FILE_JS_METHOD_NAME = "downloadFile";
        private const string OPEN_FILE_JS_METHOD_NAME = "openFile";
        private const string IDENTIFY_BROWSER_JS_METHOD_NAME = "identifyBrowser";
        private const string GET_USER_LANGAUGE = "getLanguage";
        private const string GET_ELEMENT_CONTENT_AS_TEXT = "getElementContentAsText";
        private const string GET_ELEMENT_CONTENT_AS_TEXT_IN_IFRAME = "getElementContentAsTextInIFrame";
        private const string ELEMENT_EXISTS = "elementExists";
        private const string ELEMENT_EXISTS_INIFRAME = "elementExistsInIFrame";
        private const string EVALUATE_IN_STRICT_CONTEXT = "evaluateInStrictContext";
        /// <summary>
        /// These names are joined with the method suffixes: SESSION_STORAGE + STORAGE_GETITEM gives
        /// "sessionStorage.getItem", which the interop runtime resolves as a dotted path from the
        /// global window object.
        /// </summary>
        private const string SESSION_STORAGE = "sessionStorage";
        private const string LOCAL_STORAGE = "localStorage";
        private const string STORAGE_GETITEM = ".getItem";
        private const string STORAGE_SETITEM = ".setItem";
        private const string STORAGE_REMOVEITEM = ".removeItem";
        private const string COPY_METHOD = "navigator.clipboard.writeText";
        private const string PRINT_DIV = "printDiv";
        private const string DEFAULT_MIME_TYPE = "application/octet-stream";
        private const string JSON_MIME_TYPE = "application/json";
        #endregion

        public JavaScriptService(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
            // The cast throws InvalidCastException when the injected runtime is not in-process, as
            // on Blazor Server. This service can therefore only be built where synchronous interop
            // exists, such as WebAssembly.
            this.jSInProcessRuntime = (IJSInProcessRuntime)jsRuntime;
        }

        public async Task CopyToClipboard(string text)
        {
            await UseJavaScriptMethod(COPY_METHOD, text);
        }

        public async Task SetImageFromStream(string imgHtmlElementId, Stream imageStream, string mimeType)
        {
            // The stream goes first as a DotNetStreamReference, so the JS setImage function
            // receives the stream, then the element id, then the MIME type.
            await UseJavaScriptMethodWithStream(SET_IMAGE_JS_METHOD_NAME, imageStream, imgHtmlElementId, mimeType);
            // The reference is created with leaveOpen, so the stream is still usable after the
            // call. Rewinding to 0 lets the caller read or send it again; Seek throws for a
            // non-seekable stream.
            imageStream.Seek(0, SeekOrigin.Begin);
        }

        public async Task<BrowserType> IdentifyBrowser()
        {
            // Enum.Parse is case-sensitive and throws ArgumentException if the returned name
            // matches no BrowserType member.
            return Enum.Parse<BrowserType>(await UseJavaScriptMethod<string>(IDENTIFY_BROWSER_JS_METHOD_NAME));
        }

        public async Task OpenFile(Stream fileStream, string fileName, string? mimeType = null)
        {
            var ms = new MemoryStream();
            // Copying starts at the stream's current position, so a stream already read to its end
            // yields an empty file.
            fileStream.CopyTo(ms);
            if (mimeType == null)
            {
                // The MIME type comes from the last dot-separated segment. "report.pdf" splits
                // into ["report","pdf"] and "pdf" is looked up; "README" splits into one element
                // and falls back to octet-stream.
                var sArr = fileName.Split('.');
                if (sArr.Length > 1)
                {
                    mimeType = MimeTypeMap.GetMimeType(sArr.Last());
                }
                else
                {
                    mimeType = DEFAULT_MIME_TYPE;
                }
            }
            await UseJavaScriptMethod(OPEN_FILE_JS_METHOD_NAME, ms.ToArray(), fileName, mimeType);
        }

        /// <summary>
        /// Every public download overload ends here, and the whole byte array is handed to JS at
        /// once, so the full file is held in memory.
        /// </summary>
        private async Task DownloadFile(byte[] data, string fileName, string? mimeType = null)
        {
            if (mimeType == null)
            {
                var sArr = fileName.Split('.');
                if (sArr.Length > 1)
                {
                    mimeType = MimeTypeMap.GetMimeType(sArr.Last());
                }
                else
                {
                    mimeType = DEFAULT_MIME_TYPE;
                }
            }
            await UseJavaScriptMethod(DOWNLOAD_FILE_JS_METHOD_NAME, data, fileName, mimeType);
        }

        public async Task DownloadFile(Stream fileStream, string fileName, string? mimeType = null)
        {
            var ms = new MemoryStream();
            fileStream.CopyTo(ms);
            await DownloadFile(ms.ToArray(), fileName, mimeType);
        }

        public async Task DownloadFile(string content, string fileName, string? mimeType = null)
        {
            // Text is always encoded as UTF-8 before it is downloaded.
            await DownloadFile(Encoding.UTF8.GetBytes(content), fileName, mimeType);
        }

        public async Task DownloadJsonFile(object obj, string fileName)
        {
            // The MIME type is fixed to JSON here, so the extension of fileName is never
            // consulted.
            await DownloadFile(JsonConvert.SerializeObject(obj), fileName, JSON_MIME_TYPE);
        }

        public async Task<T> GetBrowserLanguage<T>()
        {
            return await UseJavaScriptMethod<T>(GET_USER_LANGAUGE);
        }

        public async Task PrintDiv(string divElementId)
        {
            await UseJavaScriptMethod(PRINT_DIV, divElementId);
        }

        public async Task<string?> GetElementContentAsText(string elementId, string? iFrameElementId = null)
        {
            if (iFrameElementId != null)
            {
                return await UseJavaScriptMethod<string>(GET_ELEMENT_CONTENT_AS_TEXT_IN_IFRAME, iFrameElementId, elementId);
            }
            return await UseJavaScriptMethod<string>(GET_ELEMENT_CONTENT_AS_TEXT, elementId);
        }

        public async Task<bool> ElementExists(string elementId, string? iFrameElementId = null)
        {
            if (iFrameElementId != null)
            {
                return await UseJavaScriptMethod<bool>(ELEMENT_EXISTS_INIFRAME, iFrameElementId, elementId);
            }
            return await UseJavaScriptMethod<bool>(ELEMENT_EXISTS, elementId);
        }

        public bool EvaluateExpression(string expression, object validationValue, string componentJsonstring, string schemaString, string formInstanceDataJsVariableName)
        {
            // Runs synchronously on the in-process runtime and blocks until the JS function
            // returns its bool.
            return RunJavaScriptMethodSync<bool>(EVALUATE_IN_STRICT_CONTEXT, expression, validationValue, componentJsonstring, schemaString, formInstanceDataJsVariableName);
        }

        #region Browser stoarage
        public async Task<T> GetItemFromSessionStorage<T>(string key)
        {
            // getItem yields null for a missing key, and DeserializeStoredItem turns that into
            // default(T).
            return DeserializeStoredItem<T>(await UseJavaScriptMethod<string?>(SESSION_STORAGE + STORAGE_GETITEM, key));
        }

        public async Task SetItemToSessionStorage(string key, string jsonData)
        {
            await UseJavaScriptMethod(SESSION_STORAGE + STORAGE_SETITEM, key, jsonData);
        }

        public async Task RemoveItemFromSessionStorage(string key)
        {
            await UseJavaScriptMethod(SESSION_STORAGE + STORAGE_REMOVEITEM, key);
        }

        public async Task<T> GetItemFromLocalStorage<T>(string key)
        {
            return DeserializeStoredItem<T>(await UseJavaScriptMethod<string?>(LOCAL_STORAGE + STORAGE_GETITEM, key));
        }

        /// <summary>
        /// Strings are returned as stored without JSON parsing, so raw text can be read back as
        /// string. Any other T is parsed with Json.NET; for example, a stored "[1,2]" read as
        /// List&lt;int&gt; gives two items.
        /// </summary>
        private static T DeserializeStoredItem<T>(string? value)
        {
            if (value == null)
            {
                return default!;
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)value;
            }
            return JsonConvert.DeserializeObject<T>(value)!;
        }

        public async Task SetItemToLocalStorage(string key, string jsonData)
        {
            await UseJavaScriptMethod(LOCAL_STORAGE + STORAGE_SETITEM, key, jsonData);
        }

        public async Task RemoveItemFromLocalStorage(string key)
        {
            await UseJavaScriptMethod(LOCAL_STORAGE + STORAGE_REMOVEITEM, key);
        }
        #endregion

        public void DefineGlobalVariable(string variableName, object value)
        {
            // The value is serialized to JSON text here, so the JS function receives a string
            // rather than an object.
            jSInProcessRuntime.InvokeVoid(DEFINEVARIABLE_METHOD_NAME, variableName, JsonConvert.SerializeObject(value));
        }

        private async ValueTask UseJavaScriptMethodWithStream(string jsMethodName, Stream stream, params object[] methodParams)
        {
            // The stream reference is prepended so that it becomes the first JS argument, ahead of
            // the caller's parameters.
            var methodParamsList = new List<object>() {
                new DotNetStreamReference(stream: stream, leaveOpen: true)
            };
            methodParamsList.AddRange(methodParams);
            // The array is passed as the params array itself, so each element becomes a separate
            // JS argument instead of one nested array.
            await UseJavaScriptMethod(jsMethodName, methodParamsList.ToArray());
        }

        private async ValueTask UseJavaScriptMethod(string jsMethodName, params object[] methodParams)
        {
            await jsRuntime.InvokeVoidAsync(jsMethodName, methodParams);
        }

        private async ValueTask<T> UseJavaScriptMethod<T>(string jsMethodName, params object[] methodParams)
        {
            return await jsRuntime.InvokeAsync<T>(jsMethodName, methodParams);
        }

        private T RunJavaScriptMethodSync<T>(string jsMethodName, params object[] methodParams)
        {
            // Invoke blocks the calling thread and works only on the in-process runtime obtained
            // in the constructor.
            return jSInProcessRuntime.Invoke<T>(jsMethodName, methodParams);
        }
    }
}
