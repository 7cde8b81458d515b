using Velranex.Core.Shared.UI;

namespace Velranex.Prescription.Models.UI
{
    /// <summary>
    /// Settings of a prescription page: the operations it offers. On the prescription lists Create
    /// and Edit write prescriptions, View opens them, their dispense, receipt and scanned barcode,
    /// Insert imports from EESZT and signs in with the eSzig card, Read lists a patient's EESZT
    /// prescriptions, Update books and dispenses and enters the NEAK financing data, EditRemark
    /// writes the remark. On the report page Create makes a report, View opens one and its NEAK
    /// validation errors, Edit changes an open one, Insert submits to NEAK, Complete validates a
    /// submitted one.
    /// </summary>
    public class PrescriptionPageUiSettings
    {
        public List<UiOperation> Operations { get; set; } = new();
    }
}
