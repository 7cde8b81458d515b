/*
 * Links a user to a doctor by id, with optional relationship types, tag ids and a remark from the
 * doctor.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Request;

public class UserDoctorPatientRelationshipRequest : RequestBase
{
    public int DoctorId { get; set; }
    public IEnumerable<PatientDoctorRelationshipType>? Types { get; set; }
    public IEnumerable<int>? TagIds { get; set; }
    public string? DoctorsRemark { get; set; }
}
