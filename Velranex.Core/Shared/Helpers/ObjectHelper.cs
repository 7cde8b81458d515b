using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;

namespace Velranex.Core.Shared.Helpers
{
    /// <summary>
    /// Copies objects and sets or clears their properties. Copies are made through JSON, so only
    /// public, serializable state is copied.
    /// </summary>
    public static class ObjectHelper
    {
        /// <summary>
        /// A deep copy of the object, or default when it is null.
        /// </summary>
        public static T Clone<T>(this T obj)
        {
            if (obj is null)
                return default;

            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// Sets the selected property to null (or its type's default).
        /// </summary>
        public static void ClearProperty<TObj, TProp>(this TObj obj, Expression<Func<TObj, TProp>> selector)
        {
            GetProperty(selector).SetValue(obj, default(TProp));
        }

        /// <summary>
        /// Sets the selected property to a new instance made by its parameterless constructor.
        /// </summary>
        public static void SetPropertyToDefault<TObj, TProp>(this TObj obj, Expression<Func<TObj, TProp>> selector)
        {
            var property = GetProperty(selector);
            property.SetValue(obj, Activator.CreateInstance(property.PropertyType));
        }

        /// <summary>
        /// Replaces every property of type T, in the object and in the objects it holds, with the
        /// setter's result for its current value.
        /// </summary>
        public static void RecursivePropertySetter<T>(this object obj, Func<T, T> setter)
        {
            RecursivePropertySetter(obj, setter, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        private static void RecursivePropertySetter<T>(object obj, Func<T, T> setter, HashSet<object> visited)
        {
            if (obj is null || obj is string || obj.GetType().IsPrimitive || !visited.Add(obj))
                return;

            foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0)
                    continue;

                if (property.PropertyType == typeof(T) && property.CanRead && property.CanWrite)
                {
                    property.SetValue(obj, setter((T)property.GetValue(obj)));
                }
                else if (!property.PropertyType.IsValueType && property.PropertyType != typeof(string) && property.CanRead)
                {
                    RecursivePropertySetter(property.GetValue(obj), setter, visited);
                }
            }
        }

        private static PropertyInfo GetProperty<TObj, TProp>(Expression<Func<TObj, TProp>> selector)
        {
            var body = selector.Body is UnaryExpression unary ? unary.Operand : selector.Body;

            if (body is MemberExpression { Member: PropertyInfo property })
                return property;

            throw new ArgumentException("The selector must select a property.", nameof(selector));
        }
    }
}
