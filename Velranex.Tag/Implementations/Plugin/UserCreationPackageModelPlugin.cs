using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tag.Implementations.Plugin
{
    /// <summary>
    /// Puts the tags a user creation package offers (its mandatory and available tag ids) into
    /// its plugin data under "RELATIONTAGS", for the registration dialog's tag selector.
    /// </summary>
    public class UserCreationPackageModelPlugin : IModelPlugin<UserCreationPackage>
    {
        private readonly ITagService tagService;

        public UserCreationPackageModelPlugin(ITagService tagService)
        {
            this.tagService = tagService;
        }

        public Task AddPluginDataToModel(IEnumerable<UserCreationPackage> models)
            => TagLoader.AddPackageTags(tagService, models);
    }
}
