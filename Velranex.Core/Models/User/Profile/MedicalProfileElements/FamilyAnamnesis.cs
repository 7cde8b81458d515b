/*
 * Holds one relative's disease record: a nullable relation kind, a nullable disease id and text
 * fields.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// A disease of a relative.
    /// </summary>
    public class FamilyAnamnesis
    {
        /// <summary>
        /// Null when the relation is not given.
        /// </summary>
        public RelationshipType? RelationshipType { get; set; }

        public int? DiseaseId { get; set; }

        public string Name { get; set; }

        public string IcdCode { get; set; }

        public string Other { get; set; }
    }
}
