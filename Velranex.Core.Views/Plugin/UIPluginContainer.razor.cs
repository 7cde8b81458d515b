using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Plugin
{
    /// <summary>
    /// The process-wide registry of UI plugins: components other modules register for a model
    /// type, rendered once at the application root and handed to the lists and dialogs that host
    /// them.
    /// </summary>
    public partial class UIPluginContainer : ComponentBase
    {
        private static readonly List<(Type ModelType, Type PluginType)> registrations = new();
        private static readonly Dictionary<Type, DynamicComponent> components = new();

        public static void RegisterUIPlugin<TModel>(Type pluginType)
        {
            registrations.Add((typeof(TModel), pluginType));
        }

        public static List<TPlugin>? QueryUIPlugin<TModel, TPlugin>()
        {
            return registrations
                .Where(x => x.ModelType == typeof(TModel) && components.ContainsKey(x.PluginType))
                .Select(x => components[x.PluginType].Instance)
                .OfType<TPlugin>()
                .ToList();
        }
    }
}
