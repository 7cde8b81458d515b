namespace Velranex.Prescription.Implementations.Settings
{
    /// <summary>
    /// The "MdpReport" configuration section: how many reporting periods a month has (1, 2 or 4;
    /// see <see cref="ReportDecadeType"/>), the default of the period picker.
    /// </summary>
    public class ReportSettings
    {
        public const string CONFIG_MDPREPORT_SECTION_NAME = "MdpReport";

        public int? DecadeNumberPerMonth { get; set; }
    }
}
