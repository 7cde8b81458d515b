using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// UI settings that apply to every module.
    /// </summary>
    public class GlobalUiSettingsModel : UiSettingsModel
    {
        public List<UserDisplayProperty> DefaultUserSearchProperties { get; set; }
    }
}
