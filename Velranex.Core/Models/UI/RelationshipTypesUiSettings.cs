using Velranex.Core.Shared.UI;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// The operations enabled on the relationship type page.
    /// </summary>
    public class RelationshipTypesUiSettings
    {
        public List<UiOperation> Operations { get; set; }
    }
}
