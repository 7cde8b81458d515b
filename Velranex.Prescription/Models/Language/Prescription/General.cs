/*
 * Holds the flat default texts of the General part of the Prescription module. Each of its
 * seventeen string properties starts as its own name through nameof, for example TotalPrice as
 * "TotalPrice", until a value is set.
 */
namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the General part of the Prescription module.
    /// </summary>
    public class PrescriptionGeneralLM
    {
        public string Amount { get; set; } = nameof(Amount);
        public string ApplicationBodyArea { get; set; } = nameof(ApplicationBodyArea);
        public string ApplicationSide { get; set; } = nameof(ApplicationSide);
        public string ChargeFee { get; set; } = nameof(ChargeFee);
        public string Justification { get; set; } = nameof(Justification);
        public string JustificationHelper { get; set; } = nameof(JustificationHelper);
        /// <summary>
        /// No and Yes are plain strings defaulting to "No" and "Yes". The class holds no boolean
        /// and maps none to them.
        /// </summary>
        public string No { get; set; } = nameof(No);
        public string PriceUnit { get; set; } = nameof(PriceUnit);
        public string ProductArea { get; set; } = nameof(ProductArea);
        public string ProductDelete { get; set; } = nameof(ProductDelete);
        public string ProductEditDelete { get; set; } = nameof(ProductEditDelete);
        public string ProductNewDelete { get; set; } = nameof(ProductNewDelete);
        /// <summary>
        /// QuasiChargeFee is a separate text from ChargeFee, each with its own default.
        /// </summary>
        public string QuasiChargeFee { get; set; } = nameof(QuasiChargeFee);
        public string Subsidization { get; set; } = nameof(Subsidization);
        public string TotalPrice { get; set; } = nameof(TotalPrice);
        public string Unit { get; set; } = nameof(Unit);
        public string Yes { get; set; } = nameof(Yes);
    }
}
