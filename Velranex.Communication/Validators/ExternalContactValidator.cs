using FluentValidation;
using Velranex.Communication.Models;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Validators;
using Velranex.Core.Validators.Base;

namespace Velranex.Communication.Validators
{
    /// <summary>
    /// Checks an external contact: the e-mail address and the phone number each have to be well
    /// formed when given; either may be left empty.
    /// </summary>
    public class ExternalContactValidator : ValidatorBase<EmailAddressPhoneNumberPair>
    {
        public ExternalContactValidator(ILocalizationService localization)
            : base(localization)
        {
            RuleFor(model => model.RecipientEmailAddress)
                .MatchesEmailAddress()
                .When(x => !string.IsNullOrEmpty(x.RecipientEmailAddress))
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email));

            RuleFor(model => model.RecipientPhoneNumber)
                .MatchesPhoneNumber()
                .When(x => !string.IsNullOrEmpty(x.RecipientPhoneNumber))
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber));
        }
    }
}
