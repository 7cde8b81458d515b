/*
 * OnInitializedAsync loads the packages valid now, lets model plugins add data to those packages
 * and to all their relationship packages, and loads roles and relationship types. SelectPackage
 * resets the registration and derives the package's field list, and the field inputs read and
 * write the registration's two dictionaries through GetField and SetField. Save either takes the
 * plain path, validated by the bound MudForm, or collects roles and relationships into the
 * registration, validates it, and lists any error messages in the dialog instead of sending the
 * request.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.User;
using Velranex.Core.Validators.User;
using Velranex.Core.Views.Components.UserRelationship;
using Velranex.Core.Views.Plugin;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Components.User
{
    /// <summary>
    /// Creates a user: without a package from the plain account data (CreateUserValidator), or
    /// through a valid user creation package, which decides the fields, roles, password and the
    /// relationships to create (UserCreationValidator; one CreateUserRelationships per
    /// relationship package, which register here). A password the backend generated is shown in
    /// NewPasswordDialog. Closes with the result Ok when the user was created.
    /// </summary>
    public partial class UserRegistrationDialog
    {
        private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

        /// <summary>
        /// Fields in this list are blanked to null, never to an empty string, both when a package
        /// is selected and when a required value is cleared.
        /// </summary>
        private static readonly UserCreationField[] DateFields = { UserCreationField.BirthDate, UserCreationField.StudentIdValidBy };

        /// <summary>
        /// The label of each field a package can ask for, shared with the registration page. The
        /// address fields have no input here.
        /// </summary>
        internal static readonly Dictionary<UserCreationField, Expression<Func<CoreLanguageModel, string>>> FieldLabels = new()
        {
            [UserCreationField.Name] = x => x.Pages.Registration.Name,
            [UserCreationField.UserName] = x => x.Pages.Registration.UserName,
            [UserCreationField.PartnerSystemIdentifier] = x => x.Pages.Registration.PartnerSystemIdentifier,
            [UserCreationField.PhoneNumber] = x => x.Pages.Registration.PhoneNumber,
            [UserCreationField.Email] = x => x.Pages.Registration.Email,
            [UserCreationField.BirthDate] = x => x.Pages.Registration.BirthDate,
            [UserCreationField.StudentIdCardNumber] = x => x.Pages.Registration.StudentIdCardNumber,
            [UserCreationField.StudentIdValidBy] = x => x.Pages.Registration.StudentIdValidBy,
            [UserCreationField.SocialSecurityNumber] = x => x.Pages.Registration.SocialSecurityNumber
        };

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Inject] private ILocalizationService localization { get; set; }
        [Inject] private IUserService userService { get; set; }
        [Inject] private IUserCreationPackageService packageService { get; set; }
        [Inject] private IUserRoleService roleService { get; set; }
        [Inject] private IUserRelationshipTypeService relationshipTypeService { get; set; }
        [Inject] private IModelPluginContainer modelPluginContainer { get; set; }
        [Inject] private PopupService popupService { get; set; }
        [Inject] private IConfiguration config { get; set; }

        /// <summary>
        /// Filled and emptied by the CreateUserRelationships children through
        /// RegisterRelationshipComponent and UnRegisterRelationshipComponent; Save reads whatever
        /// relationships they hold at that moment.
        /// </summary>
        private readonly List<CreateUserRelationships> relationshipComponents = new();
        private List<UserCreationPackage> packages = new();
        private List<UserRole> roles = new();
        private List<UserRelationshipType> relationshipTypes = new();
        private IReadOnlyList<UIDialogFormFieldPluginBase<UserCreationPackage>> packagePlugins = new List<UIDialogFormFieldPluginBase<UserCreationPackage>>();
        private int selectedPackageId;
        private UserCreationPackage? selectedPackage;
        /// <summary>
        /// Required fields come first, then optional ones, each in the package's order; a name
        /// listed in both package lists appears twice.
        /// </summary>
        private List<(UserCreationField Field, bool Required)> packageFields = new();
        private readonly CreateUser createUser = new();
        private UserRegistration registration = new();
        /// <summary>
        /// A set, so a role picked twice is kept once.
        /// </summary>
        private IEnumerable<string> selectedRoles = new HashSet<string>();
        private List<string> errors = new();
        private MudForm createUserForm;
        private CreateUserValidator createUserValidator;
        private UserCreationValidator userCreationValidator;
        private bool isLoading;

        protected override async Task OnInitializedAsync()
        {
            var settings = config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>();
            createUserValidator = new CreateUserValidator(localization, settings);
            userCreationValidator = new UserCreationValidator(localization, settings);
            // A null result from the plugin query falls back to an empty list, so later code never
            // sees null.
            packagePlugins = UIPluginContainer.QueryUIPlugin<UserCreationPackage, UIDialogFormFieldPluginBase<UserCreationPackage>>()
                ?? new List<UIDialogFormFieldPluginBase<UserCreationPackage>>();

            // Only the packages valid today are offered.
            var now = DateTime.UtcNow;
            // Keeps packages with ValidFrom <= now and ValidTo >= now, both compared with the UTC
            // time taken once above.
            packages = await packageService.Get(new QueryObject()
                .AddFilter(nameof(UserCreationPackage.ValidFrom), now, FilterType.LowerOrEqual, false)
                .AddFilter(nameof(UserCreationPackage.ValidTo), now, FilterType.GreaterOrEqual, false));
            foreach (var plugin in modelPluginContainer.QueryModelPlugin<UserCreationPackage>())
                await plugin.AddPluginDataToModel(packages);
            // Runs after the package plugins, over the relationship packages of every loaded
            // package flattened into one sequence.
            foreach (var plugin in modelPluginContainer.QueryModelPlugin<UserCreationRelationshipPackage>())
                await plugin.AddPluginDataToModel(packages.SelectMany(x => x.Relationships));

            // Kept for RoleName, which turns a role identifier into its localized name.
            roles = await roleService.Get();
            relationshipTypes = await relationshipTypeService.Get(new QueryObject());
        }

        internal void RegisterRelationshipComponent(CreateUserRelationships component) => relationshipComponents.Add(component);

        internal void UnRegisterRelationshipComponent(CreateUserRelationships component) => relationshipComponents.Remove(component);

        /// <summary>
        /// A new package starts a new registration: its required text fields start empty, so the
        /// validator checks them.
        /// </summary>
        private void SelectPackage(int packageId)
        {
            selectedPackageId = packageId;
            // An id that matches no loaded package leaves selectedPackage null, which Save treats
            // as the plain, package-less path.
            selectedPackage = packages.FirstOrDefault(x => x.EntryId == packageId);
            // Roles picked for the previous package are dropped so they are not carried into the
            // new registration.
            selectedRoles = new HashSet<string>();
            errors = new List<string>();
            // Without a package, AskForPassword is null.
            registration = new UserRegistration { AskForPassword = selectedPackage?.AskForPassword };
            // Unknown names and fields that have no label are dropped by ParseFields.
            packageFields = ParseFields(selectedPackage?.RequiredCreationFields, true)
                .Concat(ParseFields(selectedPackage?.OptionalCreationFields, false))
                .ToList();
            // For RequiredCreationFields ["Name", "BirthDate"] this gives
            // RequiredRegistrationFields { Name: "", BirthDate: null }.
            foreach (var (field, _) in packageFields.Where(x => x.Required))
                registration.RequiredRegistrationFields[field] = DateFields.Contains(field) ? null : string.Empty;
        }

        /// <summary>
        /// Enum.TryParse also accepts numeric strings, and the FieldLabels check then removes any
        /// value without a label. For ["Email", "Nope"], only Email is kept; an address field
        /// parses but is dropped because it has no label.
        /// </summary>
        private static IEnumerable<(UserCreationField, bool)> ParseFields(IEnumerable<string>? names, bool required) =>
            (names ?? Enumerable.Empty<string>())
                .Select(x => Enum.TryParse<UserCreationField>(x, out var field) ? field : (UserCreationField?)null)
                .Where(x => x.HasValue && FieldLabels.ContainsKey(x.Value))
                .Select(x => (x!.Value, required));

        /// <summary>
        /// A field not yet set returns null.
        /// </summary>
        private object? GetField(UserCreationField field, bool required) =>
            (required ? registration.RequiredRegistrationFields : registration.OptionalRegistrationFields).GetValueOrDefault(field);

        /// <summary>
        /// An optional field that is cleared leaves the registration, so that it is not checked.
        /// </summary>
        private void SetField(UserCreationField field, bool required, object? value)
        {
            // Required fields keep their key, and clearing one writes back the blank value: "" for
            // text, null for dates. Clearing the optional Email field instead removes its key.
            if (required)
                registration.RequiredRegistrationFields[field] = value ?? (DateFields.Contains(field) ? null : string.Empty);
            else if (value is null or "")
                registration.OptionalRegistrationFields.Remove(field);
            else
                registration.OptionalRegistrationFields[field] = value;
        }

        /// <summary>
        /// The indexer throws for a field with no label; fields reach here only after ParseFields
        /// has kept those that have one.
        /// </summary>
        private string FieldLabel(UserCreationField field) => localization.GetString(FieldLabels[field]);

        /// <summary>
        /// When no loaded role has the identifier, the name is null and the identifier itself is
        /// passed as the default.
        /// </summary>
        private string RoleName(string identifier) =>
            localization.GetStringOrDefault(roles.FirstOrDefault(x => x.Identifier == identifier)?.Name, identifier);

        private async Task Save()
        {
            // Errors from the previous attempt are cleared on every save.
            errors = new List<string>();
            if (selectedPackage == null)
            {
                await CreatePlainUser();
                return;
            }

            // Package roles come first, and Union removes duplicates: package ["patient"] plus
            // picked {"patient", "student"} gives ["patient", "student"].
            registration.Roles = (selectedPackage.Roles ?? new List<string>()).Union(selectedRoles).ToList();
            // Gathers the relationships from every registered component into one list.
            registration.CreateRelationships = relationshipComponents.SelectMany(x => x.CreatedRelationships).ToList();
            var validation = await userCreationValidator.ValidateAsync(registration);
            if (!validation.IsValid)
            {
                // Distinct keeps a message that several rules raise from being listed more than
                // once.
                errors = validation.Errors.Select(x => x.ErrorMessage).Distinct().ToList();
                return;
            }

            isLoading = true;
            // A null result means the registration failed and the dialog stays open; an empty
            // string means the user was created without a generated password.
            var password = await userService.RegisterUser(selectedPackage, registration,
                result => DefaultErrorProvider.ShowDefaultCreateSuccessMessage(result, popupService));
            isLoading = false;
            if (password == null)
                return;

            // Renders the cleared isLoading before the awaited password dialog opens.
            StateHasChanged();

            // Awaited, so this dialog closes only after the new password dialog is dismissed.
            if (password.Length > 0)
                await popupService.ShowDialog<NewPasswordDialog>(parameters: new Dictionary<string, object> { { nameof(NewPasswordDialog.NewPassword), password } });
            MudDialog.Close(DialogResult.Ok(true));
        }

        private async Task CreatePlainUser()
        {
            // Validates the account fields bound to createUserForm; the package fields play no
            // part in this path.
            await createUserForm.Validate();
            if (!createUserForm.IsValid)
            {
                popupService.ShowToast<CoreLanguageModel>(ToastType.Error, x => x.General.FormValidationErrorMessage);
                return;
            }

            isLoading = true;
            // The plain path sends only the roles the user picked, since there is no package to
            // add roles.
            var user = await userService.CreateUser(createUser, selectedRoles.ToList(),
                result => DefaultErrorProvider.ShowDefaultCreateSuccessMessage(result, popupService));
            isLoading = false;
            // A null user leaves the dialog open.
            if (user != null)
                MudDialog.Close(DialogResult.Ok(true));
        }

        private void Cancel() => MudDialog.Cancel();
    }
}
