using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// Finds the top-level properties whose values differ between two versions of an object, for
    /// PATCH requests. Values are compared by their JSON form, so nested objects count as changed
    /// when any of their parts changed.
    /// </summary>
    public static class ObjectDiffGenerator
    {
        /// <summary>
        /// The changed properties with their new values, e.g. {"Size": "L"} when only Size
        /// changed. The exception fields are never reported.
        /// </summary>
        public static Dictionary<string, object> GetChangedProperties<T>(T original, T changed, IEnumerable<Expression<Func<T, object>>> exceptionFields = null)
        {
            var excluded = (exceptionFields ?? Enumerable.Empty<Expression<Func<T, object>>>()).Select(GetName).ToHashSet();
            var result = new Dictionary<string, object>();

            foreach (var property in typeof(T).GetProperties().Where(x => x.CanRead && x.GetIndexParameters().Length == 0 && !excluded.Contains(x.Name)))
            {
                var newValue = changed == null ? null : property.GetValue(changed);
                var oldValue = original == null ? null : property.GetValue(original);

                if (!JToken.DeepEquals(ToToken(oldValue), ToToken(newValue)))
                    result[property.Name] = newValue;
            }

            return result;
        }

        private static JToken ToToken(object value) => value == null ? JValue.CreateNull() : JToken.FromObject(value, JsonSerializer.CreateDefault());

        private static string GetName<T>(Expression<Func<T, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
