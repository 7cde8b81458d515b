namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// A medicine taken over a long term, given by a medicine base entry or by name only.
    /// </summary>
    public class Medicine
    {
        public int? MedicineId { get; set; }

        public string Name { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Dose { get; set; }
    }
}
