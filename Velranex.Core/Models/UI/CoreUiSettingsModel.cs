namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// UI settings of the Core module. A node that is null disables its page or menu entry in the
    /// current scope.
    /// </summary>
    public class CoreUiSettingsModel : UiSettingsModel
    {
        public PageUiSettings Base { get; set; }

        public PageUiSettings EesztRssFeed { get; set; }

        public PageUiSettings Impressum { get; set; }

        public LogsUiSettings Logs { get; set; }

        public UsersUiSettings Users { get; set; }
    }
}
