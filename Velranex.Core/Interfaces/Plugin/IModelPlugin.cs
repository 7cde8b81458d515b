namespace Velranex.Core.Interfaces.Plugin
{
    /// <summary>
    /// Adds a module's own data to loaded models, as plugin data.
    /// </summary>
    public interface IModelPlugin<T>
    {
        Task AddPluginDataToModel(IEnumerable<T> models);
    }
}
