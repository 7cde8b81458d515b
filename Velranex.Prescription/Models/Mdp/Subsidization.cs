using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A subsidy category a device can be dispensed in, with its percentage and prices.
    /// </summary>
    public class Subsidization
    {
        public CodeNamePair SubsidizationCategory { get; set; }

        public double? SubsidizationPercentage { get; set; }

        public FinancialInfo FinancialInfo { get; set; }
    }
}
