/*
 * Declares the HealthProfessionalProfile validator; its constructor adds no rules and only passes
 * localization to ValidatorBase.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Validators.Base;

namespace Velranex.Core.Validators.User.Profile
{
    public class HealthProfessionalValidator : ValidatorBase<HealthProfessionalProfile>
    {
        public HealthProfessionalValidator(ILocalizationService localization) : base(localization)
        {

        }
    }
}
