using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Validators.User.Profile;
using Velranex.Core.Views.Helpers.Converters;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.General
{
    public partial class AddressCard
    {
        /// <summary>
        /// Built once in OnInitialized and passed to MudForm as its Validation function; it is used
        /// only when UseEmbeddedValidation is true.
        /// </summary>
        private AddressValidator addressVaidator;

        /// <summary>
        /// Flag whether to use card's embedded validation logic or to use parent component's logic.
        /// </summary>
        [Parameter]
        public bool UseEmbeddedValidation { get; set; } = true;

        /// <summary>
        /// Array of current errors of the input object. Set only in OnErrorsChanged method! (of this class)
        /// </summary>
        [Parameter]
        public string[] Errors { get; set; } = Array.Empty<string>();

        /// <summary>
        /// EventCallback for saving errors
        /// </summary>
        [Parameter]
        public EventCallback<string[]> ErrorsChanged { get; set; }

        /// <summary>
        /// Address to display/edit
        /// </summary>
        [Parameter]
        public Address Address { get; set; }

        /// <summary>
        /// Event callback when address has changed
        /// </summary>
        [Parameter]
        public EventCallback<Address> AddressChanged { get; set; }

        /// <summary>
        /// Flag whether the address fields should be required.
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Flag whether the address inputs should have included the autocomplete parameter for HTML page
        /// Default is false.
        /// </summary>
        [Parameter]
        public bool AddAutocompleteHtmlAttribute { get; set; }

        /// <summary>
        /// Injected localization service
        /// </summary>
        [Inject]
        private Interfaces.Services.ILocalizationService localization { get; set; }

        protected override void OnInitialized()
        {
            // The validator needs the injected localization service, so it has to be created here
            // and not in a field initializer, where injected properties are not yet set.
            addressVaidator = new AddressValidator(localization);
            base.OnInitialized();
        }

        /// <summary>
        /// Stores the form's errors locally before raising ErrorsChanged, so the card's own Errors
        /// stays in step with the list that the parent receives.
        /// </summary>
        private async Task OnErrorsChanged(string[] errors)
        {
            Errors = errors;
            await ErrorsChanged.InvokeAsync(errors);
        }
    }
}
