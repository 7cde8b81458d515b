using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// How a prescribed device is to be used: the dosage type and its frequency, amount and unit,
    /// or a free-text description.
    /// </summary>
    public class ProductUsage
    {
        public CodeNamePair Type { get; set; }

        public string Frequency { get; set; }

        public string Amount { get; set; }

        public string Unit { get; set; }

        public string UsageDescription { get; set; }
    }
}
