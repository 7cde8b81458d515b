namespace Velranex.Core.Interfaces.Plugin
{
    /// <summary>
    /// Holds the model plugins that other modules register for a model type.
    /// </summary>
    public interface IModelPluginContainer
    {
        void RegisterModelPlugin<T>(IModelPlugin<T> plugin);

        IReadOnlyList<IModelPlugin<T>> QueryModelPlugin<T>();
    }
}
