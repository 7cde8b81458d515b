/*
 * Validates an EesztProfile's identity fields and its organization-unit list, then validates every
 * list item with EesztOrganizationAndUnitValidator. The nested validator is built with the same
 * localization service, so nested errors carry localized labels too.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile;
using FluentValidation;
using Velranex.Core.Validators.Base;

namespace Velranex.Core.Validators.User.Profile.Eeszt
{
    public class EesztProfileValidator : ValidatorBase<EesztProfile>
    {
        public EesztProfileValidator(ILocalizationService localization) : base(localization)
        {
            RuleFor(model => model.EnkkId)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.EnkkId));

            RuleFor(model => model.EesztFullName)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.EesztFullName));

            RuleFor(model => model.EesztUserId)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.EesztUserId));

            // The Must predicate lets null pass because NotNull already reports that case. A
            // non-null list must hold at least one entry, so an empty list fails here.
            RuleFor(x => x.OrganizationUnits)
                .NotNull()
                .NotNull()
                .Must(x => x == null || x.Count > 0)
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.EesztProfile.OrganizationUnits));

            // Errors from each unit are reported per list item; a null list yields no per-item
            // checks.
            RuleForEach(model => model.OrganizationUnits)
                .SetValidator(new EesztOrganizationAndUnitValidator(localization));
        }
    }
}
