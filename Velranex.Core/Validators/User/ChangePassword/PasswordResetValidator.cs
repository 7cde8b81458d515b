/*
 * Applies the password-change rules without an old password. NewPassword must be non-null and
 * non-empty and, if the settings hold a "PasswordPattern" entry, must also pass MatchesWithPattern
 * with the registration rule message. NewPasswordAgain must equal NewPassword.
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
    public class PasswordResetValidator: ValidatorBase<PasswordReset>
    {
        private readonly string passwordRegExPattern;

        private const string VALIDATORS_PASSWORD_PATTERN_SECTION_NAME = "PasswordPattern";

        public PasswordResetValidator(ILocalizationService localization,
                                      ValidatorsSettings settings)
            : base(localization)
        {
            // Null settings or a null CustomRegEx leave the pattern null, which selects the
            // presence-only branch below.
            if (settings != null) passwordRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_PASSWORD_PATTERN_SECTION_NAME).Value;

            // A configured pattern replaces the default messages with the single localized
            // password-rule text.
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

            // The localized mismatch message replaces the default equality message, so users see
            // the same text as on password change.
            RuleFor(model => model.NewPasswordAgain)
            .Equal(model => model.NewPassword)
            .WithMessage(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.ChangePasswordComponent.NewPasswordError));
        }
    }
}
