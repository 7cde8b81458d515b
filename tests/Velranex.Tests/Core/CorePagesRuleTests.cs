/*
 * Runs the user creation, admin registration and self-registration validators directly against
 * hand-built models. Each validator gets the app's localization service and a ValidatorsSettings
 * that holds a PasswordPattern. Every test first asserts that a valid model passes, then breaks
 * fields and looks for the expected property names or message keys among the errors.
 */
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Registration;
using Velranex.Core.Shared.User;
using Velranex.Core.Validators.User;
using Velranex.Core.Validators.User.Registration;

namespace Velranex.Tests.Core;

/// <summary>
/// The rules of the user creation and registration forms, with the app's localization (texts are
/// their keys) and a configured password pattern.
/// </summary>
public class CorePagesRuleTests
{
    /// <summary>
    /// The pattern asks for at least one digit and at least eight characters: Nurse1234 passes,
    /// while short fails on both counts.
    /// </summary>
    private static readonly ValidatorsSettings Settings = new() { CustomRegEx = new() { ["PasswordPattern"] = "^(?=.*[0-9]).{8,}$" } };

    private static ILocalizationService Localization(TestApp app) => app.Context.Services.GetRequiredService<ILocalizationService>();

    [Fact]
    public async Task CreateUserNeedsAWellFormedEmailAndAPasswordOfThePattern()
    {
        await using var app = new TestApp();
        var validator = new CreateUserValidator(Localization(app), Settings);
        var user = new CreateUser { Username = "nurse", PersonName = "Nora Nurse", EmailAddress = "nora@velranex.hu", Password = "Nurse1234" };

        Assert.True(validator.Validate(user).IsValid);
        // A longer top-level domain is accepted as well.
        user.EmailAddress = "nora@velranex.health";
        Assert.True(validator.Validate(user).IsValid);

        // Without an @ the email fails, and the short password is reported with the message
        // PasswordRule.
        user.EmailAddress = "nora.velranex.hu";
        user.Password = "short";
        var errors = validator.Validate(user).Errors;
        Assert.Contains(errors, x => x.PropertyName == nameof(CreateUser.EmailAddress));
        Assert.Contains(errors, x => x.PropertyName == nameof(CreateUser.Password) && x.ErrorMessage == "PasswordRule");
    }

    [Fact]
    public async Task UserCreationChecksTheRequiredFieldsRolesAndRelationships()
    {
        await using var app = new TestApp();
        var validator = new UserCreationValidator(Localization(app), Settings);
        // A patient with a name, an email and one relationship of type 1 with UpperId 2, and with
        // no password asked; this model is expected to pass.
        var registration = new UserRegistration
        {
            Roles = new() { "R_Patient" },
            AskForPassword = false,
            RequiredRegistrationFields = { [UserCreationField.Name] = "Pat Patient", [UserCreationField.Email] = "pat@velranex.hu" },
            CreateRelationships = { new CreateUserRelationship { TypeId = 1, UpperId = 2 } }
        };

        Assert.True(validator.Validate(registration).IsValid);

        // Blanking the name, removing all roles, repeating the same relationship and adding one
        // without UpperId should each raise an error; the messages either quote the field name or
        // are bare keys.
        registration.RequiredRegistrationFields[UserCreationField.Name] = "";
        registration.Roles.Clear();
        registration.CreateRelationships.Add(new CreateUserRelationship { TypeId = 1, UpperId = 2 });
        registration.CreateRelationships.Add(new CreateUserRelationship { TypeId = 1 });
        var messages = validator.Validate(registration).Errors.Select(x => x.ErrorMessage).ToList();

        Assert.Contains(messages, x => x.Contains("'Name'"));
        Assert.Contains(messages, x => x.Contains("'Roles'"));
        Assert.Contains("ValidationUserRelationships", messages);
        Assert.Contains("ValidationUserRelationshipsWithSameUser", messages);
    }

    [Fact]
    public async Task UserCreationAsksForThePasswordOnlyWhenThePackageDoes()
    {
        await using var app = new TestApp();
        var validator = new UserCreationValidator(Localization(app), Settings);
        // With AskForPassword false, no password fields are set and the model still passes.
        var registration = new UserRegistration { Roles = new() { "R_Patient" }, AskForPassword = false };

        Assert.True(validator.Validate(registration).IsValid);

        registration.AskForPassword = true;
        registration.Password = "Secret123";
        registration.PasswordConfirm = "Secret124";
        // Once a password is asked for, a confirmation that differs in its last character is the
        // only error.
        Assert.Equal("PasswordConfirmationIsIncorrect", Assert.Single(validator.Validate(registration).Errors).ErrorMessage);
    }

    [Fact]
    public async Task RegistrationNeedsTheCodeAndTheSamePasswordTwice()
    {
        await using var app = new TestApp();
        var validator = new RegistrationValidator(Localization(app), Settings);
        // A valid self-registration: a code, matching passwords, a user name and a phone number
        // that starts with +.
        var registration = new SelfRegistration
        {
            RegistrationCode = "WELCOME-2025",
            Password = "Secret123",
            PasswordConfirm = "Secret123",
            RequiredRegistrationFields = { [UserCreationField.UserName] = "reg" },
            OptionalRegistrationFields = { [UserCreationField.PhoneNumber] = "+363012345678" }
        };

        Assert.True(validator.Validate(registration).IsValid);

        // Clearing the code, changing the confirmation and giving a non-numeric phone each add an
        // error, so the optional phone field is still checked when it is filled in.
        registration.RegistrationCode = "";
        registration.PasswordConfirm = "Secret321";
        registration.OptionalRegistrationFields[UserCreationField.PhoneNumber] = "call me";
        var errors = validator.Validate(registration).Errors;

        Assert.Contains(errors, x => x.PropertyName == nameof(SelfRegistration.RegistrationCode));
        Assert.Contains(errors, x => x.ErrorMessage == "PasswordConfirmationIsIncorrect");
        Assert.Contains(errors, x => x.ErrorMessage.Contains("'PhoneNumber'"));
    }
}
