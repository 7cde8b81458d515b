using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Models.User.Profile.MedicalProfileElements;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.UI;
using Velranex.Core.Shared.User;
using Velranex.Core.Validators.User.Profile;
using Velranex.Core.Validators.User.Profile.Eeszt;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Components.Profile
{
    /// <summary>
    /// Edits the cascaded "UserProfile" in place, one tab per part: personal data (with the
    /// cascaded notification preferences), medical history, health-professional data and EESZT
    /// data. With the toolbar buttons it saves the profile and the preferences itself; a host
    /// without them (ProfileFormDialog) calls Validate and GetUserProfileData and saves.
    /// </summary>
    public partial class ProfileForm : UiElement
    {
        private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

        private PersonalProfileForm? personalProfileForm;
        private HealthProfessionalProfileForm? healthProfessionalProfileForm;
        private EesztProfileForm? eesztProfileForm;

        private PersonalProfileValidator personalProfileValidator = null!;
        private AddressValidator addressValidator = null!;
        private EesztProfileValidator eesztProfileValidator = null!;

        private bool isLoading;

        [CascadingParameter(Name = "UserProfile")]
        public UserProfile? UserProfile { get; set; }

        [CascadingParameter(Name = "NotificationPreferences")]
        public NotificationSettings? NotificationPreferences { get; set; }

        [Parameter] public bool IsOwnProfile { get; set; }

        [Parameter] public bool ReadOnly { get; set; }

        /// <summary>
        /// Shows the Save button above the tabs (when the scope allows editing).
        /// </summary>
        [Parameter] public bool ShowToolbarActionButtons { get; set; } = true;

        [Inject] private IUserService userService { get; set; } = null!;

        [Inject] private PopupService popupService { get; set; } = null!;

        [Inject] private ILocalizationService localization { get; set; } = null!;

        [Inject] private IConfiguration config { get; set; } = null!;

        public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<CoreUiSettingsModel>(x => IsOwnProfile ? x?.Users?.OwnProfile : x?.Users?.OthersProfile);

        private bool CanEdit => IsOperationAvailable<CoreUiSettingsModel>(
            x => (IsOwnProfile ? x.Users?.OwnProfile : x.Users?.OthersProfile)?.Operations, UiOperation.Edit);

        protected override void OnInitialized()
        {
            base.OnInitialized();

            personalProfileValidator = new PersonalProfileValidator(localization, config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>());
            addressValidator = new AddressValidator(localization);
            eesztProfileValidator = new EesztProfileValidator(localization);
        }

        /// <summary>
        /// The bubble lists add into the list they are given, so each medical list and the EESZT
        /// organisation units must exist.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (UserProfile?.EesztProfile is { } eeszt)
                eeszt.OrganizationUnits ??= new List<EesztOrganizationAndUnit>();

            if (UserProfile?.MedicalProfile is { } medical)
            {
                medical.ChronicDisease ??= new List<DiseaseDiagnosis>();
                medical.PreviousDisease ??= new List<DiseaseDiagnosis>();
                medical.ChilhoodDisease ??= new List<DiseaseDiagnosis>();
                medical.LongtermMedication ??= new List<Medicine>();
                medical.Allergy ??= new List<Allergy>();
                medical.DrugSensitivity ??= new List<DrugSensitivity>();
                medical.PreviousProcedure ??= new List<Procedure>();
                medical.Implant ??= new List<Implant>();
                medical.Vaccination ??= new List<Vaccination>();
                medical.Pregnancy ??= new List<Pregnancy>();
                medical.FamilyAnamnesis ??= new List<FamilyAnamnesis>();
            }
        }

        /// <summary>
        /// Checks every part of the profile with its validator: the personal data, its addresses,
        /// the institution address and the EESZT data (whose form then shows its messages).
        /// </summary>
        public async Task<bool> Validate()
        {
            if (UserProfile?.PersonalProfile is not { } personal)
                return false;

            var valid = (await personalProfileValidator.ValidateAsync(personal)).IsValid;

            foreach (var address in new[] { personal.PersonalContact?.Address, personal.EmergencyContact?.Address, UserProfile.HealthProfessionalProfile?.Address })
            {
                if (address != null)
                    valid &= (await addressValidator.ValidateAsync(address)).IsValid;
            }

            if (UserProfile.EesztProfile != null)
            {
                valid &= (await eesztProfileValidator.ValidateAsync(UserProfile.EesztProfile)).IsValid;
                if (eesztProfileForm != null)
                    await eesztProfileForm.Validate();
            }

            StateHasChanged();
            return valid;
        }

        /// <summary>
        /// The edited profile; the forms write into the cascaded object.
        /// </summary>
        public UserProfile GetUserProfileData() => UserProfile!;

        private async Task Save()
        {
            if (!await Validate())
            {
                popupService.ShowToast(new ToastSettings
                {
                    Type = ToastType.Error,
                    Message = localization.GetString<CoreLanguageModel>(x => x.General.FormValidationErrorMessage)
                });
                return;
            }

            isLoading = true;
            var profile = GetUserProfileData();
            await userService.UpdateUserProfile(profile.EntryId, null, profile, response => DefaultErrorProvider.ShowDefaultEditSuccessMessage(response, popupService));
            await userService.SetNotificationPreferences(profile.EntryId, NotificationPreferences);
            isLoading = false;
        }

        private static string DiseaseText(DiseaseDiagnosis disease)
            => string.IsNullOrEmpty(disease.IcdCode) ? disease.Name : $"[{disease.IcdCode}] {disease.Name}";
    }
}
