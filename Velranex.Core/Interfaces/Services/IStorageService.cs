namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Which browser storage keeps an item.
    /// </summary>
    public enum StorageType
    {
        Session,
        Local
    }

    /// <summary>
    /// Gives the storage service of a storage type.
    /// </summary>
    public interface IStorageServiceFactory
    {
        IStorageService GetStorageService(StorageType storageType);
    }

    /// <summary>
    /// Keeps JSON-serialized items in a browser storage.
    /// </summary>
    public interface IStorageService
    {
        Task<T?> GetItem<T>(string key);

        Task SetItem<T>(string key, T value);

        Task RemoveItem(string key);
    }
}
