using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.General;
using Velranex.Tag.Shared;

namespace Velranex.Tag.Dtos.Request
{
    /// <summary>
    /// The fields of a tag a client may write.
    /// </summary>
    public class TagRequest : RequestBase
    {
        public LocalizedString? Name { get; set; }
        public TagType Type { get; set; }
        public string? ColorCode { get; set; }
    }
}
