using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Tag.Interfaces.Services;

namespace Velranex.Tag.Implementations.Plugin
{
    /// <summary>
    /// What the model plugins share: one request for the tags behind all the models' tag ids,
    /// and picking each model's tags from them.
    /// </summary>
    internal static class TagLoader
    {
        public const string PACKAGE_PLUGIN_DATA_KEY = "RELATIONTAGS";

        /// <summary>
        /// The tags with the given ids (EntryId InList), by id; no request when there are no ids.
        /// </summary>
        public static async Task<Dictionary<int, Models.Tag>> LoadTags(ITagService tagService, IEnumerable<IEnumerable<int>?> tagIdLists)
        {
            var ids = tagIdLists.Where(x => x != null).SelectMany(x => x!).Distinct().ToList();
            if (ids.Count == 0)
                return new Dictionary<int, Models.Tag>();

            var tags = await tagService.Get(QueryObject.CreateNew().AddFilter(nameof(Models.Tag.EntryId), ids, FilterType.InList));
            return tags.GroupBy(x => x.EntryId).ToDictionary(x => x.Key, x => x.First());
        }

        /// <summary>
        /// The model's tags in the order of its ids; ids without a tag (e.g. deleted) are left out.
        /// </summary>
        public static List<Models.Tag> Pick(Dictionary<int, Models.Tag> tags, IEnumerable<int>? tagIds)
            => (tagIds ?? Enumerable.Empty<int>()).Distinct().Where(tags.ContainsKey).Select(x => tags[x]).ToList();

        public static async Task AddPackageTags<T>(ITagService tagService, IEnumerable<T> models) where T : TaggedPackageBase
        {
            var packages = models.Where(x => x != null).ToList();
            var tags = await LoadTags(tagService, packages.SelectMany(x => new[] { x.MandatoryTagIds, x.AvailableTagIds }));

            foreach (var package in packages)
                package.RegisterPluginData(PACKAGE_PLUGIN_DATA_KEY, Pick(tags, (package.MandatoryTagIds ?? new List<int>()).Concat(package.AvailableTagIds ?? new List<int>())));
        }
    }
}
