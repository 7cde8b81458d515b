/*
 * Builds password-change rules from an optional pattern in the validator settings. The old
 * password must be non-null and non-empty. The new password must be the same and, when a pattern
 * is set, must also pass MatchesWithPattern with the registration password-rule message. The
 * repeat must equal the new password. The pattern is read once, here in the constructor, so an
 * instance keeps the same rules.
 */
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Validators.Base;
using FluentValidation;
using System.Linq;

namespace Velranex.Core.Validators.User.ChangePassword
{
    public class PasswordChangeValidator: ValidatorBase<PasswordChange>
    {
        /// <summary>
        /// Stays null when the settings or their CustomRegEx are null, and is used only while the
        /// rules are built.
        /// </summary>
        private readonly string passwordRegExPattern;

        private const string VALIDATORS_PASSWORD_PATTERN_SECTION_NAME = "PasswordPattern";

        public PasswordChangeValidator(ILocalizationService localization,
                                       ValidatorsSettings settings)
            : base(localization)
        {
            // The ?. makes a null CustomRegEx yield null instead of throwing.
            if (settings != null) passwordRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_PASSWORD_PATTERN_SECTION_NAME).Value;

            RuleFor(model => model.OldPassword)
            .NotNull()
            .NotEmpty()
            .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.ChangePasswordComponent.OldPassword));

            // A null or empty pattern falls back to presence checks only, so any non-empty new
            // password is accepted.
            if (!string.IsNullOrEmpty(passwordRegExPattern))
            {
                RuleFor(model => model.NewPassword)
                .NotNull()
                .NotEmpty()
                .MatchesWithPattern(passwordRegExPattern)
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.ChangePasswordComponent.NewPassword))
                .WithMessage(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PasswordRule));
            }
            else
            {
                RuleFor(model => model.NewPassword)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.ChangePasswordComponent.NewPassword));
            }

            // Only equality is checked here; an empty repeat fails only when the new password is
            // not also empty.
            RuleFor(model => model.NewPasswordAgain)
            .Equal(model => model.NewPassword)
            .WithMessage(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.ChangePasswordComponent.NewPasswordError));
        }
    }
}
