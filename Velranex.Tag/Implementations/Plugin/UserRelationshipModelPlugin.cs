using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.UserRelationship;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tag.Implementations.Plugin
{
    /// <summary>
    /// Puts each relationship's tags (from TagIds) into its plugin data under "RELATIONTAGS", as a
    /// List of tags, for the relationship list's tag column.
    /// </summary>
    public class UserRelationshipModelPlugin : IModelPlugin<UserRelationship>
    {
        public const string PLUGIN_DATA_KEY = "RELATIONTAGS";

        private readonly ITagService tagService;

        public UserRelationshipModelPlugin(ITagService tagService)
        {
            this.tagService = tagService;
        }

        public async Task AddPluginDataToModel(IEnumerable<UserRelationship> models)
        {
            var relationships = models.Where(x => x != null).ToList();
            var tags = await TagLoader.LoadTags(tagService, relationships.Select(x => x.TagIds));

            foreach (var relationship in relationships)
                relationship.RegisterPluginData(PLUGIN_DATA_KEY, TagLoader.Pick(tags, relationship.TagIds));
        }
    }
}
