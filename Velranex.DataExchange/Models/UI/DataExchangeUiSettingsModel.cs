using Velranex.Core.Models.UI;

namespace Velranex.DataExchange.Models.UI
{
    /// <summary>
    /// UI settings of the DataExchange module. A node that is null disables its page or menu
    /// entry in the current scope.
    /// </summary>
    public class DataExchangeUiSettingsModel : UiSettingsModel
    {
        public PageUiSettings ExcelImport { get; set; }

        public ExcelImportResultListUiSettings ExcelImportResultList { get; set; }
    }
}
