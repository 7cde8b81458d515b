using Velranex.Core.Shared.UI;

namespace Velranex.Tag.Models.UI
{
    /// <summary>
    /// The operations enabled on a tag screen.
    /// </summary>
    public class TagPageUiSettings
    {
        public List<UiOperation> Operations { get; set; }
    }
}
