/*
 * Holds one prescribed device line as plain settable properties. Forms wrap it in ProductBase with
 * a ProductOperation, and PrescriptionProductValidator checks it unless that operation is Delete.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// One prescribed medical device (TTT code) or ISO device group, with its amount, usage and the
    /// doctor's orders.
    /// </summary>
    public class PrescriptionProduct
    {
        public int EntryId { get; set; }

        public CodeNamePair Ttt { get; set; }

        public CodeNamePair Iso { get; set; }

        public CodeNamePair PrescriptionTitle { get; set; }

        /// <summary>
        /// Starts as an empty ProductAmount, so Amount.Amount and Amount.Unit can be read without a
        /// null check until something assigns null.
        /// </summary>
        public ProductAmount Amount { get; set; } = new();

        public ProductUsage Usage { get; set; }

        public string Lifespan { get; set; }

        public string Size { get; set; }

        public bool? CustomMade { get; set; }

        /// <summary>
        /// Only an explicit false makes the validator require ReasonOfNonSubstitutability; null is
        /// treated as not stated.
        /// </summary>
        public bool? Substitutable { get; set; }

        public string ReasonOfNonSubstitutability { get; set; }

        public string ApplicationSide { get; set; }

        public string ApplicationBodyArea { get; set; }

        public string DoctorsOrdersForDispenser { get; set; }

        public string DoctorsOrdersForPatient { get; set; }

        public string SerialNumber { get; set; }

        public string RentalDuration { get; set; }

        public string FaultDescription { get; set; }
    }
}
