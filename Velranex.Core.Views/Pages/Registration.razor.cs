/*
 * Runs a two-step self-registration form. LoadFields looks up the package fields for the entered
 * code and seeds the required ones, then Register validates the whole model and submits it. Field
 * values live in two dictionaries on the model, one for required and one for optional fields, and
 * GetField and SetField route each field to the right one by its Required flag. The validator is
 * built once in OnInitialized from the Validators configuration section, before any Register call.
 * errors, isLoading and registered hold the state the page shows.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Registration;
using Velranex.Core.Shared.User;
using Velranex.Core.Validators.User.Registration;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Pages
{
    /// <summary>
    /// Self-registration before signing in: the registration code names a registration package,
    /// whose fields are asked for together with a password (RegistrationValidator); the address
    /// fields have no input here.
    /// </summary>
    public partial class Registration : ComponentBase
    {
        private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

        [Inject] private ILocalizationService localization { get; set; } = null!;
        [Inject] private IRegistrationPackageService registrationService { get; set; } = null!;
        [Inject] private PopupService popupService { get; set; } = null!;
        [Inject] private NavigationManager navigationManager { get; set; } = null!;
        [Inject] private IConfiguration config { get; set; } = null!;

        /// <summary>
        /// The code and both field dictionaries live on this one instance, which Register validates
        /// and sends.
        /// </summary>
        private readonly SelfRegistration model = new();
        private RegistrationValidator validator = null!;
        /// <summary>
        /// Null until a code has loaded. Only fields that have a label in
        /// UserRegistrationDialog.FieldLabels are kept, so FieldLabel can index that dictionary
        /// without a missing key.
        /// </summary>
        private List<RegistrationPackageField>? fields;
        private List<string> errors = new();
        private bool isLoading;
        private bool registered;

        protected override void OnInitialized()
        {
            // Binding with Get yields null when the section has no values, and the validator
            // receives whatever it returns.
            validator = new RegistrationValidator(localization, config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>());
        }

        /// <summary>
        /// An unknown code shows a warning and keeps the code editable; the required text fields
        /// start empty, so the validator checks them.
        /// </summary>
        private async Task LoadFields()
        {
            // A blank or whitespace-only code does nothing: no request is sent and no warning is
            // shown.
            if (string.IsNullOrWhiteSpace(model.RegistrationCode))
                return;

            isLoading = true;
            // The lookup uses the trimmed code, while the model keeps the typed text until
            // Register trims it.
            var packageFields = await registrationService.GetRegistrationFields(model.RegistrationCode.Trim());
            isLoading = false;
            if (packageFields.Count == 0)
            {
                popupService.ShowToast<CoreLanguageModel>(ToastType.Warning, x => x.General.NotFound);
                return;
            }

            fields = packageFields.Where(x => UserRegistrationDialog.FieldLabels.ContainsKey(x.Name)).ToList();
            // Only required fields are seeded, date fields with null and all others with an empty
            // string. Optional fields start absent, so they are sent only once they have been
            // given a value.
            foreach (var field in fields.Where(x => x.Required))
                model.RequiredRegistrationFields[field.Name] = IsDate(field) ? null : string.Empty;
        }

        /// <summary>
        /// BirthDate and StudentIdValidBy are the only names treated as dates; their empty value is
        /// null rather than an empty string.
        /// </summary>
        private static bool IsDate(RegistrationPackageField field) => field.Name is UserCreationField.BirthDate or UserCreationField.StudentIdValidBy;

        /// <summary>
        /// Returns null for a field that is not yet in its dictionary, such as an optional field
        /// that was never filled.
        /// </summary>
        private object? GetField(RegistrationPackageField field) =>
            (field.Required ? model.RequiredRegistrationFields : model.OptionalRegistrationFields).GetValueOrDefault(field.Name);

        /// <summary>
        /// A cleared optional field leaves the registration, so that it is not checked.
        /// </summary>
        private void SetField(RegistrationPackageField field, object? value)
        {
            // A required field always keeps an entry: a null value becomes the field's empty
            // value, so the validator still sees it.
            if (field.Required)
                model.RequiredRegistrationFields[field.Name] = value ?? (IsDate(field) ? null : string.Empty);
            else if (value is null or "")
                model.OptionalRegistrationFields.Remove(field.Name);
            else
                model.OptionalRegistrationFields[field.Name] = value;
        }

        private string FieldLabel(RegistrationPackageField field) => localization.GetString(UserRegistrationDialog.FieldLabels[field.Name]);

        private async Task Register()
        {
            // Trimmed before validation so that the code that is checked and sent matches the one
            // LoadFields looked up.
            model.RegistrationCode = model.RegistrationCode.Trim();
            var validation = await validator.ValidateAsync(model);
            // Distinct drops repeated messages, such as the same text from rules on two fields.
            // The list is replaced on every attempt, so a valid submit clears old errors.
            errors = validation.Errors.Select(x => x.ErrorMessage).Distinct().ToList();
            if (!validation.IsValid)
                return;

            isLoading = true;
            // registered takes the service's answer and stays false when the service returns
            // false.
            registered = await registrationService.Register(model);
            isLoading = false;
        }

        /// <summary>
        /// The relative path is resolved against the application's base URI.
        /// </summary>
        private void GoToLogin() => navigationManager.NavigateTo("./login");
    }
}
