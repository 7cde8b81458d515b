/*
 * Code-behind for a MudBlazor card that edits a Contact and can leave out its address. On init it
 * creates an empty Contact if none was passed, and it sets AddressRequired when an address already
 * exists. The AddressRequired flag and Contact.Address stay in step: switching the flag on creates
 * or keeps an address, and switching it off removes it. A parent calls Validate to run the form's
 * rules and get the result.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Validators.Contact;
using Velranex.Core.Views.Helpers.Converters;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.General;

public partial class ContactCard
{
    [Inject]
    private ILocalizationService localization { get; set; }

    private bool AddressRequired { get; set; }
    [Parameter]
    public EventCallback<string[]> ErrorsChanged { get; set; }
    [Parameter]
    public Contact Contact { get; set; }
    [Parameter]
    public string[] AddressErrors { get; set; } = new string[0];

    MudForm contactCard;
    ContactValidator contactVaidator;
    public async Task<bool> Validate()
    {
        if (contactCard is null)
        {
            // If no form has been assigned to contactCard yet, the card counts as invalid and
            // nothing is validated.
            return false;
        }
        await contactCard.Validate();
        return contactCard.IsValid;
    }

    protected override void OnInitialized()
    {
        if (Contact is null)
        {
            Contact = new Contact();
        }
        if (Contact.Address is not null)
        {
            AddressRequired = true;
        }
        base.OnInitialized();
        contactVaidator = new ContactValidator(localization);
    }

    void CheckedChanged(bool value)
    {
        AddressRequired = value;
        if (AddressRequired)
        {
            // Switching back on keeps an existing address, so fields already entered are not lost.
            Contact.Address = Contact.Address is null ? new Address() : Contact.Address;
        }
        else
        {
            // Switching off sets the address to null, so its entered values are discarded.
            Contact.Address = null;
        }
    }
}
