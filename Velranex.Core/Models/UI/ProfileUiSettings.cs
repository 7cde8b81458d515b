using Velranex.Core.Shared.UI;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// The operations enabled on a profile page.
    /// </summary>
    public class ProfileUiSettings
    {
        public List<UiOperation> Operations { get; set; }
    }
}
