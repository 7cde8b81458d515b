namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// An implant and the time it was in place.
    /// </summary>
    public class Implant
    {
        public string Name { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
