/*
 * Describes one dispensed item. EntryId is its own id, the kind that FinancedProductIds.ProductIds
 * lists, and PrescriptionProductEntryId ties it to the prescribed product it fulfils. Amount
 * starts as an empty ProductAmount, while FinancialInfo and every code pair stay null until set.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// One dispensed device: the prescription product it fulfils, the device actually given, its
    /// legal title, subsidy category and prices, and the NEAK financing codes.
    /// </summary>
    public class DispenseProduct
    {
        public int EntryId { get; set; }

        public int PrescriptionProductEntryId { get; set; }

        public DateTime? DispensedAt { get; set; }

        public bool IsInvalid { get; set; }

        public CodeNamePair Ttt { get; set; }

        public CodeNamePair DispenseTitle { get; set; }

        public CodeNamePair SubsidizationCategory { get; set; }

        public CodeNamePair NeakLegalType { get; set; }

        public CodeNamePair NeakFinancialCode { get; set; }

        public CodeNamePair NeakMagistralFeeClass { get; set; }

        public ProductAmount Amount { get; set; } = new();

        public FinancialInfo FinancialInfo { get; set; }

        public string Lifespan { get; set; }

        public string Size { get; set; }

        /// <summary>
        /// The nullable flags keep an unstated value (null) apart from false. SubstitutionAgreement
        /// is a plain bool and reads false until set.
        /// </summary>
        public bool? CustomMade { get; set; }

        public bool? Substitutable { get; set; }

        public bool SubstitutionAgreement { get; set; }

        /// <summary>
        /// Null when no extended guarantee value is given.
        /// </summary>
        public int? ExtendedGuarantee { get; set; }

        public string SerialNumber { get; set; }

        public string WorksheetNumber { get; set; }

        public string Comment { get; set; }

        public string ApplicationSide { get; set; }

        public string ApplicationBodyArea { get; set; }

        public string ProductLicenseNumber { get; set; }
    }
}
