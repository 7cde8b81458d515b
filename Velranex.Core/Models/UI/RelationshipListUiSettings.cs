using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Settings of the relationship list: enabled operations and the user fields shown for each
    /// end.
    /// </summary>
    public class RelationshipListUiSettings
    {
        public List<UiOperation> Operations { get; set; }

        public List<UserDisplayProperty> UpperProperties { get; set; }

        public List<UserDisplayProperty> LowerProperties { get; set; }
    }
}
