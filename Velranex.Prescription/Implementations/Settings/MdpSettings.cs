namespace Velranex.Prescription.Implementations.Settings
{
    /// <summary>
    /// The "Mdp" configuration section: which EESZT import modes the import dialog offers, and
    /// the address of the local eSzig card client the EESZT sign-in frame loads.
    /// </summary>
    public class MdpSettings
    {
        public const string CONFIG_MDP_SECTION_NAME = "Mdp";

        public bool EesztReportImportEnabled { get; set; }

        public bool EesztReportImportAndBookEnabled { get; set; }

        public string EszigClientAddress { get; set; }
    }
}
