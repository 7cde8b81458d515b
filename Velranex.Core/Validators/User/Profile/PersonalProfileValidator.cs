/*
 * Validates a PersonalProfile. The name and personal email are required. The personal phone, the
 * SSN and the emergency contact's phone and email are format-checked only when they are filled in.
 * The SSN pattern is read from ValidatorsSettings once, when the validator is constructed.
 */
using System.Linq;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile;
using FluentValidation;
using Velranex.Core.Validators.Base;

namespace Velranex.Core.Validators.User.Profile
{
    public class PersonalProfileValidator : ValidatorBase<PersonalProfile>
    {
        /// <summary>
        /// Holds the configured SSN pattern; it stays null when settings or the custom regex
        /// collection are missing.
        /// </summary>
        private readonly string ssnRegExPattern;

        private const string VALIDATORS_SSN_PATTERN_SECTION_NAME = "SsnPattern";

        public PersonalProfileValidator(
            ILocalizationService localization,
            ValidatorsSettings settings) : base(localization)
        {
            if (settings is not null)
            {
                // The pattern is taken from the first CustomRegEx entry whose key equals
                // SsnPattern.
                ssnRegExPattern = settings.CustomRegEx?
                    .FirstOrDefault(x => x.Key == VALIDATORS_SSN_PATTERN_SECTION_NAME).Value;
            }

            // A one-character name fails here even though it passes NotEmpty.
            RuleFor(model => model.Name)
                .NotNull()
                .NotEmpty()
                .MinimumLength(2)
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Name));

            RuleFor(model => model.PersonalContact.Email)
                .NotNull()
                .NotEmpty()
                .MatchesEmailAddress()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email));

            // The phone number is optional: an empty or null value skips the format check
            // entirely.
            RuleFor(model => model.PersonalContact.Phone)
                .MatchesPhoneNumber()
                .When(x => !string.IsNullOrEmpty(x.PersonalContact.Phone))
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber));

            // Whether this rule exists is decided at construction time. Without a configured
            // pattern, SSNs are never checked; with one, an empty SSN is still skipped.
            if (!string.IsNullOrEmpty(ssnRegExPattern))
            {
                RuleFor(model => model.SocialSecurityNumber)
                .MatchesWithPattern(ssnRegExPattern)
                     .When(x => !string.IsNullOrEmpty(x.SocialSecurityNumber))
                     .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.SsnNumber));
            }

            // The nested rules run only when an emergency contact exists, which keeps the
            // EmergencyContact dereferences below from meeting null.
            When(model => model.EmergencyContact is not null, () =>
            {
                RuleFor(model => model.EmergencyContact!.Phone)
                .MatchesPhoneNumber()
                    .When(x => !string.IsNullOrEmpty(x.EmergencyContact!.Phone))
                        .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber));

                RuleFor(model => model.EmergencyContact.Email)
                    .MatchesEmailAddress()
                    .When(x => !string.IsNullOrEmpty(x.EmergencyContact!.Email))
                        .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email));
            });
        }
    }
}
