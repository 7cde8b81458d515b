/*
 * Shows an editable form for one prescription patient and writes every edit straight into the
 * bound Data object. On initialization it loads the identifier-type and sex lists, resolves the
 * stored nationality and address country into full country records, and, when Data carries a
 * PatientId, pulls that user's profile to fill the fields. Picking a patient in the user selector
 * runs the same path, from selection to profile to Data. Several private wrapper properties turn
 * the picked list records into CodeNamePair values on Data and back again. The parent hears about
 * changes through DataChanged only when the address is removed or the patient selection is
 * cleared.
 */
#nullable disable
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases.Eeszt;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.Mdp;
using Velranex.Prescription.Validators;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using System.Linq.Expressions;
using System.Text;

namespace Velranex.Prescription.Views.Components.Common
{
    public class PatientData : FendaRaComponentBase
    {
        [Inject]
        private IConfiguration config { get; set; }

        [Inject]
        private ILocalizationService localizationService { get; set; }

        [Inject]
        private IBaseService baseService { get; set; }

        [Inject]
        private PopupService popupService { get; set; }

        [CascadingParameter(Name = "MudFormRef")]
        public MudForm MudFormRef { get; set; }

        [Inject]
        private IUserService userService { get; set; }

        /// <summary>
        /// Raised only by RemoveAdress and by clearing the selected patient. All other edits change
        /// the Data instance in place without raising it, so a parent that needs the current values
        /// should read them from the object it passed in.
        /// </summary>
        [Parameter]
        public EventCallback<Models.Mdp.Patient> DataChanged { get; set; }

        /// <summary>
        /// OnInitializedAsync and BuildRenderTree read members of Data without a null check, so the
        /// parent must supply an instance before the first render.
        /// </summary>
        [Parameter]
        public Models.Mdp.Patient Data { get; set; }

        /// <summary>
        /// When true, inputs are disabled or read-only, the filled variant is used, the add and
        /// remove address buttons are hidden, and form validation is replaced by a function that
        /// always returns true.
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// When false, choosing or loading a patient still sets selectedPatient, but the profile is
        /// not copied into Data. The patient selector is then disabled.
        /// </summary>
        [Parameter]
        public bool RefreshPatientDataFromUserProfile { get; set; } = true;

        /// <summary>
        /// Returns null instead of zero so that an empty error list yields no count. With three
        /// entries in Errors it yields 3, and with none it yields null.
        /// </summary>
        public int? ErrorCount =>
            GetErrors().Equals(0)
                ? null
                : GetErrors();

        /// <summary>
        /// Two-way bound to the MudForm's Errors, so it holds the messages from the latest
        /// validation pass.
        /// </summary>
        [Parameter]
        public string[] Errors { get; set; } = new string[] { };

        /// <summary>
        /// Filled by LoadBases and used both as autocomplete items and as the lookup source for
        /// RefreshPatient. The empty initial value lets the getters and a render that happens
        /// before loading finishes work against an empty list instead of null.
        /// </summary>
        private List<EesztPatientIdentifierType> identifierTypeList = new();
        private List<EesztSex> sexList = new();

        /// <summary>
        /// Controls which user properties the patient selector shows in its search results. It is
        /// set once during initialization.
        /// </summary>
        private List<UserDisplayProperty> patientDisplayProperties;

        /// <summary>
        /// Captured from the component reference at the end of BuildRenderTree. It stays null until
        /// the first render completes, so every call on it uses the null-conditional operator.
        /// </summary>
        private MudForm patientForm;

        /// <summary>
        /// The user shown in the patient selector. It is set both by ID-based loading and by
        /// selection, whatever RefreshPatientDataFromUserProfile says.
        /// </summary>
        private UserBaseData selectedPatient;

        /// <summary>
        /// Built in OnInitializedAsync from the configuration section. Its ValidateValue is handed
        /// to the form as the validation function unless ReadOnly is true.
        /// </summary>
        private PatientDataValidator patientDataValidator;

        /// <summary>
        /// Backing field for SelectedNationality. RefreshSelectedPatient clears it directly when
        /// the selection is cleared.
        /// </summary>
        private EesztCountry selectedNationality;

        /// <summary>
        /// Backing field for SelectedCountry. RefreshPatient and RemoveAdress reset it so that a
        /// previous patient's country is not shown for a new address.
        /// </summary>
        private EesztCountry selectedCountry;

        private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";

        private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

        /// <summary>
        /// Caps each country and citizenship autocomplete search at this many records, whatever the
        /// filter text is.
        /// </summary>
        private const int DATA_COUNT_HARDLIMIT = 10;

        private const string CONFIG_VALIDATORS_SECTION_NAME = "Validators";

        /// <summary>
        /// Maps Data.BirthDate, which is not nullable, to the nullable value the date picker
        /// expects. A default value, which equals the DateTime.MinValue that RefreshPatient writes
        /// for a missing birthday, reads as null so the picker shows an empty field. Clearing the
        /// picker writes the default value back.
        /// </summary>
        private DateTime? BirthDate
        {
            get => Data.BirthDate.Equals(default) ? null : Data.BirthDate;
            set => Data.BirthDate = value.GetValueOrDefault();
        }

        private bool isLoading;

        /// <summary>
        /// Creates an empty address so that the address inputs render, then validates the cascading
        /// parent form so that the new required fields show their state. It does nothing when Data
        /// is null.
        /// </summary>
        public void AddAdress()
        {
            if (Data is null)
            {
                return;
            }

            Data.Address = new Models.Mdp.Address();
            MudFormRef?.Validate();
        }

        /// <summary>
        /// SelectedCountry must be cleared before Address is set to null, because its setter
        /// returns early when Address is null. Reversing the order would leave the old country in
        /// the backing field, and it would reappear after adding a new address.
        /// </summary>
        public void RemoveAdress()
        {
            SelectedCountry = null;
            Data.Address = null;
            DataChanged.InvokeAsync(Data);
        }

        /// <summary>
        /// The steps run in a fixed order. The lookup lists load first because RefreshPatient
        /// searches them. The stored nationality and country are resolved next. The profile refresh
        /// runs last, so its values replace the stored ones when RefreshPatientDataFromUserProfile
        /// is true. isLoading drives the PageLoad indicator, which is visible because Blazor
        /// renders once the first await yields.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;

            patientDisplayProperties = new()
            {
                UserDisplayProperty.Code,
                UserDisplayProperty.Name
            };

            // Binds the configuration section named by the constant to ValidatorsSettings and
            // passes it with the localization service to the validator.
            ValidatorsSettings validatorsSettings = config.GetSection(CONFIG_VALIDATORS_SECTION_NAME).Get<ValidatorsSettings>();
            patientDataValidator = new PatientDataValidator(localizationService, validatorsSettings);

            await LoadBases();

            await GetUserNationalityAndCountry();

            // Zero means no patient is linked, so the form keeps whatever Data already holds.
            if (Data.PatientId != 0)
            {
                await RefreshSelectedPatientBasedId(Data.PatientId);
            }

            isLoading = false;
        }

        /// <summary>
        /// Loads the user by ID and then follows the same path as a selector pick. When no user is
        /// found, the selector and Data are left unchanged.
        /// </summary>
        private async Task RefreshSelectedPatientBasedId(int userId)
        {
            UserBaseData user = await userService.GetUserBaseDataById(userId);

            if (user is null)
            {
                return;
            }

            selectedPatient = user;
            await RefreshSelectedPatient(user);
        }

        /// <summary>
        /// Looks up users by social security number and takes the first match. An empty or null
        /// number, or no match, returns without touching the selector or Data.
        /// </summary>
        public async Task RefreshSelectedPatientBasedSsn(string ssn)
        {
            if (string.IsNullOrEmpty(ssn))
            {
                return;
            }

            QueryObject query = QueryObject.CreateNew()
                .AddFilter(UserBaseData.SSN_QUERY, ssn);

            UserBaseData user = (await userService.GetUserBaseData(query)).FirstOrDefault();

            if (user is null)
            {
                return;
            }

            await RefreshSelectedPatient(user);
        }

        /// <summary>
        /// Handles both selector changes and programmatic loads. A null user resets Data. Otherwise
        /// the full profile is fetched by EntryId and copied into Data only when
        /// RefreshPatientDataFromUserProfile is true.
        /// </summary>
        private async Task RefreshSelectedPatient(UserBaseData selectedUser)
        {
            selectedPatient = selectedUser;

            if (selectedUser is null)
            {
                // This replaces the instance that was passed in through the Data parameter.
                // DataChanged is raised so that the parent takes over the new reference.
                Data = new Models.Mdp.Patient();
                // The backing field is cleared directly because the fresh Data has no nationality
                // to write.
                selectedNationality = null;
                await DataChanged.InvokeAsync(Data);
                StateHasChanged();
                // Validation runs after StateHasChanged so that the required fields of the empty
                // model are flagged.
                patientForm?.Validate();
                return;
            }

            UserProfile user = await userService.GetUserProfile(selectedUser.EntryId);

            // A missing profile leaves Data as it was, even though selectedPatient already points
            // to the new user.
            if (user is null)
            {
                return;
            }

            if (RefreshPatientDataFromUserProfile)
            {
                await RefreshPatient(user);
            }
        }

        /// <summary>
        /// Copies profile values into Data and then resolves the related lookup records, so the
        /// autocompletes show records from the lists and from the base service. Fields the profile
        /// has no value for keep their existing content, except for the address and BirthDate,
        /// which are always overwritten.
        /// </summary>
        private async Task RefreshPatient(UserProfile user)
        {
            // Guards against a parent that has cleared Data since initialization, so the
            // assignments below have an object to write to.
            Data ??= new Models.Mdp.Patient();

            Data.PatientId = user.EntryId;
            // A missing birthday is stored as DateTime.MinValue, which the BirthDate wrapper then
            // shows as empty.
            Data.BirthDate = user.PersonalProfile.Birthday ?? DateTime.MinValue;
            Data.FullName = user.PersonalProfile.Name;
            Data.Phone = user.PersonalProfile.PersonalContact?.Phone;

            // The identifier type is set only when the profile has a social security number, by
            // taking the list entry whose code is "1". When no entry has that code, the setter
            // receives null and stores an empty CodeNamePair.
            if (user.PersonalProfile.SocialSecurityNumber != null)
            {
                PatientIdentifierType = identifierTypeList.FirstOrDefault(x => x.Code == "1");
                Data.PatientIdentifierValue = user.PersonalProfile.SocialSecurityNumber;
            }

            // Female maps to the sex record with EntryId 1 and Male to EntryId 2. Any other Sex
            // value leaves Data.Gender unchanged.
            switch (user.PersonalProfile.Sex)
            {
                case Sex.Female:
                    SelectedSex = sexList.FirstOrDefault(s => s.EntryId == 1);
                    break;
                case Sex.Male:
                    SelectedSex = sexList.FirstOrDefault(s => s.EntryId == 2);
                    break;
            }
            

            // A new address object is always created, even when the profile has no contact or
            // address, in which case all three fields are null. It must exist before
            // SelectedCountry is set below, because that setter ignores a null address.
            Data.Address = new Models.Mdp.Address()
            {
                PostalCode = user.PersonalProfile.PersonalContact?.Address?.ZipCode,
                StreetAddress = BuildPatientStreetAddress(user),
                City = user.PersonalProfile.PersonalContact?.Address?.City
            };
            // Resets the backing field without touching Data.Address.Country. A profile without a
            // country therefore leaves the picker empty rather than showing the previous patient's
            // country.
            selectedCountry = null;

            // The profile stores the country as an Alpha3 code, so it is matched against that
            // column. The first result, or null when nothing matches, goes through the setter,
            // which writes the CodeNamePair into the new address.
            if (user.PersonalProfile.PersonalContact?.Address != null && user.PersonalProfile.PersonalContact.Address.Country != null)
            {
                QueryObject queryObject = new QueryObject()
                    .AddFilter("Alpha3", user.PersonalProfile.PersonalContact.Address.Country);

                List<EesztCountry> countries =
                    await baseService.GetBase<EesztCountry>(queryObject);

                SelectedCountry = countries.FirstOrDefault();
            }

            // Nationality is also matched by Alpha3. Unlike the country, its backing field is not
            // reset first, so when the profile has no nationality the earlier selection stays.
            if (user.PersonalProfile.Nationality != null)
            {
                QueryObject queryObject = new QueryObject()
                    .AddFilter("Alpha3", user.PersonalProfile.Nationality);

                List<EesztCountry> nationalities =
                    await baseService.GetBase<EesztCountry>(queryObject);

                SelectedNationality = nationalities.FirstOrDefault();
            }

            // A re-render is forced because this method can be reached from the selector callback
            // after several awaits. The form is then validated against the newly filled values.
            StateHasChanged();
            patientForm?.Validate();
        }

        /// <summary>
        /// Joins the street, the building and an optional sub-building with single spaces. For
        /// example, Street "Main", Building "5" and SubBuilding "2" give "Main 5 2", and a null
        /// SubBuilding gives "Main 5". The building part is always appended, so a null Building
        /// still adds a trailing space. It returns null when the contact or the address is missing.
        /// </summary>
        private string BuildPatientStreetAddress(UserProfile user)
        {
            if (user.PersonalProfile.PersonalContact is null || user.PersonalProfile.PersonalContact.Address is null)
            {
                return null;
            }

            StringBuilder streetAddressBuilder = new StringBuilder();

            streetAddressBuilder.Append(user.PersonalProfile.PersonalContact.Address.Street);
            streetAddressBuilder.Append($" {user.PersonalProfile.PersonalContact.Address.Building}");

            if (user.PersonalProfile.PersonalContact.Address.SubBuilding != null)
            {
                streetAddressBuilder.Append($" {user.PersonalProfile.PersonalContact.Address.SubBuilding}");
            }

            return streetAddressBuilder.ToString();
        }

        /// <summary>
        /// Data stores nationality and country as CodeNamePair values, while the autocompletes bind
        /// to EesztCountry records. This method fetches the records by EntryId and assigns them
        /// through the setters, which also rebuild the CodeNamePair with the current localized
        /// name.
        /// </summary>
        private async Task GetUserNationalityAndCountry()
        {
            if (Data.Nationality is not null)
            {
                QueryObject nationalityQuery = new QueryObject()
                    .AddFilter(nameof(EntityBase.EntryId), Data.Nationality.Id);

                List<EesztCountry> nationalities =
                    await baseService.GetBase<EesztCountry>(nationalityQuery);

                // When the lookup finds nothing, FirstOrDefault yields null and the setter clears
                // Data.Nationality.
                SelectedNationality = nationalities.FirstOrDefault();
            }

            // Both the address and its country must exist. When the lookup finds nothing, the
            // setter clears Data.Address.Country.
            if (Data.Address is not null && Data.Address.Country is not null)
            {
                QueryObject countryQuery = new QueryObject()
                    .AddFilter(nameof(EntityBase.EntryId), Data.Address.Country.Id);

                List<EesztCountry> countries =
                    await baseService.GetBase<EesztCountry>(countryQuery);

                SelectedCountry = countries.FirstOrDefault();
            }
        }

        /// <summary>
        /// One query object sorted by Name is reused for both lists, so each comes back in name
        /// order.
        /// </summary>
        private async Task LoadBases()
        {
            QueryObject query = new();
            query.AddOrder(nameof(NamedEntity.Name));

            identifierTypeList = await baseService.GetBase<EesztPatientIdentifierType>(query);

            sexList = await baseService.GetBase<EesztSex>(query);
        }


        /// <summary>
        /// The getter finds the list entry whose Code matches Data.Gender.Code and returns null
        /// while Data, the gender or the list is missing. Clearing the picker stores an empty
        /// CodeNamePair, not null. A picked value stores its code, its EntryId as Id and its
        /// localized name.
        /// </summary>
        private EesztSex SelectedSex
        {
            get
            {
                if (Data is null || Data.Gender is null || sexList is null)
                {
                    return null;
                }

                return sexList.FirstOrDefault(x => x.Code == Data.Gender.Code);
            }
            set
            {
                if (Data is null) { return; }

                if (value is null)
                {
                    Data.Gender = new CodeNamePair();
                }
                else
                {
                    Data.Gender = new CodeNamePair
                    {
                        Code = value.Code,
                        Id = value.EntryId,
                        Name = localizationService.GetString(value.Name)
                    };
                }
            }
        }

        /// <summary>
        /// Keeps the picked record in the backing field so the autocomplete can show it, and
        /// mirrors it into Data.Nationality as a CodeNamePair with a localized name. Null clears
        /// Data.Nationality. When Data is null, neither the field nor Data changes.
        /// </summary>
        private EesztCountry SelectedNationality
        {
            get => selectedNationality;
            set
            {
                if (Data is null)
                {
                    return;
                }

                selectedNationality = value;
                Data.Nationality = selectedNationality is null
                    ? null
                    : new CodeNamePair()
                    {
                        Code = selectedNationality.Code,
                        Id = selectedNationality.EntryId,
                        Name = localizationService.GetString(selectedNationality.Name)
                    };
            }
        }

        /// <summary>
        /// Works like SelectedNationality, but writes Data.Address.Country. It is ignored while
        /// Data or Data.Address is null, so callers that create an address must do so before
        /// setting it.
        /// </summary>
        private EesztCountry SelectedCountry
        {
            get => selectedCountry;
            set
            {
                if (Data is null || Data.Address is null)
                {
                    return;
                }

                selectedCountry = value;
                Data.Address.Country = selectedCountry is null
                    ? null
                    : new CodeNamePair()
                    {
                        Code = selectedCountry.Code,
                        Id = selectedCountry.EntryId,
                        Name = localizationService.GetString(selectedCountry.Name)
                    };
            }
        }

        /// <summary>
        /// Matches Data.PatientIdentifierType to a list entry by Code for display. The setter
        /// stores an empty CodeNamePair for null and the code, EntryId and localized name
        /// otherwise, the same way SelectedSex does.
        /// </summary>
        private EesztPatientIdentifierType PatientIdentifierType
        {
            get
            {
                if (Data is null || Data.PatientIdentifierType is null || identifierTypeList is null)
                {
                    return null;
                }

                return identifierTypeList.FirstOrDefault(x => x.Code == Data.PatientIdentifierType.Code);
            }

            set
            {
                if (Data is null) { return; }

                Data.PatientIdentifierType = value is null
                    ? new CodeNamePair()
                    : new CodeNamePair
                    {
                        Code = value.Code,
                        Id = value.EntryId,
                        Name = localizationService.GetString(value.Name)
                    };
            }
        }

        private int GetErrors() => Errors.Length;

        /// <summary>
        /// Serves the address country autocomplete. Non-empty text filters on the name field for
        /// the current UI language, built as "Name." plus its two-letter code, for example
        /// "Name.en". Empty text returns the first ten countries unfiltered.
        /// </summary>
        private async Task<IEnumerable<EesztCountry>> SearchingCountry(string filterValue)
        {
            QueryObject queryObject = new QueryObject()
                .AddLimit(DATA_COUNT_HARDLIMIT);

            if (!string.IsNullOrEmpty(filterValue))
            {
                queryObject
                    .AddFilter($"Name.{localizationService.ChoseLanguage().TwoLetterISOLanguageName}", filterValue);
            }

            return await baseService.GetBase<EesztCountry>(queryObject);
        }

        /// <summary>
        /// Serves the nationality autocomplete. Its filter uses a Contains match on
        /// CitizenshipName, so partial text matches anywhere in that name. Empty text returns up to
        /// ten countries unfiltered.
        /// </summary>
        private async Task<IEnumerable<EesztCountry>> SearchingCitizenship(string filterValue)
        {
            QueryObject queryObject = new QueryObject()
                 .AddLimit(DATA_COUNT_HARDLIMIT);

            if (!string.IsNullOrEmpty(filterValue))
            {
                queryObject.AddFilter(nameof(EesztCountry.CitizenshipName), filterValue, FilterType.Contains);
            }

            return await baseService.GetBase<EesztCountry>(queryObject);
        }

        /// <summary>
        /// Builds the whole form by hand. The sequence numbers are fixed per source position and
        /// stay distinct across the conditional address branches, which lets the renderer diff
        /// correctly when those branches appear or disappear. Every value binding reads through the
        /// wrapper properties or Data, and every change callback writes back through them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The localized required-field message is looked up once per render and reused by
            // every required input below.
            string mustBeFilled = localizationService.GetString<CoreLanguageModel>(x => x.General.MustBeFilled);
            Variant inputVariant = ReadOnly ? Variant.Filled : Variant.Outlined;

            builder.OpenComponent<MudForm>(0);
            // In read-only mode the form gets a function that always returns true, so no field
            // reports errors. Otherwise each field value goes through the validator's
            // ValidateValue.
            builder.AddAttribute(1, "Validation", ReadOnly
                ? (object)new Func<Models.Mdp.Patient, bool>(x => true)
                : new Func<object, string, Task<IEnumerable<string>>>(patientDataValidator.ValidateValue));
            // A delay of zero makes validation run on every change instead of waiting for a pause
            // in typing.
            builder.AddAttribute(2, "ValidationDelay", 0);
            builder.AddAttribute(3, "Model", Data);
            builder.AddAttribute(4, "Errors", Errors);
            // Captures the form's error list into Errors, which also feeds ErrorCount.
            builder.AddAttribute(5, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, value => Errors = value));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.OpenComponent<MudCard>(7);
                formBuilder.AddAttribute(8, "Elevation", 0);
                formBuilder.AddAttribute(9, "Class", "mt-3");
                formBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(cardBuilder =>
                {
                    cardBuilder.OpenComponent<MudCardContent>(11);
                    cardBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(contentBuilder =>
                    {
                        // Shows the loading indicator while initialization is still running, and
                        // isLoading is bound two-way.
                        contentBuilder.OpenComponent<PageLoad>(13);
                        contentBuilder.AddAttribute(14, "IsLoading", isLoading);
                        contentBuilder.AddAttribute(15, "IsLoadingChanged", EventCallback.Factory.Create<bool>(this, value => isLoading = value));
                        contentBuilder.CloseComponent();

                        contentBuilder.OpenComponent<MudGrid>(17);
                        contentBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(gridBuilder =>
                        {
                            gridBuilder.OpenComponent<MudItem>(19);
                            gridBuilder.AddAttribute(20, "xs", 12);
                            gridBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // Both picking and clearing a user go to RefreshSelectedPatient.
                                // Clearing passes null, which replaces Data with an empty patient.
                                itemBuilder.OpenComponent<VelranexUserSelector>(22);
                                itemBuilder.AddAttribute(23, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.SelectedPatient));
                                itemBuilder.AddAttribute(24, "Required", !ReadOnly);
                                // Also disabled when profile refresh is off, since a pick would
                                // then change only the selector and not the data.
                                itemBuilder.AddAttribute(25, "Disabled", ReadOnly || !RefreshPatientDataFromUserProfile);
                                itemBuilder.AddAttribute(26, "SelectedUser", selectedPatient);
                                itemBuilder.AddAttribute(27, "SelectedUserChanged", EventCallback.Factory.Create<UserBaseData>(this, new Func<UserBaseData, Task>(RefreshSelectedPatient)));
                                itemBuilder.AddAttribute(28, "UserSearchDisplayProperties", patientDisplayProperties);
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(30);
                            gridBuilder.AddAttribute(31, "xs", 12);
                            gridBuilder.AddAttribute(32, "sm", 6);
                            gridBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // The identifier type picker uses the preloaded list, not a search
                                // function, and shows localized names.
                                itemBuilder.OpenComponent<Autocomplete<EesztPatientIdentifierType, EesztPatientIdentifierType>>(34);
                                itemBuilder.AddAttribute(35, "Class", "flex-1 d-fle");
                                itemBuilder.AddAttribute(36, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PatientIdentifierType));
                                itemBuilder.AddAttribute(37, "Required", !ReadOnly);
                                itemBuilder.AddAttribute(38, "Clearable", true);
                                itemBuilder.AddAttribute(39, "ToStringFunc", new Func<EesztPatientIdentifierType, string>(x => localizationService.GetString(x.Name)));
                                itemBuilder.AddAttribute(40, "Variant", inputVariant);
                                itemBuilder.AddAttribute(41, "Items", identifierTypeList);
                                itemBuilder.AddAttribute(42, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(43, "Disabled", ReadOnly);
                                itemBuilder.AddAttribute(44, "RequiredError", mustBeFilled);
                                // Read through the wrapper, so it shows the list entry that
                                // matches the stored code.
                                itemBuilder.AddAttribute(45, "SelectedValue", PatientIdentifierType);
                                itemBuilder.AddAttribute(46, "SelectedValueChanged", EventCallback.Factory.Create<EesztPatientIdentifierType>(this, value => PatientIdentifierType = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(48);
                            gridBuilder.AddAttribute(49, "xs", 12);
                            gridBuilder.AddAttribute(50, "sm", 6);
                            gridBuilder.AddAttribute(51, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudTextField<string>>(52);
                                itemBuilder.AddAttribute(53, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PatientIdentifierValue));
                                itemBuilder.AddAttribute(54, "Variant", inputVariant);
                                itemBuilder.AddAttribute(55, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(56, "ReadOnly", ReadOnly);
                                itemBuilder.AddAttribute(57, "Immediate", true);
                                itemBuilder.AddAttribute(58, "Required", !ReadOnly);
                                itemBuilder.AddAttribute(59, "RequiredError", mustBeFilled);
                                itemBuilder.AddAttribute(60, "ErrorText", mustBeFilled);
                                // The For expression links this field to
                                // Data.PatientIdentifierValue so the form's validator is asked
                                // about that property.
                                itemBuilder.AddAttribute(61, "Converter", InputConverters.StringToStingNullableConverter);
                                itemBuilder.AddAttribute(62, "For", (Expression<Func<string>>)(() => Data.PatientIdentifierValue));
                                itemBuilder.AddAttribute(63, "Value", Data.PatientIdentifierValue);
                                itemBuilder.AddAttribute(64, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.PatientIdentifierValue = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(66);
                            gridBuilder.AddAttribute(67, "xs", 12);
                            gridBuilder.AddAttribute(68, "sm", 6);
                            gridBuilder.AddAttribute(69, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // The nationality picker searches the server through
                                // SearchingCitizenship instead of using a fixed item list.
                                itemBuilder.OpenComponent<Autocomplete<EesztCountry, EesztCountry>>(70);
                                itemBuilder.AddAttribute(71, "Class", "flex-1 d-fle");
                                itemBuilder.AddAttribute(72, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.Nationality));
                                itemBuilder.AddAttribute(73, "HelperText", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.NationalityHelper));
                                itemBuilder.AddAttribute(74, "Clearable", true);
                                // Shows the citizenship name when there is one and falls back to
                                // the localized country name.
                                itemBuilder.AddAttribute(75, "ToStringFunc", new Func<EesztCountry, string>(x => x.CitizenshipName ?? localizationService.GetString(x.Name)));
                                itemBuilder.AddAttribute(76, "Variant", inputVariant);
                                itemBuilder.AddAttribute(77, "SearchFunc", new Func<string, Task<IEnumerable<EesztCountry>>>(SearchingCitizenship));
                                itemBuilder.AddAttribute(78, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(79, "Disabled", ReadOnly);
                                itemBuilder.AddAttribute(80, "SelectedValue", SelectedNationality);
                                itemBuilder.AddAttribute(81, "SelectedValueChanged", EventCallback.Factory.Create<EesztCountry>(this, value => SelectedNationality = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(83);
                            gridBuilder.AddAttribute(84, "xs", 12);
                            gridBuilder.AddAttribute(85, "sm", 6);
                            gridBuilder.AddAttribute(86, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // Binds through the BirthDate wrapper, so a stored default date
                                // appears empty and clearing the picker stores the default value.
                                itemBuilder.OpenComponent<VelranexDateTimePicker>(87);
                                itemBuilder.AddAttribute(88, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                                itemBuilder.AddAttribute(89, "LabelText", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.BirthDate));
                                itemBuilder.AddAttribute(90, "ReadOnly", ReadOnly);
                                itemBuilder.AddAttribute(91, "Clearable", !ReadOnly);
                                itemBuilder.AddAttribute(92, "Required", !ReadOnly);
                                itemBuilder.AddAttribute(93, "ErrorText", mustBeFilled);
                                itemBuilder.AddAttribute(94, "DateValue", BirthDate);
                                itemBuilder.AddAttribute(95, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => BirthDate = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(97);
                            gridBuilder.AddAttribute(98, "xs", 12);
                            gridBuilder.AddAttribute(99, "sm", 6);
                            gridBuilder.AddAttribute(100, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // The sex picker uses the preloaded list, with the same
                                // wrapper-based binding as the identifier type.
                                itemBuilder.OpenComponent<Autocomplete<EesztSex, EesztSex>>(101);
                                itemBuilder.AddAttribute(102, "Class", "flex-1 d-fle");
                                itemBuilder.AddAttribute(103, "Required", !ReadOnly);
                                itemBuilder.AddAttribute(104, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.Sex));
                                itemBuilder.AddAttribute(105, "Clearable", true);
                                itemBuilder.AddAttribute(106, "ToStringFunc", new Func<EesztSex, string>(x => localizationService.GetString(x.Name)));
                                itemBuilder.AddAttribute(107, "Variant", inputVariant);
                                itemBuilder.AddAttribute(108, "Items", sexList);
                                itemBuilder.AddAttribute(109, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(110, "Disabled", ReadOnly);
                                itemBuilder.AddAttribute(111, "RequiredError", mustBeFilled);
                                itemBuilder.AddAttribute(112, "SelectedValue", SelectedSex);
                                itemBuilder.AddAttribute(113, "SelectedValueChanged", EventCallback.Factory.Create<EesztSex>(this, value => SelectedSex = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(115);
                            gridBuilder.AddAttribute(116, "xs", 12);
                            gridBuilder.AddAttribute(117, "sm", 6);
                            gridBuilder.AddAttribute(118, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudTextField<string>>(119);
                                itemBuilder.AddAttribute(120, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.FullName));
                                itemBuilder.AddAttribute(121, "Variant", inputVariant);
                                itemBuilder.AddAttribute(122, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(123, "Converter", InputConverters.StringToStingNullableConverter);
                                itemBuilder.AddAttribute(124, "ReadOnly", ReadOnly);
                                itemBuilder.AddAttribute(125, "Value", Data.FullName);
                                itemBuilder.AddAttribute(126, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.FullName = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(128);
                            gridBuilder.AddAttribute(129, "xs", 12);
                            gridBuilder.AddAttribute(130, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudCard>(131);
                                itemBuilder.AddAttribute(132, "ChildContent", (RenderFragment)(addressCardBuilder =>
                                {
                                    addressCardBuilder.OpenComponent<MudCardHeader>(133);
                                    addressCardBuilder.AddAttribute(134, "Class", mudCardHeader);
                                    addressCardBuilder.AddAttribute(135, "CardHeaderContent", (RenderFragment)(headerBuilder =>
                                    {
                                        headerBuilder.OpenComponent<MudText>(136);
                                        headerBuilder.AddAttribute(137, "ChildContent", (RenderFragment)(textBuilder =>
                                        {
                                            textBuilder.AddContent(138, localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PatientAddress));
                                        }));
                                        headerBuilder.CloseComponent();
                                    }));
                                    addressCardBuilder.AddAttribute(139, "CardHeaderActions", (RenderFragment)(actionsBuilder =>
                                    {
                                        // Without an address, only the add button is offered, and
                                        // only when editing is allowed. With an address, only the
                                        // remove button is offered, under the same condition. In
                                        // read-only mode the header has no action.
                                        if (Data.Address is null)
                                        {
                                            if (!ReadOnly)
                                            {
                                                actionsBuilder.OpenComponent<MudIconButton>(140);
                                                actionsBuilder.AddAttribute(141, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>");
                                                // Adding an address makes Data.Address non-null,
                                                // which makes the address inputs below appear on the
                                                // next render.
                                                actionsBuilder.AddAttribute(142, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddAdress));
                                                actionsBuilder.AddAttribute(143, "Variant", Variant.Outlined);
                                                actionsBuilder.AddAttribute(144, "Color", Color.Secondary);
                                                actionsBuilder.AddAttribute(145, "Class", "mt-2 mr-2");
                                                actionsBuilder.AddAttribute(146, "Disabled", ReadOnly);
                                                actionsBuilder.CloseComponent();
                                            }
                                        }
                                        else if (!ReadOnly)
                                        {
                                            actionsBuilder.OpenComponent<MudIconButton>(147);
                                            actionsBuilder.AddAttribute(148, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
                                            // Removing clears both the country selection and
                                            // Data.Address, and tells the parent through
                                            // DataChanged.
                                            actionsBuilder.AddAttribute(149, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveAdress));
                                            actionsBuilder.AddAttribute(150, "Variant", Variant.Outlined);
                                            actionsBuilder.AddAttribute(151, "Color", Color.Secondary);
                                            actionsBuilder.AddAttribute(152, "Class", "mt-2 mr-2");
                                            actionsBuilder.AddAttribute(153, "Disabled", ReadOnly);
                                            actionsBuilder.CloseComponent();
                                        }
                                    }));
                                    addressCardBuilder.CloseComponent();

                                    // The address inputs exist only while Data.Address is set.
                                    // Their callbacks write straight into that object, so they
                                    // depend on this check.
                                    if (Data.Address is not null)
                                    {
                                        addressCardBuilder.OpenComponent<MudCardContent>(154);
                                        addressCardBuilder.AddAttribute(155, "ChildContent", (RenderFragment)(addressContentBuilder =>
                                        {
                                            addressContentBuilder.OpenComponent<MudGrid>(156);
                                            addressContentBuilder.AddAttribute(157, "ChildContent", (RenderFragment)(addressGridBuilder =>
                                            {
                                                addressGridBuilder.OpenComponent<MudItem>(158);
                                                addressGridBuilder.AddAttribute(159, "xs", 12);
                                                addressGridBuilder.AddAttribute(160, "sm", 6);
                                                addressGridBuilder.AddAttribute(161, "ChildContent", (RenderFragment)(addressItemBuilder =>
                                                {
                                                    // Binds through SelectedCountry, whose setter needs
                                                    // Data.Address. That condition always holds here
                                                    // because this block renders only when an address
                                                    // exists.
                                                    addressItemBuilder.OpenComponent<Autocomplete<EesztCountry, EesztCountry>>(162);
                                                    addressItemBuilder.AddAttribute(163, "Class", "flex-1 d-flex");
                                                    addressItemBuilder.AddAttribute(164, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.Country));
                                                    addressItemBuilder.AddAttribute(165, "Clearable", true);
                                                    addressItemBuilder.AddAttribute(166, "ToStringFunc", new Func<EesztCountry, string>(x => localizationService.GetString(x.Name)));
                                                    addressItemBuilder.AddAttribute(167, "Variant", inputVariant);
                                                    // Country search filters by the localized name for
                                                    // the current language and returns at most ten
                                                    // results.
                                                    addressItemBuilder.AddAttribute(168, "SearchFunc", new Func<string, Task<IEnumerable<EesztCountry>>>(SearchingCountry));
                                                    addressItemBuilder.AddAttribute(169, "Margin", Margin.Dense);
                                                    addressItemBuilder.AddAttribute(170, "Disabled", ReadOnly);
                                                    addressItemBuilder.AddAttribute(171, "SelectedValue", SelectedCountry);
                                                    addressItemBuilder.AddAttribute(172, "SelectedValueChanged", EventCallback.Factory.Create<EesztCountry>(this, value => SelectedCountry = value));
                                                    addressItemBuilder.CloseComponent();
                                                }));
                                                addressGridBuilder.CloseComponent();

                                                addressGridBuilder.OpenComponent<MudItem>(174);
                                                addressGridBuilder.AddAttribute(175, "xs", 12);
                                                addressGridBuilder.AddAttribute(176, "sm", 6);
                                                addressGridBuilder.AddAttribute(177, "ChildContent", (RenderFragment)(addressItemBuilder =>
                                                {
                                                    addressItemBuilder.OpenComponent<MudTextField<string>>(178);
                                                    addressItemBuilder.AddAttribute(179, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PostalCode));
                                                    addressItemBuilder.AddAttribute(180, "Required", !ReadOnly);
                                                    addressItemBuilder.AddAttribute(181, "Variant", inputVariant);
                                                    addressItemBuilder.AddAttribute(182, "Margin", Margin.Dense);
                                                    addressItemBuilder.AddAttribute(183, "ReadOnly", ReadOnly);
                                                    addressItemBuilder.AddAttribute(184, "RequiredError", mustBeFilled);
                                                    addressItemBuilder.AddAttribute(185, "Value", Data.Address.PostalCode);
                                                    addressItemBuilder.AddAttribute(186, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.Address.PostalCode = value));
                                                    addressItemBuilder.CloseComponent();
                                                }));
                                                addressGridBuilder.CloseComponent();

                                                addressGridBuilder.OpenComponent<MudItem>(188);
                                                addressGridBuilder.AddAttribute(189, "xs", 12);
                                                addressGridBuilder.AddAttribute(190, "sm", 6);
                                                addressGridBuilder.AddAttribute(191, "ChildContent", (RenderFragment)(addressItemBuilder =>
                                                {
                                                    addressItemBuilder.OpenComponent<MudTextField<string>>(192);
                                                    addressItemBuilder.AddAttribute(193, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.City));
                                                    addressItemBuilder.AddAttribute(194, "Required", !ReadOnly);
                                                    addressItemBuilder.AddAttribute(195, "Variant", inputVariant);
                                                    addressItemBuilder.AddAttribute(196, "Margin", Margin.Dense);
                                                    addressItemBuilder.AddAttribute(197, "ReadOnly", ReadOnly);
                                                    addressItemBuilder.AddAttribute(198, "RequiredError", mustBeFilled);
                                                    addressItemBuilder.AddAttribute(199, "Value", Data.Address.City);
                                                    addressItemBuilder.AddAttribute(200, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.Address.City = value));
                                                    addressItemBuilder.CloseComponent();
                                                }));
                                                addressGridBuilder.CloseComponent();

                                                addressGridBuilder.OpenComponent<MudItem>(202);
                                                addressGridBuilder.AddAttribute(203, "xs", 12);
                                                addressGridBuilder.AddAttribute(204, "sm", 6);
                                                addressGridBuilder.AddAttribute(205, "ChildContent", (RenderFragment)(addressItemBuilder =>
                                                {
                                                    addressItemBuilder.OpenComponent<MudTextField<string>>(206);
                                                    addressItemBuilder.AddAttribute(207, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.StreetAddress));
                                                    addressItemBuilder.AddAttribute(208, "Required", !ReadOnly);
                                                    addressItemBuilder.AddAttribute(209, "Variant", inputVariant);
                                                    addressItemBuilder.AddAttribute(210, "Margin", Margin.Dense);
                                                    addressItemBuilder.AddAttribute(211, "ReadOnly", ReadOnly);
                                                    addressItemBuilder.AddAttribute(212, "RequiredError", mustBeFilled);
                                                    addressItemBuilder.AddAttribute(213, "Value", Data.Address.StreetAddress);
                                                    addressItemBuilder.AddAttribute(214, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.Address.StreetAddress = value));
                                                    addressItemBuilder.CloseComponent();
                                                }));
                                                addressGridBuilder.CloseComponent();
                                            }));
                                            addressContentBuilder.CloseComponent();
                                        }));
                                        addressCardBuilder.CloseComponent();
                                    }
                                }));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(216);
                            gridBuilder.AddAttribute(217, "xs", 12);
                            gridBuilder.AddAttribute(218, "sm", 6);
                            gridBuilder.AddAttribute(219, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // Phone, EU document code and the public health fields are
                                // optional and carry no Required flag, unlike the patient
                                // identifier and address fields.
                                itemBuilder.OpenComponent<MudTextField<string>>(220);
                                itemBuilder.AddAttribute(221, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PhoneNumber));
                                itemBuilder.AddAttribute(222, "Placeholder", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PlaceholderPhoneNumber));
                                itemBuilder.AddAttribute(223, "Variant", inputVariant);
                                itemBuilder.AddAttribute(224, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(225, "Converter", InputConverters.StringToStingNullableConverter);
                                itemBuilder.AddAttribute(226, "ReadOnly", ReadOnly);
                                // Links the phone field to Data.Phone so the validator checks that
                                // property.
                                itemBuilder.AddAttribute(227, "For", (Expression<Func<string>>)(() => Data.Phone));
                                itemBuilder.AddAttribute(228, "Value", Data.Phone);
                                itemBuilder.AddAttribute(229, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.Phone = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(231);
                            gridBuilder.AddAttribute(232, "xs", 12);
                            gridBuilder.AddAttribute(233, "sm", 6);
                            gridBuilder.AddAttribute(234, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudTextField<string>>(235);
                                itemBuilder.AddAttribute(236, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.EuDocumentCode));
                                itemBuilder.AddAttribute(237, "Converter", InputConverters.StringToStingNullableConverter);
                                itemBuilder.AddAttribute(238, "Variant", inputVariant);
                                itemBuilder.AddAttribute(239, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(240, "ReadOnly", ReadOnly);
                                itemBuilder.AddAttribute(241, "Value", Data.EuDocumentCode);
                                itemBuilder.AddAttribute(242, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.EuDocumentCode = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(244);
                            gridBuilder.AddAttribute(245, "xs", 12);
                            gridBuilder.AddAttribute(246, "sm", 6);
                            gridBuilder.AddAttribute(247, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                itemBuilder.OpenComponent<MudTextField<string>>(248);
                                itemBuilder.AddAttribute(249, "Label", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PublicHealthIdentifier));
                                // The helper text appears only while a validity date for the
                                // public health identifier is set.
                                itemBuilder.AddAttribute(250, "HelperText", Data.PublicHealthIdentifierValidBy.HasValue
                                    ? localizationService.GetString<PrescriptionLanguageModel>(x => x.Dialogs.PrescriptionDialog.PrescriptionBase.EesztRequired)
                                    : null);
                                itemBuilder.AddAttribute(251, "Converter", InputConverters.StringToStingNullableConverter);
                                itemBuilder.AddAttribute(252, "Variant", inputVariant);
                                itemBuilder.AddAttribute(253, "Margin", Margin.Dense);
                                itemBuilder.AddAttribute(254, "ReadOnly", ReadOnly);
                                itemBuilder.AddAttribute(255, "Value", Data.PublicHealthIdentifier);
                                itemBuilder.AddAttribute(256, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Data.PublicHealthIdentifier = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();

                            gridBuilder.OpenComponent<MudItem>(258);
                            gridBuilder.AddAttribute(259, "xs", 12);
                            gridBuilder.AddAttribute(260, "sm", 6);
                            gridBuilder.AddAttribute(261, "ChildContent", (RenderFragment)(itemBuilder =>
                            {
                                // This date picker binds to the nullable
                                // Data.PublicHealthIdentifierValidBy directly, so no wrapper is
                                // needed.
                                itemBuilder.OpenComponent<VelranexDateTimePicker>(262);
                                itemBuilder.AddAttribute(263, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Date);
                                itemBuilder.AddAttribute(264, "LabelText", localizationService.GetString<PrescriptionLanguageModel>(x => x.CommonOperation.PatientData.PublicHealthIdentifierValidBy));
                                itemBuilder.AddAttribute(265, "ReadOnly", ReadOnly);
                                itemBuilder.AddAttribute(266, "ErrorText", mustBeFilled);
                                itemBuilder.AddAttribute(267, "DateValue", Data.PublicHealthIdentifierValidBy);
                                itemBuilder.AddAttribute(268, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => Data.PublicHealthIdentifierValidBy = value));
                                itemBuilder.CloseComponent();
                            }));
                            gridBuilder.CloseComponent();
                        }));
                        contentBuilder.CloseComponent();
                    }));
                    cardBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            // Stores the rendered MudForm in patientForm so that later refreshes can call Validate
            // on it. The field is set only after the first render.
            builder.AddComponentReferenceCapture(269, value => patientForm = (MudForm)value);
            builder.CloseComponent();
        }
    }
}
