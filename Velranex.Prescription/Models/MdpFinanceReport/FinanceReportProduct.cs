using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.MdpFinanceReport
{
    /// <summary>
    /// A reported product: the device, its NEAK codes and prices (a storno line's are negative).
    /// </summary>
    public class FinanceReportProduct
    {
        public CodeNamePair DispensedTtt { get; set; }

        public CodeNamePair MagistralFeeClass { get; set; }

        public CodeNamePair FinancialCode { get; set; }

        public CodeNamePair LegalType { get; set; }

        public double? DispensedQuantity { get; set; }

        public double? GrossProductPrice { get; set; }

        public double? NeakGrossProductPrice { get; set; }

        public double? NeakGrossSubsidization { get; set; }

        public double? PayablePrice { get; set; }

        public double? QuasiPayablePrice { get; set; }
    }
}
