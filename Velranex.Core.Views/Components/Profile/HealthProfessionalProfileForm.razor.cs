/*
 * Renders an editable or read-only health-professional profile as a MudBlazor form bound to the
 * cascaded user profile, with the injected validator checking each field. BuildRenderTree wraps
 * everything in a MudForm whose content is either a not-found message or two panels: one with five
 * text fields, one with the institution address. Field edits write straight back into
 * UserProfile.HealthProfessionalProfile through setter lambdas, and the add and remove buttons
 * attach or detach its Address. The form's own errors and the nested address form's errors are
 * stored in two parameter arrays, which ErrorCount adds together.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Validators.User.Profile;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers.Converters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile
{
    public class HealthProfessionalProfileForm : ComponentBase
    {
        /// <summary>
        /// Injected before OnInitialized runs, so the validator built there can rely on it; it also
        /// supplies every label, placeholder and header string.
        /// </summary>
        [Inject] private ILocalizationService localization { get; set; } = null!;

        /// <summary>
        /// Defaults to an empty UserProfile when nothing is cascaded; its HealthProfessionalProfile
        /// can then be null, which sends rendering to the not-found branch.
        /// </summary>
        [CascadingParameter(Name = "UserProfile")]
        public UserProfile UserProfile { get; set; } = new UserProfile();

        /// <summary>
        /// Hides the add and remove address buttons, makes every input read-only and switches the
        /// text fields from outlined to filled.
        /// </summary>
        [Parameter] public bool ReadOnly { get; set; }

        /// <summary>
        /// Written back through the MudForm ErrorsChanged callback, so it holds the form's latest
        /// validation messages and feeds ErrorCount.
        /// </summary>
        [Parameter] public string[] Errors { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Written back by the nested AddressForm and counted in ErrorCount together with Errors.
        /// </summary>
        [Parameter] public string[] ProfessionalProfileAddressErrors { get; set; } = Array.Empty<string>();

        private MudForm healthProfessionalProfileForm = null!;

        private HealthProfessionalValidator healthProfessionalValidator = null!;

        private const string paperClass = "d-flex flex-column mud-width-full pa-3 my-2";

        private const string deleteIcon =
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

        private const string addIcon =
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";

        /// <summary>
        /// Runs once before the first render, so healthProfessionalValidator is set by the time
        /// BuildRenderTree passes ValidateValue to the form.
        /// </summary>
        protected override void OnInitialized()
        {
            healthProfessionalValidator = new(this.localization);

            base.OnInitialized();
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, as Blazor diffing requires; each nested
        /// RenderFragment lambda starts its own sequence space.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudForm>(0);
            builder.AddAttribute(1, "Model", UserProfile.HealthProfessionalProfile);
            // MudForm calls this validator for the fields inside it, using each field's For
            // expression to identify the property being checked.
            builder.AddAttribute(2, "Validation", healthProfessionalValidator.ValidateValue);
            // A delay of zero makes validation run as soon as a value changes.
            builder.AddAttribute(3, "ValidationDelay", 0);
            builder.AddAttribute(4, "Errors", Errors);
            builder.AddAttribute(5, "ErrorsChanged",
                EventCallback.Factory.Create<string[]>(this, value => Errors = value));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderFormContent);
            builder.AddComponentReferenceCapture(7, value => healthProfessionalProfileForm = (MudForm)value);
            builder.CloseComponent();
        }

        private void RenderFormContent(RenderTreeBuilder builder)
        {
            // The early return protects the panel renderers below, which read
            // HealthProfessionalProfile without a null check; they only run as child content of
            // papers rendered after this test passes.
            if (UserProfile.HealthProfessionalProfile == null)
            {
                builder.OpenComponent<MudText>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(textBuilder =>
                    textBuilder.AddContent(2, localization.GetString<CoreLanguageModel>(x => x.General.NotFound))));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<MudPaper>(3);
            builder.AddAttribute(4, "Class", paperClass);
            builder.AddAttribute(5, "Elevation", 0);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderPracticingData);
            builder.CloseComponent();

            builder.OpenComponent<MudPaper>(7);
            builder.AddAttribute(8, "Class", paperClass);
            builder.AddAttribute(9, "Elevation", 0);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderInstitutionAddress);
            builder.CloseComponent();
        }

        private void RenderPracticingData(RenderTreeBuilder builder)
        {
            // The local is read once per render, so each field's displayed value is a snapshot,
            // while the setters always write through UserProfile.
            var profile = UserProfile.HealthProfessionalProfile;

            builder.OpenComponent<ContentHeader>(0);
            builder.AddAttribute(1, "HeaderText",
                localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.PracticingData));
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(2);
            builder.AddAttribute(3, "Class", "mt-3");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // Arguments are label, placeholder, For expression, current value and setter; the
                // placeholder wraps a sample value in the localized Example string.
                gridBuilder.AddContent(5, TextFieldItem(
                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.RegistrationNumber),
                    localization.GetString<CoreLanguageModel>(x => x.General.Example, "12345"),
                    () => UserProfile.HealthProfessionalProfile.RegistrationNumber,
                    profile.RegistrationNumber,
                    value => UserProfile.HealthProfessionalProfile.RegistrationNumber = value));

                gridBuilder.AddContent(6, TextFieldItem(
                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.Position),
                    localization.GetString<CoreLanguageModel>(x => x.General.Example,
                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.PlaceholderPosition)),
                    () => UserProfile.HealthProfessionalProfile.Position,
                    profile.Position,
                    value => UserProfile.HealthProfessionalProfile.Position = value));

                gridBuilder.AddContent(7, TextFieldItem(
                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.InstitutionName),
                    localization.GetString<CoreLanguageModel>(x => x.General.Example,
                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.PlaceholderInstitutionName)),
                    () => UserProfile.HealthProfessionalProfile.InstitutionName,
                    profile.InstitutionName,
                    value => UserProfile.HealthProfessionalProfile.InstitutionName = value));

                gridBuilder.AddContent(8, TextFieldItem(
                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.WardName),
                    localization.GetString<CoreLanguageModel>(x => x.General.Example,
                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.PlaceholderWardName)),
                    () => UserProfile.HealthProfessionalProfile.WardName,
                    profile.WardName,
                    value => UserProfile.HealthProfessionalProfile.WardName = value));

                gridBuilder.AddContent(9, TextFieldItem(
                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.AntszCode),
                    localization.GetString<CoreLanguageModel>(x => x.General.Example, "123456789"),
                    () => UserProfile.HealthProfessionalProfile.AntszCode,
                    profile.AntszCode,
                    value => UserProfile.HealthProfessionalProfile.AntszCode = value));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment instead of rendering directly, so the grid can add each field as
        /// content under its own sequence number.
        /// </summary>
        private RenderFragment TextFieldItem(string label, string placeholder, Expression<Func<string>> forField,
            string value, Action<string> setValue) => builder =>
        {
            builder.OpenComponent<MudItem>(0);
            // On MudBlazor's twelve-column grid these breakpoints give one field per row on
            // extra-small, two on small and three from medium up; the five fields fill rows of
            // three and two at medium width.
            builder.AddAttribute(1, "xs", 12);
            builder.AddAttribute(2, "sm", 6);
            builder.AddAttribute(3, "md", 4);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudTextField<string>>(5);
                itemBuilder.AddAttribute(6, "Label", label);
                itemBuilder.AddAttribute(7, "Variant", ReadOnly ? Variant.Filled : Variant.Outlined);
                // The expression lets MudBlazor tie the input to its model property for validation
                // and error display.
                itemBuilder.AddAttribute(8, "For", forField);
                itemBuilder.AddAttribute(9, "Placeholder", placeholder);
                itemBuilder.AddAttribute(10, "Converter", InputConverters.StringToStingNullableConverter);
                itemBuilder.AddAttribute(11, "Margin", Margin.Dense);
                itemBuilder.AddAttribute(12, "ReadOnly", ReadOnly);
                itemBuilder.AddAttribute(13, "Value", value);
                // The callback is created with this as receiver, so each edit re-renders this
                // component with the updated value.
                itemBuilder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };

        private void RenderInstitutionAddress(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ContentHeader>(0);
            builder.AddAttribute(1, "HeaderText",
                localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.HealthProfessionalProfile.InstitutionAddress));
            builder.CloseComponent();

            // A non-null Address shows the address editor, plus a remove button when editable;
            // otherwise only the add button appears, and nothing after the header appears in
            // read-only mode.
            if (UserProfile.HealthProfessionalProfile.Address != null)
            {
                if (!ReadOnly)
                {
                    // The click calls ObjectHelper.ClearProperty on the Address selector, and the
                    // re-render that follows picks the branch from the new value of Address.
                    builder.AddContent(2, AddressButton(
                        Variant.Outlined,
                        deleteIcon,
                        localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.RemoveAddressFromProfile),
                        () => ObjectHelper.ClearProperty<HealthProfessionalProfile, Address>(
                            UserProfile.HealthProfessionalProfile, x => x.Address)));
                }

                builder.OpenComponent<AddressForm>(3);
                builder.AddAttribute(4, "Address", UserProfile.HealthProfessionalProfile.Address);
                builder.AddAttribute(5, "FieldElementLabelClass", fieldElementLabelClass);
                builder.AddAttribute(6, "FieldIconElementClass", fieldIconElementClass);
                builder.AddAttribute(7, "FieldInputElementClass", fieldInputElementClass);
                builder.AddAttribute(8, "ReadOnly", ReadOnly);
                builder.AddAttribute(9, "Errors", ProfessionalProfileAddressErrors);
                // Keeps the address form's latest messages so ErrorCount includes them.
                builder.AddAttribute(10, "ErrorsChanged",
                    EventCallback.Factory.Create<string[]>(this, value => ProfessionalProfileAddressErrors = value));
                builder.CloseComponent();
                return;
            }

            if (!ReadOnly)
            {
                // Calls ObjectHelper.SetPropertyToDefault on the Address selector; if Address is
                // non-null afterwards, the next render shows the AddressForm in place of this
                // button.
                builder.AddContent(11, AddressButton(
                    Variant.Filled,
                    addIcon,
                    localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.AddAddressToProfile),
                    () => ObjectHelper.SetPropertyToDefault<HealthProfessionalProfile, Address>(
                        UserProfile.HealthProfessionalProfile, x => x.Address)));
            }
        }

        /// <summary>
        /// Shared by the add and remove buttons, which differ only in variant, icon, text and click
        /// action; the icon string goes to StartIcon unchanged.
        /// </summary>
        private RenderFragment AddressButton(Variant variant, string icon, string text, Action onClick) => builder =>
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 3);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<MudButton>(3);
                itemBuilder.AddAttribute(4, "Class", "mt-2");
                // The EventCallback has this as receiver, so the component re-renders once the
                // click action finishes.
                itemBuilder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
                itemBuilder.AddAttribute(6, "Variant", variant);
                itemBuilder.AddAttribute(7, "StartIcon", icon);
                itemBuilder.AddAttribute(8, "Color", Color.Info);
                itemBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(buttonBuilder =>
                    buttonBuilder.AddContent(10, text)));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Total error count from both sources; for example, two form errors and one address error
        /// give 3.
        /// </summary>
        private int GetErrors() => this.Errors.Length + this.ProfessionalProfileAddressErrors.Length;

        /// <summary>
        /// Null when both arrays are empty, otherwise their combined length, so callers get no
        /// value at all rather than 0 when there are no errors.
        /// </summary>
        public int? ErrorCount
        {
            get
            {
                if (!GetErrors().Equals(0))
                    return GetErrors();

                return null;
            }
        }

        private const string fieldElementLabelClass =
            "d-flex align-md-right align-center justify-md-end justify-center mud-width-full py-md-8 pt-8 mb-md-0 mb-n8";

        private const string fieldIconElementClass = "d-flex align-center justify-center mud-width-full";

        private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";

        private const string fieldTextElementClass = "align-self-center align-content-end";
    }
}
