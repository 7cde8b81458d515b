using Velranex.Core.Models.General.BaseClasses;
using Velranex.Prescription.Models.Mdp;

namespace Velranex.Prescription.Models.MdpFinance
{
    /// <summary>
    /// A dispensed product that can't be reported yet, and what it lacks.
    /// </summary>
    public class InvalidProductForFinanceReport
    {
        public CodeNamePair Ttt { get; set; }

        public CodeNamePair DispenseTitle { get; set; }

        public ProductAmount Amount { get; set; }

        public List<string> Messages { get; set; } = new();
    }
}
