/*
 * Renders a four-step notification wizard at /send-notifications, building the render tree by hand
 * instead of through markup. The steps are choosing recipients (internal users and external
 * contacts), choosing a template, filling manual parameter values, and a summary where an optional
 * subject user is picked and the send happens. Page fields hold all wizard state, and child steps
 * report changes through EventCallbacks. Their handlers update those fields and set the severity
 * of whichever step is active. Each render recomputes every step's CanGoForward from the same
 * fields, and ClearWizard resets them all when the recipient list empties or a send succeeds.
 */
using System.Linq.Expressions;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Shared;
using Velranex.Communication.Views.Components.SendNotification.Steps;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Views.Components.Wizard;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Communication.Views.Pages;

[Route("/send-notifications")]
[Layout(typeof(AuthorizedLayout))]
[Authorize]
public class SendNotifications : UiElement
{
    [Inject] private IUserService userService { get; set; }
    [Inject] private NavigationManager navigationManager { get; set; }
    [Inject] private ILocalizationService localization { get; set; }
    [Inject] private PopupService popupService { get; set; }

    /// <summary>
    /// Internal recipients chosen in the first step; null before any choice and after ClearWizard.
    /// </summary>
    private List<UserBaseData> users;

    /// <summary>
    /// External recipients as email/phone pairs; counts toward the first step's completion just
    /// like the internal list.
    /// </summary>
    private List<EmailAddressPhoneNumberPair> selectedExternalContacts;

    /// <summary>
    /// Selected template; replacing it always discards the manual parameter values through
    /// SelectedTemplateChanged.
    /// </summary>
    private NotificationTemplateModel template;
    /// <summary>
    /// Manual parameter values from the third step; an entry whose value is null marks a parameter
    /// still unfilled, and a null dictionary means nothing entered yet.
    /// </summary>
    private Dictionary<string, object> manualParameterValues;

    /// <summary>
    /// Captured by AddComponentReferenceCapture in BuildRenderTree, so it stays null until the
    /// first render; hence the null-conditional Reset call.
    /// </summary>
    private Wizard wizard;
    /// <summary>
    /// Two-way bound to the Wizard's ActiveStep; the change handlers set severity on whichever step
    /// is active when their callback fires.
    /// </summary>
    private WizardStep activeStep;

    #region Step 4

    /// <summary>
    /// Subject user picked in the summary step and passed to SummaryStep as SubjectId; null means
    /// no subject.
    /// </summary>
    public int? selectedSubjectUserId;

    #endregion


    #region Select User
    /// <summary>
    /// Held on the page and passed back as SearchByNameValue so the template step shows the same
    /// search text on every render.
    /// </summary>
    private string searchString = null;

    #region Ui Settings
    /// <summary>
    /// Selects the SendNotifications section of CommunicationUiSettingsModel; a null settings model
    /// yields null rather than throwing.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
    CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.SendNotifications);

    private List<UserDisplayProperty> subjectUserDisplayProperties;
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Read once at initialization; stays null when the settings have no SendNotifications
        // section.
        subjectUserDisplayProperties = GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>(x => x.SendNotifications?.SubjectProperties);
    }

    #endregion
    #endregion
    /// <summary>
    /// Returns the page to its empty state; called when both recipient lists become empty and after
    /// a successful send.
    /// </summary>
    private void ClearWizard()
    {
        users = null;
        // Also clears manual parameter values and drops the active step's severity back to Normal.
        SelectedTemplateChanged(null);
        selectedExternalContacts = null;
        selectedSubjectUserId = null;
        if (!string.IsNullOrEmpty(searchString))
        {
            searchString = null;
        }

        wizard?.Reset();
    }

    private void OnSelectedInternalContactsChanged(List<UserBaseData> internalusers)
    {
        users = internalusers;
        UserListChanged();
    }

    private void OnSelectedExternalContactsChanged(List<EmailAddressPhoneNumberPair> externalusers)
    {
        selectedExternalContacts = externalusers;
        UserListChanged();
    }

    private void UserListChanged()
    {
        // Lifted comparisons on null count as false, so users null plus an empty external list (0
        // > 0) falls through to ClearWizard.
        if (users?.Count > 0 || selectedExternalContacts?.Count > 0)
        {
            activeStep?.SetSeverity(Severity.Success);
        }
        else
        {
            // Removing the last recipient discards the template, parameters and subject too, not
            // only the first step's state.
            ClearWizard();
        }
    }

    private void SelectedTemplateChanged(NotificationTemplateModel selectedTemplate)
    {
        template = selectedTemplate;
        // Passing null only clears the values; ManualParametersChanged changes no severity for
        // null input.
        ManualParametersChanged(null);
        if (template != null)
            activeStep?.SetSeverity(Severity.Success);
        else if (activeStep?.Severity != Severity.Normal)
            activeStep?.SetSeverity(Severity.Normal);
    }

    private void ManualParametersChanged(Dictionary<string, object> value)
    {
        manualParameterValues = value;
        if (manualParameterValues != null)
        {
            // An empty dictionary counts as complete because Any returns false; {a: 1, b: null}
            // gives Normal, and {a: 1} gives Success.
            if (!manualParameterValues.Any(x => x.Value == null))
            {
                activeStep?.SetSeverity(Severity.Success);
            }
            else
            {
                activeStep?.SetSeverity(Severity.Normal);
            }
        }
    }

    private void ChangedSearchString(string value)
    {
        this.searchString = value;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When the page may not render in the current scope it redirects to ./index and emits no
        // frames.
        if (!RenderInCurrentScope)
        {
            navigationManager.NavigateTo("./index");
            return;
        }

        builder.OpenComponent<Wizard>(0);
        builder.AddAttribute(1, "ActiveStepColor", Color.Info);
        builder.AddAttribute(2, "HideDoneButton", true);
        builder.AddAttribute(3, "Title",
            localization.GetString<NotificationManagerLanguageModel>(x => x.Menu.NotificationTemplateManager)
            + " - "
            + localization.GetString<NotificationManagerLanguageModel>(x => x.Pages.NotificationManager.SendNotifications));
        builder.AddAttribute(4, "ActiveStep", activeStep);
        // Writes only the field; the Wizard receives the new value through ActiveStep on the next
        // render.
        builder.AddAttribute(5, "ActiveStepChanged", EventCallback.Factory.Create<WizardStep>(this, value => { activeStep = value; }));
        // The steps are a method group rebuilt on every render, so each CanGoForward reflects the
        // current fields.
        builder.AddAttribute(6, "WizardSteps", (RenderFragment)RenderWizardSteps);
        // Sequence numbers in these builder methods are fixed literals, 0 to 66, so the renderer's
        // diff can match frames between renders.
        builder.AddComponentReferenceCapture(66, value => { wizard = (Wizard)value; });
        builder.CloseComponent();
    }

    private void RenderWizardSteps(RenderTreeBuilder builder)
    {
        // Select users
        builder.OpenComponent<WizardStep>(7);
        // Same test UserListChanged uses to mark this step successful.
        builder.AddAttribute(8, "CanGoForward", users?.Count > 0 || selectedExternalContacts?.Count > 0);
        builder.AddAttribute(9, "Description", localization.GetString<MassNotificationSendLanguageModel>(x => x.Pages.SelectUserStep.Title));
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(stepBuilder =>
        {
            stepBuilder.OpenComponent<CustomNotificationUserList>(11);
            stepBuilder.AddAttribute(12, "SelectedInternalContacts", users);
            stepBuilder.AddAttribute(13, "SelectedExternalContacts", selectedExternalContacts);
            stepBuilder.AddAttribute(14, "SelectedInternalContactsChanged", EventCallback.Factory.Create<List<UserBaseData>>(this, OnSelectedInternalContactsChanged));
            stepBuilder.AddAttribute(15, "SelectedExternalContactsChanged", EventCallback.Factory.Create<List<EmailAddressPhoneNumberPair>>(this, OnSelectedExternalContactsChanged));
            stepBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\r\n\r\n            ");

        // Select template
        builder.OpenComponent<WizardStep>(17);
        // Forward is allowed only once a template is chosen.
        builder.AddAttribute(18, "CanGoForward", template != null);
        builder.AddAttribute(19, "Description", localization.GetString<MassNotificationSendLanguageModel>(x => x.Pages.SelectTemplateStep.Title));
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(stepBuilder =>
        {
            stepBuilder.OpenComponent<Components.SendNotification.Steps.SelectTemplateStep>(21);
            stepBuilder.AddAttribute(22, "SearchByNameValue", searchString);
            stepBuilder.AddAttribute(23, "SearchByNameValueChanged", EventCallback.Factory.Create<string>(this, ChangedSearchString));
            stepBuilder.AddAttribute(24, "SelectedTemplate", template);
            stepBuilder.AddAttribute(25, "SelectedTemplateChanged", EventCallback.Factory.Create<NotificationTemplateModel>(this, SelectedTemplateChanged));
            stepBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\r\n\r\n            ");

        // Manual parameters
        builder.OpenComponent<WizardStep>(27);
        // True when no values have been entered yet, for example right after a template change
        // clears them.
        builder.AddAttribute(28, "ResetSeverity", manualParameterValues == null);
        // Null values allow forward; otherwise every entry must be filled, e.g. {a: 1, b: null}
        // blocks it.
        builder.AddAttribute(29, "CanGoForward", manualParameterValues == null || !manualParameterValues.Any(x => x.Value == null));
        // Skipped only when a template exists with no manual parameters; with no template, null ==
        // false is false, so the step stays.
        builder.AddAttribute(30, "SkipWhen", template?.ManualParameters.Any() == false);
        builder.AddAttribute(31, "Description", localization.GetString<MassNotificationSendLanguageModel>(x => x.Pages.ManualParameterStepTitle));
        builder.AddAttribute(32, "ChildContent", (RenderFragment)(stepBuilder =>
        {
            stepBuilder.OpenComponent<AddManualParametersValuesStep>(33);
            stepBuilder.AddAttribute(34, "Template", template);
            stepBuilder.AddAttribute(35, "ManualParameters", manualParameterValues);
            stepBuilder.AddAttribute(36, "ManualParametersChanged", EventCallback.Factory.Create<Dictionary<string, object>>(this, ManualParametersChanged));
            stepBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(37, "\r\n\r\n            ");

        // Summary
        builder.OpenComponent<WizardStep>(38);
        // The summary never moves forward; sending is done inside SummaryStep, and the Wizard's
        // done button is hidden.
        builder.AddAttribute(39, "CanGoForward", false);
        builder.AddAttribute(40, "Description", localization.GetString<MassNotificationSendLanguageModel>(x => x.Pages.SummaryStep.Title));
        builder.AddAttribute(41, "ChildContent", (RenderFragment)RenderSummaryStep);
        builder.CloseComponent();
    }

    private void RenderSummaryStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(42);
        builder.AddAttribute(43, "Justify", Justify.Center);
        builder.AddAttribute(44, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenComponent<MudItem>(45);
            gridBuilder.AddAttribute(46, "xs", 12);
            gridBuilder.AddAttribute(47, "sm", 6);
            gridBuilder.AddAttribute(48, "md", 4);
            gridBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<VelranexUserSelector>(50);
                itemBuilder.AddAttribute(51, "Class", "flex-1 d-flex");
                itemBuilder.AddAttribute(52, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                itemBuilder.AddAttribute(53, "Label", localization.GetString<NotificationManagerLanguageModel>(x => x.Pages.NotificationManager.Subject));
                itemBuilder.AddAttribute(54, "UserSearchDisplayProperties", subjectUserDisplayProperties);
                itemBuilder.AddAttribute(55, "SelectedUserId", selectedSubjectUserId);
                // The picked subject lands in the page field, so the SummaryStep below receives it
                // as SubjectId on the same render.
                itemBuilder.AddAttribute(56, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, value => { selectedSubjectUserId = value; }));
                itemBuilder.CloseComponent();
            }));
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(57, "\r\n\r\n                ");

        builder.OpenComponent<Components.SendNotification.Steps.SummaryStep>(58);
        // Always renders the summary in non-bulk mode.
        builder.AddAttribute(59, "Bulk", false);
        builder.AddAttribute(60, "SubjectId", selectedSubjectUserId);
        builder.AddAttribute(61, "Users", users);
        builder.AddAttribute(62, "ExternalContacts", selectedExternalContacts);
        builder.AddAttribute(63, "Template", template);
        builder.AddAttribute(64, "ManualParameters", manualParameterValues);
        // A successful send resets the whole wizard through ClearWizard.
        builder.AddAttribute(65, "OnSuccessSend", EventCallback.Factory.Create(this, ClearWizard));
        builder.CloseComponent();
    }
}
