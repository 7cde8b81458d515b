/*
 * Checks a UserRegistration before a user is created, using FluentValidation rules that are all
 * registered once in the constructor. Two optional regex patterns are read from ValidatorsSettings
 * first, because they decide which password and social security number rules get registered. Roles
 * and relationship entries are always checked. Registration fields are checked according to which
 * dictionary holds them: required fields are checked whenever their key is present, and optional
 * fields only when a value was supplied. The password and confirmation rules share one condition
 * based on AskForPassword, and two private predicates back the relationship and date checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;
using Velranex.Core.Validators.Base;
using Velranex.Core.Validators.User.Profile;
using FluentValidation;

namespace Velranex.Core.Validators.User
{
    public class UserCreationValidator : ValidatorBase<UserRegistration>
    {
        private const string VALIDATORS_PASSWORD_PATTERN_SECTION_NAME = "PasswordPattern";
        private const string VALIDATORS_SSN_PATTERN_SECTION_NAME = "SsnPattern";

        /// <summary>
        /// Stays null when settings is null, which makes the constructor register the password
        /// rules that have no pattern check.
        /// </summary>
        private readonly string passwordRegExPattern;
        /// <summary>
        /// Stays null when settings is null; in that case the social security number is only
        /// checked for presence.
        /// </summary>
        private readonly string ssnRegExPattern;

        public UserCreationValidator(ILocalizationService localization, ValidatorsSettings settings) : base(localization)
        {
            if (settings != null)
            {
                // Both patterns must be read here, before any rule is built, because the branches
                // further down test them while the constructor runs.
                this.passwordRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_PASSWORD_PATTERN_SECTION_NAME).Value;
                this.ssnRegExPattern = settings.CustomRegEx?.FirstOrDefault(x => x.Key == VALIDATORS_SSN_PATTERN_SECTION_NAME).Value;
            }


            RuleFor(model => model.Roles)
                .NotNull()
                .NotEmpty()
                .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Users.Roles));

            #region Create/Edit Relationship

            // A count is never below zero, so LessThan(0) always fails. Whenever any entry has
            // neither an UpperId nor a LowerId, this always reports the relationships message.
            When(model => model.CreateRelationships.Any(x => !x.UpperId.HasValue && !x.LowerId.HasValue), () =>
            {
                RuleFor(r => r.CreateRelationships.Count)
                    .LessThan(0)
                    .WithMessage(localization.GetString((CoreLanguageModel x) => x.Dialogs.CreateUser.ValidationUserRelationships));
            });

            // This can fire together with the rule above when the list mixes empty entries with
            // filled ones. For example, entries with UpperId 5 and LowerId 5 pass, but two entries
            // that both have UpperId 5 fail.
            When(model => model.CreateRelationships.Any(x => x.UpperId.HasValue || x.LowerId.HasValue), () =>
            {
                RuleFor(r => r.CreateRelationships)
                    .Must(ValidateRelationships)
                    .WithMessage(localization.GetString((CoreLanguageModel x) => x.Dialogs.CreateUser.ValidationUserRelationshipsWithSameUser));
            });
            #endregion

            #region Mandatory fields

            // Required fields are selected by whether the key is present, not by its value, so a
            // key whose value is null or empty still runs these checks and fails them.
            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.Name), () =>
            {
                // NotNull fails when the stored value is null. The other checks that reject input are
                // NotEmpty and MinimumLength, so for example "A" fails and "Al" passes.
                RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.Name]))
                    .NotNull()
                    .NotEmpty()
                    .MinimumLength(2)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.Name));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.UserName), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.UserName]))
                    .NotNull()
                    .NotEmpty()
                    .MinimumLength(2)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.UserName));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.PartnerSystemIdentifier), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.PartnerSystemIdentifier]))
                    .NotNull()
                    .NotEmpty()
                    .MinimumLength(2)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PartnerSystemIdentifier));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.Address), () =>
            {
                // The stored object is cast to Address, and all checks on it are handed to
                // AddressValidator.
                RuleFor(model => (Address)model.RequiredRegistrationFields[UserCreationField.Address])
                    .SetValidator(new AddressValidator(localization));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.PhoneNumber), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.PhoneNumber]))
                    .NotNull()
                    .NotEmpty()
                    .MatchesPhoneNumber()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PhoneNumber));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.Email), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.Email]))
                    .NotNull()
                    .NotEmpty()
                    .MatchesEmailAddress()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.Email));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.BirthDate), () =>
            {
                // The raw object is checked instead of its text, because BeAValidDate accepts only
                // a boxed DateTime. A string that holds a date fails here.
                RuleFor(model => model.RequiredRegistrationFields[UserCreationField.BirthDate])
                    .NotNull()
                    .NotEmpty()
                    .Must(BeAValidDate)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.BirthDate));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.StudentIdCardNumber), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.StudentIdCardNumber]))
                    .NotNull()
                    .NotEmpty()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.StudentIdCardNumber));
            });

            // The card's valid-by date follows the same rule as BirthDate: it must be a DateTime
            // that is not default(DateTime).
            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.StudentIdValidBy), () =>
            {
                RuleFor(model => model.RequiredRegistrationFields[UserCreationField.StudentIdValidBy])
                    .NotNull()
                    .NotEmpty()
                    .Must(BeAValidDate)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.StudentIdValidBy));
            });

            When(model => model.RequiredRegistrationFields.ContainsKey(UserCreationField.SocialSecurityNumber), () =>
            {
                // This test runs while the constructor registers rules, not for each model. Each
                // validator instance therefore uses one branch for every model, chosen by the
                // configured pattern.
                if (!string.IsNullOrEmpty(ssnRegExPattern))
                {
                    RuleFor(model => CustomValidators.TextOf(model.RequiredRegistrationFields[UserCreationField.SocialSecurityNumber]))
                        .NotNull()
                        .NotEmpty()
                        .MatchesWithPattern(ssnRegExPattern)
                        .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.SocialSecurityNumber));
                }
                else
                {
                    // Without a pattern, the raw value is only required to be non-null and
                    // non-empty, so its format is not checked.
                    RuleFor(model => model.RequiredRegistrationFields[UserCreationField.SocialSecurityNumber])
                        .NotNull()
                        .NotEmpty()
                        .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.SocialSecurityNumber));
                }
            });

            #endregion

            #region Optional fields

            // An optional field is checked only when it holds a non-empty string. A missing key
            // gives null from GetValueOrDefault and skips the rule, so optional fields may be left
            // out.
            When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.Name)), () =>
            {
                // Once a value is present, the only check is length. For example, "A" fails and
                // "Al" passes.
                RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.Name]))
                    .MinimumLength(2)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.Name));
            });

            When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.UserName)), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.UserName]))
                    .MinimumLength(2)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.UserName));
            });

            When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.PartnerSystemIdentifier)), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.PartnerSystemIdentifier]))
                    .MinimumLength(2)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PartnerSystemIdentifier));
            });

            When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.Email)), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.Email]))
                    .MatchesEmailAddress()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.Email));
            });

            When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.PhoneNumber)), () =>
            {
                RuleFor(model => CustomValidators.TextOf(model.OptionalRegistrationFields[UserCreationField.PhoneNumber]))
                    .MatchesPhoneNumber()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PhoneNumber));
            });

            // Supplying a student ID card number makes the valid-by date mandatory. The date must
            // then be a DateTime that is not default(DateTime), even though its key is in the
            // optional dictionary.
            When(model => !string.IsNullOrEmpty((string)model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdCardNumber)), () =>
            {
                RuleFor(model => model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdValidBy))
                    .NotNull()
                    .NotEmpty()
                    .Must(BeAValidDate)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.StudentIdValidBy));
            });

            // This is the reverse of the pairing above. A valid-by date that is a non-default
            // DateTime requires a non-empty card number, so neither can be given without the
            // other.
            When(model => model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdValidBy) is DateTime validBy && validBy != default(DateTime), () =>
            {
                RuleFor(model => model.OptionalRegistrationFields.GetValueOrDefault(UserCreationField.StudentIdCardNumber))
                    .NotNull()
                    .NotEmpty()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.StudentIdCardNumber));
            });
            #endregion

            #region Register User Password Input
            // As with the social security number, the presence of a pattern is decided once, when
            // the rules are built.
            if (passwordRegExPattern != null)
            {
                // Because && binds tighter than ||, the rule applies when AskForPassword is true,
                // or when it is null and a password was typed. When AskForPassword is false, no
                // password checks run, even if a password was given.
                When(model => model.AskForPassword == true || !model.AskForPassword.HasValue && !string.IsNullOrEmpty(model.Password), () =>
                {
                    RuleFor(model => model.Password)
                    .NotNull()
                    .NotEmpty()
                    .MatchesWithPattern(passwordRegExPattern)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.Password))
                    .WithMessage(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PasswordRule));
                });
            }
            else
            {
                // This uses the same condition as the pattern branch, so the two branches differ
                // only in the format check.
                When(model => model.AskForPassword == true || !model.AskForPassword.HasValue && !string.IsNullOrEmpty(model.Password), () =>
                {
                    RuleFor(model => model.Password)
                    .NotNull()
                    .NotEmpty()
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.Password));
                });
            }

            // The confirmation uses the same condition as the password, so it is checked exactly
            // when the password is. For example, with AskForPassword true, Password "abc" and
            // PasswordConfirm "abd", Equal fails.
            When(model => model.AskForPassword == true || !model.AskForPassword.HasValue && !string.IsNullOrEmpty(model.Password), () =>
            {
                RuleFor(model => model.PasswordConfirm)
                    .NotNull()
                    .NotEmpty()
                    .Equal(model => model.Password)
                    .WithName(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PasswordConfirm))
                    .WithMessage(localization.GetString((CoreLanguageModel x) => x.Pages.Registration.PasswordConfirmationIsIncorrect));
            });
            #endregion
        }

        /// <summary>
        /// Returns false for a null list. Otherwise it returns true only if no UpperId value and no
        /// LowerId value appears on more than one entry.
        /// </summary>
        private bool ValidateRelationships(System.Collections.Generic.List<CreateUserRelationship> list)
        {
            if (list == null)
            {
                return false;
            }

            // Entries without an id on a side are left out before grouping, so several entries
            // without an UpperId do not count as duplicates. Each side is grouped separately: the
            // same id used once as UpperId and once as LowerId is allowed.
            if (list.Where(x => x.UpperId.HasValue).GroupBy(x => x.UpperId).Any(x => x.Count() > 1) ||
                list.Where(x => x.LowerId.HasValue).GroupBy(x => x.LowerId).Any(x => x.Count() > 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for every date field. Null, a string or any other non-DateTime object returns
        /// false, and so does default(DateTime), which stands for a date that was never filled in.
        /// </summary>
        private bool BeAValidDate(object arg)
        {
            if (arg is DateTime)
            {
                var date = (DateTime)arg;
                return date != default(DateTime);
            }

            return false;
        }
    }
}
