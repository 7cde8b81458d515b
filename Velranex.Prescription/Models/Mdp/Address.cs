/*
 * Postal address in parts: Country is a code-name pair, the rest are free strings, and all stay
 * null until set.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Prescription.Models.Mdp
{
    /// <summary>
    /// A patient's postal address.
    /// </summary>
    public class Address
    {
        public CodeNamePair Country { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public string StreetAddress { get; set; }
    }
}
