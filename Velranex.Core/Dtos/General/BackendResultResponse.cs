/*
 * A backend result envelope holding an outcome, a result type, a parameter map, a success flag and
 * an optional JSON syntax error.
 */
using System.Collections.Generic;

using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.General
{
    public class BackendResultResponse
    {
        public ApiResponseResult Result { get; set; }

        public ApiResultType Type { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, but the five-argument constructor replaces it with
        /// whatever is passed, null included.
        /// </summary>
        public Dictionary<ApiResultParameter, object> Parameters { get; set; }
            = new Dictionary<ApiResultParameter, object>();

        /// <summary>
        /// Set on its own; nothing here derives it from Result.
        /// </summary>
        public bool IsSuccessful { get; set; }

        public JsonSyntaxErrorResponse JsonSyntaxError { get; set; }

        public BackendResultResponse()
        { }

        public BackendResultResponse(
            ApiResponseResult result,
            ApiResultType type,
            Dictionary<ApiResultParameter, object> parameters,
            bool isSuccessful,
            JsonSyntaxErrorResponse jsonSyntaxError)
        :   this()
        {
            Result = result;
            Type = type;
            Parameters = parameters;
            IsSuccessful = isSuccessful;
            JsonSyntaxError = jsonSyntaxError;
        }
    }

    /// <summary>
    /// Adds a typed Data payload to the untyped result.
    /// </summary>
    public class BackendResultResponse<T> : BackendResultResponse
    {
        public T Data { get; set; }

        public BackendResultResponse()
        { }

        /// <summary>
        /// Passes all five fields of source to the base constructor, so Parameters is the same
        /// dictionary instance as source's, not a copy; data defaults to default(T), and a null
        /// source throws when source.Result is read.
        /// </summary>
        public BackendResultResponse(BackendResultResponse source, T data = default(T))
        :   base(
            source.Result,
            source.Type,
            source.Parameters,
            source.IsSuccessful,
            source.JsonSyntaxError
        )
        {
            Data = data;
        }
    }
}
