namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// A pregnancy and its outcome.
    /// </summary>
    public class Pregnancy
    {
        public string Outcome { get; set; }

        public DateTime? Date { get; set; }
    }
}
