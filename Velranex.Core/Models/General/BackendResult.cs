using Velranex.Core.Shared.General;

namespace Velranex.Core.Models.General
{
    /// <summary>
    /// The outcome of one backend call, mapped from the backend's BackendResultResponse envelope.
    /// </summary>
    public class BackendResult
    {
        public ApiResult Result { get; set; }

        public ApiResultType Type { get; set; }

        public Dictionary<ApiResultParameter, object> Parameters { get; set; } = new();

        public bool IsSuccessful { get; set; }

        public JsonSyntaxError? JsonSyntaxError { get; set; }
    }

    /// <summary>
    /// A backend result that carries the mapped data of a successful call.
    /// </summary>
    public class BackendResult<T> : BackendResult
    {
        public T Data { get; set; }
    }

    /// <summary>
    /// The validation problem details the backend returns with a syntax error.
    /// </summary>
    public class JsonSyntaxError
    {
        public string Title { get; set; }

        public string Instance { get; set; }

        public IDictionary<string, string[]> Errors { get; set; } = new Dictionary<string, string[]>();
    }
}
