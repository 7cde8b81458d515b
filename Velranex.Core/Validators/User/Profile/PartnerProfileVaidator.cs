/*
 * Declares the PartnerProfile validator; its constructor adds no rules and only passes
 * localization to ValidatorBase.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Validators.Base;

namespace Velranex.Core.Validators.User.Profile
{
    public class PartnerProfileVaidator : ValidatorBase<PartnerProfile>
    {
        public PartnerProfileVaidator(ILocalizationService localization) : base(localization)
        {

        }
    }
}
