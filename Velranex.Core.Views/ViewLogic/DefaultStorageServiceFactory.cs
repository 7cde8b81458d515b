/*
 * Resolves an IStorageService for a storage kind from the dependency injection container on each
 * call.
 */
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Velranex.Core.Views.ViewLogic
{
  /// <summary>
  /// Creates storage service for storage type.
  /// </summary>
  internal class DefaultStorageServiceFactory : IStorageServiceFactory
  {
    private readonly IServiceProvider serviceProvider;

    public DefaultStorageServiceFactory(IServiceProvider serviceProvider)
    {
      this.serviceProvider = serviceProvider;
    }

    public IStorageService GetStorageService(StorageType storageType)
    {
      // Session yields session storage, while Local and any unlisted value fall back to local
      // storage; GetRequiredService throws if that type is not registered.
      return storageType switch
      {
        StorageType.Session => serviceProvider.GetRequiredService<SessionStorageService>(),
        StorageType.Local => serviceProvider.GetRequiredService<LocalStorageService>(),
        _ => serviceProvider.GetRequiredService<LocalStorageService>(),
      };
    }
  }
}
