using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;

namespace Velranex.DataExchange.Models.ExcelImportResult
{
    /// <summary>
    /// One finished import: the plan it ran by, how many items (rows or columns) came in and how
    /// they went, how many entities were edited and how they went, and who ran it.
    /// </summary>
    public class ExcelImportResult : EntityBase
    {
        public int PlanId { get; set; }

        public LocalizedString PlanName { get; set; }

        public LocalizedString PlanDescription { get; set; }

        public int InputRowCount { get; set; }

        public int InputRowSuccess { get; set; }

        public int InputRowWarning { get; set; }

        public int InputRowFailure { get; set; }

        public int EditedEntityCount { get; set; }

        public int EditedEntitySuccess { get; set; }

        public int EditedEntityWarning { get; set; }

        public int EditedEntityFailure { get; set; }

        public UserBaseData Owner { get; set; }
    }
}
