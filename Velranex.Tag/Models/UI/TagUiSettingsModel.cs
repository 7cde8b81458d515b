using Velranex.Core.Models.UI;

namespace Velranex.Tag.Models.UI
{
    /// <summary>
    /// UI settings of the Tag module. PatientTag enables the tag page and the relationship and
    /// registration tag plugins; UserList enables the tag column and actions of the user list. A
    /// node that is null disables them in the current scope.
    /// </summary>
    public class TagUiSettingsModel : UiSettingsModel
    {
        public TagPageUiSettings PatientTag { get; set; }

        public TagPageUiSettings UserList { get; set; }
    }
}
