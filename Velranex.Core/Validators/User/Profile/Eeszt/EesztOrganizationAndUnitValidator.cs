/*
 * Requires every field of an EESZT organization-and-unit entry to be present: nickname,
 * organization EESZT and NNK ids, organization name, phone number and address. The phone number
 * must also pass the shared MatchesPhoneNumber format rule. EesztProfileValidator applies this
 * validator to each item of a profile's OrganizationUnits list.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile.EesztElements;
using FluentValidation;
using Velranex.Core.Validators.Base;

namespace Velranex.Core.Validators.User.Profile.Eeszt
{
    public class EesztOrganizationAndUnitValidator : ValidatorBase<EesztOrganizationAndUnit>
    {
        public EesztOrganizationAndUnitValidator(ILocalizationService localization) : base(localization)
        {
            // NotEmpty after NotNull also catches empty and whitespace-only values, which NotNull
            // lets through.
            RuleFor(model => model.Nickname)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Nickname));

            RuleFor(model => model.OrganizationEesztId)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationEesztId));

            RuleFor(model => model.OrganizationNnkId)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationNnkId));

            RuleFor(model => model.OrganizationName)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.OrganizationName));

            // Only the phone label comes from the Pages section; the other labels here come from
            // Dialogs.Profile.
            RuleFor(model => model.PhoneNumber)
                .NotNull()
                .NotEmpty()
                .MatchesPhoneNumber()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber));

            RuleFor(model => model.Address)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.Profile.Address));
        }
    }
}
