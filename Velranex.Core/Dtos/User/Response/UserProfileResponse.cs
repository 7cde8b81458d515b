/*
 * Bundles the personal, medical, health professional, partner and Eeszt profiles of a user; any of
 * them may be null.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response;

public class UserProfileResponse : ResponseBase
{
    public PersonalProfileResponse? PersonalProfile { get; set; }
    public MedicalProfileResponse? MedicalProfile { get; set; }
    public HealthProfessionalProfileResponse? HealthProfessionalProfile { get; set; }
    public PartnerProfileResponse? PartnerProfile { get; set; }
    public EesztProfileResponse? EesztProfile { get; set; }
}
