using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.UserCreationPackage
{
    /// <summary>
    /// A package whose users or relationships get tags: the tags offered, the ones always given
    /// and the ones selected.
    /// </summary>
    public class TaggedPackageBase : EntityBase
    {
        public List<int> AvailableTagIds { get; set; }

        public List<int> MandatoryTagIds { get; set; }

        public List<int> SelectedTagIds { get; set; }
    }
}
