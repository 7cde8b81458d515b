using Velranex.Core.Models.UI;

namespace Velranex.Prescription.Models.UI
{
    /// <summary>
    /// UI settings of the Prescription module. A node that is null disables its page and menu entry
    /// in the current scope.
    /// </summary>
    public class PrescriptionUiSettingsModel : UiSettingsModel
    {
        public PrescriptionPageUiSettings OwnPrescriptions { get; set; }

        public PrescriptionPageUiSettings UserPrescriptions { get; set; }

        public PrescriptionPageUiSettings PrescriptionReports { get; set; }
    }
}
