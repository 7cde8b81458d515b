namespace Velranex.Core.Models.User.Profile.MedicalProfileElements
{
    /// <summary>
    /// A procedure the user went through, given by a procedure base entry or by name only.
    /// </summary>
    public class Procedure
    {
        public int? ProcedureId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Result { get; set; }
    }
}
