namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// An allergy and when it was identified.
    /// </summary>
    public class Allergy
    {
        public string Name { get; set; }

        public DateTime? IdentificationDate { get; set; }
    }
}
