/*
 * Checks that an Address has a non-empty zip code, city, street and building. Each failure is
 * reported under that field's localized label from CoreLanguageModel. All rules are registered
 * once, in the constructor.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using FluentValidation;
using Velranex.Core.Validators.Base;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Validators.User.Profile
{
    public class AddressValidator : ValidatorBase<Address>
    {
        public AddressValidator(ILocalizationService localization) : base(localization)
        {
            // NotEmpty alone rejects null, empty and whitespace-only strings, so these four fields
            // need no separate NotNull check.
            RuleFor(model => model.ZipCode)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddressElements.ZipCode));

            RuleFor(model => model.City)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddressElements.City));

            RuleFor(model => model.Street)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddressElements.Street));

            RuleFor(model => model.Building)
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddressElements.Building));
        }
    }
}
