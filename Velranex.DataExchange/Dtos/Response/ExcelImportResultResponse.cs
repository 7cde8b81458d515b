/*
 * Carries a finished import's summary from the backend: the plan that ran, counts of input rows
 * and of edited entities split into success, warning and failure, and the owner's base data.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Shared.General;

namespace Velranex.DataExchange.Dtos.Response
{
    /// <summary>
    /// A finished import as the backend sends it, with its owner's base data embedded.
    /// </summary>
    public class ExcelImportResultResponse : ResponseBase
    {
        /// <summary>
        /// The plan's name and description arrive next to its id, so a result can be shown without
        /// loading the plan.
        /// </summary>
        public int PlanId { get; set; }

        public LocalizedString? PlanName { get; set; }

        public LocalizedString? PlanDescription { get; set; }

        /// <summary>
        /// Input rows and edited entities are counted separately, each with its own success,
        /// warning and failure tally.
        /// </summary>
        public int InputRowCount { get; set; }

        public int InputRowSuccess { get; set; }

        public int InputRowWarning { get; set; }

        public int InputRowFailure { get; set; }

        public int EditedEntityCount { get; set; }

        public int EditedEntitySuccess { get; set; }

        public int EditedEntityWarning { get; set; }

        public int EditedEntityFailure { get; set; }

        public UserBaseDataResponse? Owner { get; set; }
    }
}
