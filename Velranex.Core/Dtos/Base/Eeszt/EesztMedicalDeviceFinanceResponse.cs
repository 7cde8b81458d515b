/*
 * Pricing for a device code over a validity window, where ValidFrom is required and ValidTo may be
 * null.
 */
using System;

using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztMedicalDeviceFinance")]
    public class EesztMedicalDeviceFinanceResponse : BaseResponse
    {
        public string Code { get; set; } = string.Empty;

        public DateTimeOffset ValidFrom { get; set; }

        public DateTimeOffset? ValidTo { get; set; }

        /// <summary>
        /// Net and gross prices are required doubles that read 0 when unset, while maximum gross
        /// price and VAT rate are nullable.
        /// </summary>
        public double NetPrice { get; set; }

        public double GrossPrice { get; set; }

        public double? MaximumGrossPrice { get; set; }

        public double? VatRate { get; set; }

        /// <summary>
        /// Kept as raw strings; nothing here parses them.
        /// </summary>
        public string PreferredPriceRangeData { get; set; }

        public string ActiveIngredientCode { get; set; }

        public string ProductCode { get; set; } = string.Empty;

        /// <summary>
        /// These flags are nullable integers, not booleans, so readers must handle null as well as
        /// any number.
        /// </summary>
        public int? Beneficiary { get; set; }

        public int? CanBeDispensedForPublicHealth { get; set; }

        public string FullBenefits { get; set; }

        public int? PublishedToId { get; set; }
    }
}
