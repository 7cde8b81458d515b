namespace Velranex.Prescription.Models.Language
{
    /// <summary>
    /// Texts of the Menu part of the Prescription module.
    /// </summary>
    public class PrescriptionMenuLM
    {
        public PrescriptionMenuSubMenuLM SubMenu { get; set; } = new();
        public string Root { get; set; } = nameof(Root);
    }

    /// <summary>
    /// Texts of Menu / SubMenu.
    /// </summary>
    public class PrescriptionMenuSubMenuLM
    {
        public string OwnPrescription { get; set; } = nameof(OwnPrescription);
        public string PrescriptionAdministration { get; set; } = nameof(PrescriptionAdministration);
        public string PrescriptionReport { get; set; } = nameof(PrescriptionReport);
    }
}
