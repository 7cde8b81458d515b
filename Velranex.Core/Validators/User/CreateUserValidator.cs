/*
 * Builds the FluentValidation rules for a new user, with each field named by localized text.
 * Optional password and SSN regex patterns are read by key from the settings' CustomRegEx entries.
 * Which rules exist is fixed when the constructor runs, so later settings changes need a new
 * validator.
 */
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Validators.Base;
using FluentValidation;
using System.Linq;

namespace Velranex.Core.Validators.User
{
	public class CreateUserValidator : ValidatorBase<CreateUser>
	{
		private const string VALIDATORS_PASSWORD_PATTERN_SECTION_NAME = "PasswordPattern";
		private const string VALIDATORS_SSN_PATTERN_SECTION_NAME = "SsnPattern";

		private readonly string? passwordRegExPattern;
		private readonly string? ssnRegExPattern;

		/// <summary>
		/// A null settings object leaves both patterns null, so no SSN rule is added and the
		/// password is only required to be non-empty.
		/// </summary>
		public CreateUserValidator(ILocalizationService localization, ValidatorsSettings settings) : base(localization)
		{
			if (settings != null)
			{
				// The ?. operator keeps the pattern null when CustomRegEx itself is null.
				passwordRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_PASSWORD_PATTERN_SECTION_NAME).Value;
				ssnRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_SSN_PATTERN_SECTION_NAME).Value;
			}

			RuleFor(model => model.Username)
				.NotNull()
				.NotEmpty()
				.MinimumLength(2)
				.WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.CreateUser.Username));

			RuleFor(model => model.EmailAddress)
				.NotNull()
				.NotEmpty()
				.MatchesEmailAddress()
				.WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.CreateUser.Email));

			RuleFor(model => model.PersonName)
				.NotNull()
				.NotEmpty()
				.MinimumLength(2)
				.WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.CreateUser.PersonName));

			// The SSN stays optional: the rule exists only with a configured pattern and runs only
			// when a value is given.
			if (!string.IsNullOrEmpty(ssnRegExPattern))
				RuleFor(model => model.SocialSecurityNumber)
					.MatchesWithPattern(ssnRegExPattern)
					.When(x => !string.IsNullOrEmpty(x.SocialSecurityNumber))
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.SsnNumber));

			// Only null skips the pattern, so an empty configured pattern still takes this branch.
			// WithMessage applies to the regex check, while NotNull and NotEmpty keep their
			// default messages.
			if (passwordRegExPattern != null)
				RuleFor(model => model.Password)
					.NotNull()
					.NotEmpty()
					.MatchesWithPattern(passwordRegExPattern)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.CreateUser.Password))
					.WithMessage(localization.GetString<CoreLanguageModel>(x => x.Dialogs.CreateUser.PasswordRule));
			else
				RuleFor(model => model.Password)
					.NotNull()
					.NotEmpty()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Dialogs.CreateUser.Password));
		}
	}
}
