/*
 * Validates a self-registration model with FluentValidation, registering every rule once inside
 * the constructor. Per-field rules run only when the field's key is present in
 * RequiredRegistrationFields or OptionalRegistrationFields. Required entries must be present and
 * non-empty and then pass a format check, while optional entries only get the format check. The
 * registration code, password and confirmation are always checked. The password and SSN patterns
 * are read from the settings before any rule is registered, so whether a pattern check exists is
 * fixed for the lifetime of each instance, not decided per model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velranex.Core.Implementations.Settings;
using FluentValidation;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Registration;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;
using Velranex.Core.Validators.Base;
using Velranex.Core.Validators.User.Profile;

namespace Velranex.Core.Validators.User.Registration
{
	/// <summary>
	/// The choice between pattern and presence-only rules is made here, so a changed
	/// ValidatorsSettings needs a new instance to take effect.
	/// </summary>
	public class RegistrationValidator : ValidatorBase<SelfRegistration>
	{
		/// <summary>
		/// Stays null when settings or its CustomRegEx collection is null; the password rules below
		/// then fall back to a presence check.
		/// </summary>
		private readonly string passwordRegExPattern;
		private readonly string ssnRegExPattern;
		/// <summary>
		/// Key looked up in settings.CustomRegEx to find the password pattern.
		/// </summary>
		private const string VALIDATORS_PASSWORD_PATTERN_SECTION_NAME = "PasswordPattern";
		/// <summary>
		/// Key looked up in settings.CustomRegEx to find the SSN pattern.
		/// </summary>
		private const string VALIDATORS_SSN_PATTERN_SECTION_NAME = "SsnPattern";

		public RegistrationValidator(ILocalizationService localization, ValidatorsSettings settings) : base(localization)
		{
			// These fields must be set before the When blocks below, because each When action runs
			// during construction to register its rules and reads the fields at that moment.
			if (settings is not null)
			{
				passwordRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_PASSWORD_PATTERN_SECTION_NAME).Value;
				ssnRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_SSN_PATTERN_SECTION_NAME).Value;
			}

			#region Required User Fields

			// Name
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.Name), () =>
			{
				// The dictionary indexer cannot miss the key here, since the rule is evaluated
				// only when the enclosing When condition found it. The stored object is passed
				// through CustomValidators.TextOf so that string rules such as MinimumLength can
				// apply.
				RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.Name]))
					.NotNull()
					.NotEmpty()
					.MinimumLength(2)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.Name));
			});

			// User Name
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.UserName), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.UserName]))
					.NotNull()
					.NotEmpty()
					.MinimumLength(2)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.UserName));
			});

			// Partner System Identifier
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.PartnerSystemIdentifier), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.PartnerSystemIdentifier]))
					.NotNull()
					.NotEmpty()
					.MinimumLength(2)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PartnerSystemIdentifier));
			});

			// Home Address
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.HomeAddress), () =>
			{
				// The stored value is cast directly, so anything other than an Address or null
				// throws an InvalidCastException when the rule is evaluated. The nested
				// AddressValidator supplies all of the field checks.
				RuleFor(model => (Address)model.RequiredRegistrationFields[UserCreationField.HomeAddress])
					.SetValidator(new AddressValidator(localization));
			});

			// Phone Number
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.PhoneNumber), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.PhoneNumber]))
					.NotNull()
					.NotEmpty()
					.MatchesPhoneNumber()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PhoneNumber));
			});

			// Email
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.Email), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.Email]))
					.NotNull()
					.NotEmpty()
					.MatchesEmailAddress()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.Email));
			});

			// Birth Date
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.BirthDate), () =>
			{
				// The raw object is checked rather than text, so BeAValidDate accepts only a boxed
				// DateTime; a date sent as a string fails.
				RuleFor(model => model.RequiredRegistrationFields[UserCreationField.BirthDate])
					.NotNull()
					.NotEmpty()
					.Must(BeAValidDate)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.BirthDate));
			});

			// Student Id Card Number
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.StudentIdCardNumber), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.StudentIdCardNumber]))
					.NotNull()
					.NotEmpty()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.StudentIdCardNumber));
			});

			// Student Id Card Valid By
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.StudentIdValidBy), () =>
			{
				RuleFor(model => model.RequiredRegistrationFields[UserCreationField.StudentIdValidBy])
					.NotNull()
					.NotEmpty()
					.Must(BeAValidDate)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.StudentIdValidBy));
			});

			// Social Security Number
			When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.SocialSecurityNumber), () =>
			{
				// An empty pattern counts as absent here, leaving only the presence check. The
				// password check below tests only for null, so the two fields treat an empty
				// pattern differently.
				if (!string.IsNullOrEmpty(ssnRegExPattern))
				{
					RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.SocialSecurityNumber]))
						.NotNull()
						.NotEmpty()
						.MatchesWithPattern(ssnRegExPattern)
						.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.SocialSecurityNumber));
				}
				else
				{
					RuleFor(model => model.RequiredRegistrationFields[UserCreationField.SocialSecurityNumber])
						.NotNull()
						.NotEmpty()
						.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.SocialSecurityNumber));
				}
			});

			#endregion

			#region Optional User Fields

			// Name
			When(model => model.OptionalRegistrationFields.ContainsKey(UserCreationField.Name), () =>
			{
				// Optional text fields have no NotNull rule. FluentValidation's length and pattern
				// validators pass a null value, so a present but null entry is accepted, and only
				// non-null text shorter than 2 characters fails.
				RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.Name]))
					.MinimumLength(2)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.Name));
			});

			// User Name
			When(model => model.OptionalRegistrationFields.ContainsKey(UserCreationField.UserName), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.UserName]))
					.MinimumLength(2)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.UserName));
			});

			// Partner System Identifier
			When(model => model.OptionalRegistrationFields.ContainsKey(UserCreationField.PartnerSystemIdentifier), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.PartnerSystemIdentifier]))
					.MinimumLength(2)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PartnerSystemIdentifier));
			});

			// Email
			When(model => model.OptionalRegistrationFields.ContainsKey(UserCreationField.Email), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.Email]))
					.MatchesEmailAddress()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.Email));
			});

			// Phone Number
			When(model => model.OptionalRegistrationFields.ContainsKey(UserCreationField.PhoneNumber), () =>
			{
				RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.PhoneNumber]))
					.MatchesPhoneNumber()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PhoneNumber));
			});

			// Student Id Card Valid By
			When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdCardNumber)), () =>
			{
				// A non-empty optional card number makes the valid-by date mandatory.
				// GetValueOrDefault returns null when that date is missing, so NotNull reports it.
				// The string cast in the condition throws if the stored card number is not a
				// string or null.
				RuleFor(model => model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdValidBy))
					.NotNull()
					.NotEmpty()
					.Must(BeAValidDate)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.StudentIdValidBy));
			});

			// Student Id Card Number
			When(model => model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdValidBy) is DateTime validBy
			         && validBy != default(DateTime), () =>
			{
				// This is the reverse dependency: a non-default valid-by date makes the card
				// number mandatory. The raw object is checked here without TextOf, so NotEmpty
				// applies to whatever type is stored.
				RuleFor(model => model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdCardNumber))
					.NotNull()
					.NotEmpty()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.StudentIdCardNumber));
			});

			#endregion

			#region class

			// Registration Code
			RuleFor(model => model.RegistrationCode)
				.NotNull()
				.NotEmpty()
				.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.RegistrationCode));

			// Password
			if (passwordRegExPattern is not null)
			{
				// When a pattern is configured, the password must match it. The localized
				// password-rule text is attached with WithMessage to explain the required format.
				RuleFor(model => model.Password)
					.NotNull()
					.NotEmpty()
					.MatchesWithPattern(passwordRegExPattern)
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.Password))
					.WithMessage(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PasswordRule));
			}
			else
			{
				// With no password pattern configured, any non-empty password passes.
				RuleFor(model => model.Password)
					.NotNull()
					.NotEmpty()
					.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.Password));
			}

			// Password Confirm
			RuleFor(model => model.PasswordConfirm)
				.NotNull()
				.NotEmpty()
				.Equal(model => model.Password)
				.WithName(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PasswordConfirm))
				.WithMessage(localization.GetString<CoreLanguageModel>(x => x.Pages.Registration.PasswordConfirmationIsIncorrect));

			#endregion
		}

		// Validates DateTime
		private bool BeAValidDate(object arg) => arg is DateTime date && date != default;
	}
}
