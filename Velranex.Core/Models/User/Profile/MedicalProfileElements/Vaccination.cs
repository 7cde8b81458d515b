namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// A vaccination and its date.
    /// </summary>
    public class Vaccination
    {
        public string Name { get; set; }

        public DateTime? Date { get; set; }
    }
}
