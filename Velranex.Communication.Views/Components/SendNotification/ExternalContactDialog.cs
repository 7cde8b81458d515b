/*
 * Shows a small dialog form in which the user types an email address and a phone number for one
 * external contact, writing each edit straight into the Contact object passed in. The email and
 * phone fields push their values into Contact through ValueChanged, and the OK button is enabled
 * only while at least one of the two is non-null. OnInitialized locks the dialog so only its two
 * buttons can close it and creates the validator the form uses. Pressing OK runs AddContact, which
 * validates the form and closes the dialog with Contact as its result, while Cancel closes it with
 * no result.
 */
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Validators;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers.Converters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;

namespace Velranex.Communication.Views.Components.SendNotification;

/// <summary>
/// Represents a component that displays a form to add an external contact to a mass notification.
/// </summary>
public class ExternalContactDialog : ComponentBase
{
    #region Injected services

    /// <summary>
    /// Gets or sets the localization service used to retrieve string resources.
    /// </summary>
    [Inject]
    private ILocalizationService localization { get; set; }

    #endregion

    #region Parameters

    /// <summary>
    /// Gets or sets the cascading mud dialog instance that contains this component.
    /// </summary>
    [CascadingParameter]
    public MudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Gets or sets the contact to add to the mass notification.
    /// </summary>
    [Parameter]
    public EmailAddressPhoneNumberPair Contact { get; set; }

    /// <summary>
    /// Gets or sets a list containing all the contacts of the user.
    /// </summary>
    [Parameter]
    public List<EmailAddressPhoneNumberPair> Contacts { get; set; } = new List<EmailAddressPhoneNumberPair>();

    #endregion

    #region Fields

    /// <summary>
    /// Holds an MudForm instance that is associated to the contact form
    /// that is being rendered in this component.
    /// </summary>
    private MudForm contactForm;

    /// <summary>
    /// Validator that contain the rules for the contact input validation.
    /// </summary>
    private ExternalContactValidator contactVaidator;

    #endregion

    #region Methdos

    /// <summary>
    /// Determines if the confirmation button should be disabled.
    /// </summary>
    private bool DisabledAddContact
    {
        get
        {
            // A null Contact makes both null-conditional reads null, so the button is disabled as
            // well. Whether clearing a field disables it again depends on the converter producing
            // null rather than an empty string.
            if (Contact?.RecipientEmailAddress is null && Contact?.RecipientPhoneNumber is null) 
                return true;
            return false;
        }
    }

    /// <summary>
    /// Builds the dialog with the contact form and its actions.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed per source position so the diff between renders can match
        // frames; they must stay constant and increasing when elements are added.
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<ContentHeader>(2);
            titleBuilder.AddAttribute(3, "HeaderText", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ExternalContactDialog.ExternalContacts));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudForm>(5);
            // Contact must be non-null while rendering, because the field values and For
            // expressions below read its properties without a null check.
            contentBuilder.AddAttribute(6, "Model", Contact);
            // contactVaidator is created in OnInitialized, which runs before the first render, so
            // it is set by the time this delegate is handed to the form.
            contentBuilder.AddAttribute(7, "Validation", contactVaidator.ValidateValue);
            // With a zero delay and Immediate fields, validation runs on every keystroke rather
            // than on blur.
            contentBuilder.AddAttribute(8, "ValidationDelay", 0);
            contentBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.OpenComponent<MudGrid>(10);
                formBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(gridBuilder =>
                {
                    gridBuilder.OpenComponent<MudItem>(12);
                    gridBuilder.AddAttribute(13, "xs", 12);
                    gridBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<MudTextField<string>>(15);
                        itemBuilder.AddAttribute(16, "Variant", Variant.Outlined);
                        itemBuilder.AddAttribute(17, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email));
                        // The For expression tells the form which Contact property this field
                        // represents, so validation messages attach to the right input.
                        itemBuilder.AddAttribute(18, "For", (System.Linq.Expressions.Expression<System.Func<string>>)(() => Contact.RecipientEmailAddress));
                        itemBuilder.AddAttribute(19, "Immediate", true);
                        itemBuilder.AddAttribute(20, "Converter", InputConverters.StringToStingNullableConverter);
                        itemBuilder.AddAttribute(21, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderEmail));
                        itemBuilder.AddAttribute(22, "Margin", Margin.Dense);
                        itemBuilder.AddAttribute(23, "Value", Contact.RecipientEmailAddress);
                        // Edits mutate the same Contact instance the caller supplied, so the
                        // caller sees the typed values even before the dialog closes.
                        itemBuilder.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Contact.RecipientEmailAddress = value));
                        itemBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                    gridBuilder.AddMarkupContent(25, "\r\n                ");
                    gridBuilder.OpenComponent<MudItem>(26);
                    gridBuilder.AddAttribute(27, "xs", 12);
                    gridBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<MudTextField<string>>(29);
                        itemBuilder.AddAttribute(30, "Variant", Variant.Outlined);
                        itemBuilder.AddAttribute(31, "Label", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber));
                        itemBuilder.AddAttribute(32, "For", (System.Linq.Expressions.Expression<System.Func<string>>)(() => Contact.RecipientPhoneNumber));
                        itemBuilder.AddAttribute(33, "Immediate", true);
                        itemBuilder.AddAttribute(34, "Converter", InputConverters.StringToStingNullableConverter);
                        itemBuilder.AddAttribute(35, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PlaceholderPhoneNumber));
                        itemBuilder.AddAttribute(36, "Margin", Margin.Dense);
                        itemBuilder.AddAttribute(37, "Value", Contact.RecipientPhoneNumber);
                        itemBuilder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Contact.RecipientPhoneNumber = value));
                        itemBuilder.CloseComponent();
                    }));
                    gridBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
            }));
            // The reference is filled only after the form first renders, which is why AddContact
            // reaches it through a null-conditional.
            contentBuilder.AddComponentReferenceCapture(39, value => contactForm = (MudForm)value);
            contentBuilder.CloseComponent();
        }));
        builder.AddAttribute(40, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            actionsBuilder.OpenComponent<MudButton>(41);
            actionsBuilder.AddAttribute(42, "Color", Color.Primary);
            actionsBuilder.AddAttribute(43, "Variant", Variant.Filled);
            // This is evaluated on each render; the ValueChanged callbacks target this component,
            // so each edit re-renders it and refreshes the button state.
            actionsBuilder.AddAttribute(44, "Disabled", DisabledAddContact);
            actionsBuilder.AddAttribute(45, "DropShadow", false);
            actionsBuilder.AddAttribute(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddContact));
            actionsBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(48, localization.GetString<CoreLanguageModel>(x => x.General.Ok));
            }));
            actionsBuilder.CloseComponent();
            actionsBuilder.AddMarkupContent(49, "\r\n        ");
            actionsBuilder.OpenComponent<MudButton>(50);
            actionsBuilder.AddAttribute(51, "Variant", Variant.Filled);
            actionsBuilder.AddAttribute(52, "DropShadow", false);
            // Cancel closes the dialog without a result and leaves any edits already written into
            // Contact in place.
            actionsBuilder.AddAttribute(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog?.Cancel()));
            actionsBuilder.AddAttribute(54, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(55, localization.GetString<CoreLanguageModel>(x => x.General.Cancel));
            }));
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Executed when the component is initialized.
    /// </summary>
    protected override void OnInitialized()
    {
        // Outside a dialog there is no instance, so the options are skipped and only the validator
        // is created.
        if (MudDialog is not null)
        {
            // Turning off the close button, backdrop click and Escape leaves OK and Cancel as the
            // only ways to close the dialog.
            MudDialog.Options.CloseButton = false;
            MudDialog.Options.BackdropClick = false;
            MudDialog.Options.MaxWidth = MaxWidth.Small;
            MudDialog.Options.CloseOnEscapeKey = false;
            // The option changes are only applied once they are passed back through SetOptions.
            MudDialog.SetOptions(MudDialog.Options);
        }

        contactVaidator = new(localization);
    }

    /// <summary>
    /// Closes the dialog returning the Contact if it does not 
    /// contain an empty value.
    /// </summary>
    private void AddContact()
    {
        // Validate runs all rules first so that IsValid reflects the current values rather than a
        // stale state.
        contactForm?.Validate();
        // Only an explicit false stops here; if the form reference is still null, IsValid is null
        // and the dialog closes without validation.
        if (contactForm?.IsValid is false) return;

        if (Contact?.RecipientEmailAddress is null)
            if (Contact?.RecipientPhoneNumber is null) 
                Contact = null;

        // The dialog's result is the same Contact instance the form edited, or null from the check
        // above.
        MudDialog?.Close(Contact);
    }

    #endregion
}
