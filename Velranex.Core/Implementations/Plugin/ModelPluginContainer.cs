/*
 * Keeps plugins in lists keyed by their model type, in the order they were registered; a query
 * copies the list for that type and casts each entry back to IModelPlugin<T>.
 */
using Velranex.Core.Interfaces.Plugin;

namespace Velranex.Core.Implementations.Plugin
{
    /// <summary>
    /// Keeps the registered model plugins by model type.
    /// </summary>
    public class ModelPluginContainer : IModelPluginContainer
    {
        private readonly Dictionary<Type, List<object>> plugins = new();

        public void RegisterModelPlugin<T>(IModelPlugin<T> plugin)
        {
            if (!plugins.TryGetValue(typeof(T), out var list))
                plugins[typeof(T)] = list = new List<object>();

            list.Add(plugin);
        }

        /// <summary>
        /// Returns a new list on each call, so callers never change the stored one; the list is
        /// empty when nothing was registered for T.
        /// </summary>
        public IReadOnlyList<IModelPlugin<T>> QueryModelPlugin<T>()
            => plugins.TryGetValue(typeof(T), out var list) ? list.Cast<IModelPlugin<T>>().ToList() : new List<IModelPlugin<T>>();
    }
}
