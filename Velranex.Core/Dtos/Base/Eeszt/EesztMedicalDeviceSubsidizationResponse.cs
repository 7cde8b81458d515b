/*
 * A device subsidization rule tied to a code and finance id, both starting empty, over a validity
 * window with an optional end.
 */
using System;

using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztMedicalDeviceSubsidization")]
    public class EesztMedicalDeviceSubsidizationResponse : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public string FinanceId { get; set; } = string.Empty;

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }

        public string Category { get; set; } = string.Empty;

        public string SubsidizationTechnique { get; set; }

        public bool CanBePrescribedtoPublicHealthcare { get; set; }

        /// <summary>
        /// Both age bounds are nullable, so either may be absent.
        /// </summary>
        public int? MinimumAge { get; set; }

        public int? MaximumAge { get; set; }

        public string Sex { get; set; }

        /// <summary>
        /// The percentage may be null, while net and gross subsidization are required doubles that
        /// read 0 when unset.
        /// </summary>
        public double? SubsidizationPercentage { get; set; }

        public double NetSubsidization { get; set; }

        public double GrossSubsidization { get; set; }

        public double? ReimbursementFee { get; set; }

        /// <summary>
        /// Lifespan and MaximumAmount are strings, not numbers, so no arithmetic is possible
        /// without parsing.
        /// </summary>
        public string Lifespan { get; set; }

        public string MaximumAmount { get; set; }
    }
}
