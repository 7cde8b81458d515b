using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tag.Implementations.Plugin
{
    /// <summary>
    /// Puts the tags a relationship package offers (its mandatory and available tag ids) into its
    /// plugin data under "RELATIONTAGS", for the tag selector of the relationships created at
    /// registration.
    /// </summary>
    public class UserCreationRelationshipPackageModelPlugin : IModelPlugin<UserCreationRelationshipPackage>
    {
        private readonly ITagService tagService;

        public UserCreationRelationshipPackageModelPlugin(ITagService tagService)
        {
            this.tagService = tagService;
        }

        public Task AddPluginDataToModel(IEnumerable<UserCreationRelationshipPackage> models)
            => TagLoader.AddPackageTags(tagService, models);
    }
}
