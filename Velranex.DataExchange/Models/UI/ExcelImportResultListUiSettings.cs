using Velranex.Core.Shared.User;

namespace Velranex.DataExchange.Models.UI
{
    /// <summary>
    /// Settings of the import history: the owner's fields shown in its selector and column.
    /// </summary>
    public class ExcelImportResultListUiSettings
    {
        public List<UserDisplayProperty> OwnerUserBaseDataProperties { get; set; }
    }
}
