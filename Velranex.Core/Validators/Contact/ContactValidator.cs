/*
 * Checks a shared Contact model. Email always goes through MatchesEmailAddress, and Phone goes
 * through MatchesPhoneNumber only when it is filled in; both rules show localized field names.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Validators.Base;
using FluentValidation;

namespace Velranex.Core.Validators.Contact
{
    public class ContactValidator: ValidatorBase<Velranex.Core.Shared.General.Contact>
    {
        public ContactValidator(ILocalizationService localization)
            : base(localization)
        {
            RuleFor(model => model.Email)
            .MatchesEmailAddress()
            .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email));

            // A null or empty phone skips this rule, so the field is optional, while Email is
            // checked on every run.
            RuleFor(model => model.Phone)
            .MatchesPhoneNumber()
            .When(x => !string.IsNullOrEmpty(x.Phone))
            .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber));
        }
    }
}
