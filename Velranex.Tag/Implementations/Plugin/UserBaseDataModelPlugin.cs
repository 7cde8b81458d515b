using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Models.User;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tag.Implementations.Plugin
{
    /// <summary>
    /// Puts each user's tags (from UserTagIds) into the user's plugin data under "USERTAGS", as a
    /// List of tags, for the user list's tag column and actions.
    /// </summary>
    public class UserBaseDataModelPlugin : IModelPlugin<UserBaseData>
    {
        public const string PLUGIN_DATA_KEY = "USERTAGS";

        private readonly ITagService tagService;

        public UserBaseDataModelPlugin(ITagService tagService)
        {
            this.tagService = tagService;
        }

        public async Task AddPluginDataToModel(IEnumerable<UserBaseData> models)
        {
            var users = models.Where(x => x != null).ToList();
            var tags = await TagLoader.LoadTags(tagService, users.Select(x => x.UserTagIds));

            foreach (var user in users)
                user.RegisterPluginData(PLUGIN_DATA_KEY, TagLoader.Pick(tags, user.UserTagIds));
        }
    }
}
