/*
 * Records each module descriptor in a static dictionary keyed by its Name during service
 * registration. Dictionary.Add throws on a repeated or null name, and other code in the assembly
 * reads the dictionary only through ModuleDescriptors.
 */
using Velranex.Core.Interfaces.Services;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;

namespace Velranex.Core.Views.Helpers
{
    public static class VersionHelper
    {
        internal static IReadOnlyDictionary<string, VelranexModuleDescriptor> ModuleDescriptors => moduleDescriptors;
        private static readonly Dictionary<string, VelranexModuleDescriptor> moduleDescriptors = new();

        public static IServiceCollection AddVelranexModule(this IServiceCollection services, VelranexModuleDescriptor descriptor)
        {
            moduleDescriptors.Add(descriptor.Name, descriptor);

            return services;
        }
    }
}
