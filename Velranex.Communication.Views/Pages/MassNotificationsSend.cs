/*
 * Runs a five-step wizard that sends one notification template to a set of users chosen by a
 * spreadsheet query. The steps run in order: build the user filter, pick users, choose a template,
 * fill in the template's manual parameters, then review and send. The wizard and step components
 * are told each step's state through two-way bindings, and the event handlers write it back into
 * shared fields. Those fields are the filter, the selected users, the template and the parameter
 * values. The handlers also colour whichever step is active. The summary step does the actual
 * send, and a successful send clears all of this state and resets the wizard.
 */
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Views.Components.SendNotification.Steps;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Factoring;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.Wizard;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Velranex.Reporting.Interfaces;
using Velranex.Reporting.Models.Bulk;
using Velranex.Reporting.Models.Query;
using Velranex.Reporting.Models.Reporting;
using Velranex.Reporting.Views.Components.Editors;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Communication.Views.Pages;

[Route("/mass-notification-send")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class MassNotificationsSend : UiElement
{
    [Inject]
    private IAdvancedQueryService advancedQueryService { get; set; } = default!;

    [Inject] private NavigationManager navigationManager { get; set; } = default!;
    [Inject] private ILocalizationService localization { get; set; } = default!;
    [Inject] private PopupService popupService { get; set; } = default!;

    /// <summary>
    /// Chosen template; changing it through SelectedTemplateChanged always discards the manual
    /// parameter values, so values from one template never carry over to another.
    /// </summary>
    private NotificationTemplateModel? template;
    /// <summary>
    /// Manual parameter values keyed by parameter name; null means none have been entered yet, and
    /// a null value inside the dictionary means that parameter is still missing.
    /// </summary>
    private Dictionary<string, object>? manualParameterValues;
    private Wizard? wizard;
    private SpreadsheetQuery? userFilter;
    /// <summary>
    /// Captured from the filter step's editor when it renders, and used to validate the query each
    /// time it changes.
    /// </summary>
    private SpreadSheetQueryEditor queryEditor = default!;
    private bool userFilterIsValid;
    /// <summary>
    /// Two-way bound to the wizard's active step, so every SetSeverity call in the handlers below
    /// colours whichever step is currently shown.
    /// </summary>
    private WizardStep? activeStep;
    /// <summary>
    /// Starts as null until the user-selection step binds a list back, which is why every read uses
    /// ?. or ?? to fall back to zero or an empty list.
    /// </summary>
    private List<UserBaseData> selectedUsersToSkip = default!;
    private string? searchString;
    /// <summary>
    /// Filled only when the wizard moves to the summary step, by a count query against the current
    /// filter.
    /// </summary>
    private int selectedUserCount;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // When the base element's RenderInCurrentScope is false, nothing is rendered and the user
        // is sent to ./index instead.
        if (RenderInCurrentScope)
        {
            __builder.OpenComponent<Wizard>(0);
            __builder.AddAttribute(1, "ActiveStepColor", (object)global::MudBlazor.Color.Info);
            __builder.AddAttribute(2, "HideDoneButton", (object)true);
            __builder.AddAttribute(3, "Title",
                (object)(
                    localization.GetString<NotificationManagerLanguageModel>(x => x.Menu.NotificationTemplateManager) +
                    " - " + localization.GetString<NotificationManagerLanguageModel>(x =>
                        x.Pages.NotificationManager.MassNotificationsSend)));
            // Index changes are watched so that the user count can be loaded when the summary step
            // is reached.
            __builder.AddAttribute(4, "ActiveStepIndexChanged",
                (object)EventCallback.Factory.Create<int>(this, StepIndexChanged));
            __builder.AddAttribute(5, "ActiveStep", (object)activeStep);
            __builder.AddAttribute(6, "ActiveStepChanged", (object)EventCallback.Factory.Create<WizardStep>(this,
                EventCallback.Factory.CreateInferred(this, __value => activeStep = __value, activeStep)));
            __builder.AddAttribute(7, "WizardSteps",
                (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<WizardStep>(8);
                    __builder2.AddAttribute(9, "Description",
                        (object)localization.GetString<MassNotificationSendLanguageModel>(x =>
                            x.Pages.FilterStepTitle));
                    // The filter step can go forward only when a query exists and the editor last
                    // reported it as valid; both are set together in UserFilterChanged.
                    __builder2.AddAttribute(10, "CanGoForward", (object)(userFilter != null && userFilterIsValid));
                    __builder2.AddAttribute(11, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<SpreadSheetQueryEditor>(12);
                        __builder3.AddAttribute(13, "RequiredOutputTypeAndColumns",
                            (object)requiredTypesAndColumns);
                        __builder3.AddAttribute(14, "ShowDataset", (object)false);
                        __builder3.AddAttribute(15, "QueryChanged",
                            (object)EventCallback.Factory.Create<SpreadsheetQuery>(this, UserFilterChanged));
                        // The captured editor reference is what UserFilterChanged validates
                        // against.
                        __builder3.AddComponentReferenceCapture(16, __value => { queryEditor = (SpreadSheetQueryEditor)__value; });
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(17, "\r\n\r\n            ");
                    __builder2.OpenComponent<WizardStep>(18);
                    __builder2.AddAttribute(19, "CanGoForward", (object)true);
                    __builder2.AddAttribute(20, "Description",
                        (object)localization.GetString<MassNotificationSendLanguageModel>(x =>
                            x.Pages.SelectUserStep.Title));
                    __builder2.AddAttribute(21, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<Core.Views.Components.CommonWizzardStep.SelectUsersStep>(22);
                        // The summary line is formatted with the number of selected users, or 0
                        // while the list is still null.
                        __builder3.AddAttribute(23, "SummaryText",
                            (object)localization.GetString<MassNotificationSendLanguageModel>(x =>
                                    x.Pages.SelectUserStep.NoSendNotificationForSelectedUsers,
                                selectedUsersToSkip?.Count ?? 0));
                        // The step loads its user grid through ReadBulkUsers, so the users offered
                        // are those produced by the filter from the first step.
                        __builder3.AddAttribute(24, "DatasourceMethod",
                            (object)new Func<QueryObject, Task<IEnumerable<UserBaseData>>>(ReadBulkUsers));
                        __builder3.AddAttribute(25, "UsersSelected",
                            (object)EventCallback.Factory.Create<bool>(this, UsersSelected));
                        __builder3.AddAttribute(26, "SelectedUsers", (object)selectedUsersToSkip);
                        __builder3.AddAttribute(27, "SelectedUsersChanged",
                            (object)EventCallback.Factory.Create<List<UserBaseData>>(this,
                                EventCallback.Factory.CreateInferred(this,
                                    __value => selectedUsersToSkip = __value, selectedUsersToSkip)));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(28, "\r\n\r\n            ");
                    __builder2.OpenComponent<WizardStep>(29);
                    // Forward is allowed only once a template has been chosen.
                    __builder2.AddAttribute(30, "CanGoForward", (object)(template != null));
                    __builder2.AddAttribute(31, "Description",
                        (object)localization.GetString<MassNotificationSendLanguageModel>(x =>
                            x.Pages.SelectTemplateStep.Title));
                    __builder2.AddAttribute(32, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<Components.SendNotification.Steps.SelectTemplateStep>(33);
                        __builder3.AddAttribute(34, "SearchByNameValue", (object)searchString);
                        __builder3.AddAttribute(35, "SearchByNameValueChanged",
                            (object)EventCallback.Factory.Create<string>(this, ChangedSearchString));
                        __builder3.AddAttribute(36, "SelectedTemplate", (object)template);
                        __builder3.AddAttribute(37, "SelectedTemplateChanged",
                            (object)EventCallback.Factory.Create<NotificationTemplateModel>(this,
                                SelectedTemplateChanged));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(38, "\r\n\r\n            ");
                    __builder2.OpenComponent<WizardStep>(39);
                    // While no parameter values exist, the step is asked to reset its severity, so
                    // a colour left over from an earlier template does not remain.
                    __builder2.AddAttribute(40, "ResetSeverity", (object)(manualParameterValues == null));
                    // Forward is allowed when no values have been entered yet, or when every
                    // entered value is non-null; a dictionary holding any null value blocks it.
                    __builder2.AddAttribute(41, "CanGoForward",
                        (object)(manualParameterValues == null ||
                                 (manualParameterValues != null &&
                                  !manualParameterValues.Any(x => x.Value == null))));
                    // Nullable Equals(false) is true only when a template exists and its
                    // ManualParameters list exists and is empty. For example, a template with zero
                    // manual parameters skips this step. A null template or a null list gives a
                    // null result, which is not equal to false, so the step is shown.
                    __builder2.AddAttribute(42, "SkipWhen", (object)(template?.ManualParameters?.Any()).Equals(false));
                    __builder2.AddAttribute(43, "Description",
                        (object)localization.GetString<MassNotificationSendLanguageModel>(x =>
                            x.Pages.ManualParameterStepTitle));
                    __builder2.AddAttribute(44, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<AddManualParametersValuesStep>(45);
                        __builder3.AddAttribute(46, "Template", (object)template);
                        __builder3.AddAttribute(47, "ManualParametersChanged",
                            (object)EventCallback.Factory.Create<Dictionary<string, object>>(this,
                                ManualParametersChanged));
                        __builder3.AddAttribute(48, "ManualParameters", (object)manualParameterValues);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(49, "\r\n\r\n            ");
                    __builder2.OpenComponent<WizardStep>(50);
                    __builder2.AddAttribute(51, "Description",
                        (object)localization.GetString<MassNotificationSendLanguageModel>(x =>
                            x.Pages.SummaryStep.Title));
                    __builder2.AddAttribute(52, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<global::MudBlazor.MudText>(53);
                        __builder3.AddAttribute(54, "Align", global::MudBlazor.Align.Center);
                        __builder3.AddAttribute(55, "Typo", global::MudBlazor.Typo.h6);
                        __builder3.AddAttribute(56, "ChildContent", (RenderFragment)(__builder4 =>
                            __builder4.AddContent(57, localization.GetStringOrDefault(template?.Name, ""))));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(58, "\r\n\r\n                ");
                        __builder3.OpenComponent<global::MudBlazor.MudText>(59);
                        __builder3.AddAttribute(60, "Class", "my-2");
                        __builder3.AddAttribute(61, "Align", global::MudBlazor.Align.Center);
                        __builder3.AddAttribute(62, "Color", global::MudBlazor.Color.Info);
                        __builder3.AddAttribute(63, "Typo", global::MudBlazor.Typo.h6);
                        __builder3.AddAttribute(64, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.OpenElement(65, "b");
                            // Formatted with the count from the filter query, loaded on entering
                            // this step, and the number of selected users.
                            __builder4.AddContent(66,
                                localization.GetString<MassNotificationSendLanguageModel>(x =>
                                    x.Pages.SelectUserStep.MassSendSummaryText, selectedUserCount,
                                    (selectedUsersToSkip?.Count ?? 0)));
                            __builder4.CloseElement();
                        }));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(67, "\r\n\r\n                ");
                        __builder3.OpenComponent<Components.SendNotification.Steps.SummaryStep>(68);
                        __builder3.AddAttribute(69, "UserFilter", (object)userFilter);
                        __builder3.AddAttribute(70, "Bulk", (object)true);
                        // The summary receives the filter, the template, the parameter values and
                        // the selected users, with Bulk set to true. An empty list is passed when
                        // no selection was ever bound.
                        __builder3.AddAttribute(71, "Users",
                            (object)(selectedUsersToSkip ?? new List<UserBaseData>()));
                        __builder3.AddAttribute(72, "Template", (object)template);
                        __builder3.AddAttribute(73, "ManualParameters", (object)manualParameterValues);
                        // After the summary step reports a successful send, the whole wizard is
                        // cleared for a new run.
                        __builder3.AddAttribute(74, "OnSuccessSend",
                            (object)EventCallback.Factory.Create(this, ClearWizard));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }));
                __builder.AddComponentReferenceCapture(75, __value => { wizard = (Wizard)__value; });
                __builder.CloseComponent();
            }
            else
            {
                navigationManager.NavigateTo("./index");
            }
        }

    /// <summary>
    /// Picks the MassSendNotifications section out of the communication UI settings; the
    /// null-conditional access yields null when that settings model is absent.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object?> UiSettingsSelector
    {
        get
        {
            return CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.MassSendNotifications);
        }
    }

    /// <summary>
    /// Tells the query editor that a usable filter must output FpUser rows that include the EntryId
    /// column. A new list is built on every read.
    /// </summary>
    private List<RequiredOutputTypeAndColumns> requiredTypesAndColumns
    {
        get
        {
            return new List<RequiredOutputTypeAndColumns>()
            {
                new RequiredOutputTypeAndColumns()
                {
                    RequiredTypeName = nameof(FpUser),
                    RequiredColumnNames = new List<string> { nameof(FpUser.EntryId) }
                }
            };
        }
    }

    /// <summary>
    /// The new query is stored before validation, so userFilter may hold an invalid query. In that
    /// case userFilterIsValid is false and the filter step cannot go forward.
    /// </summary>
    private void UserFilterChanged(SpreadsheetQuery uFilter)
    {
        userFilter = uFilter;
        userFilterIsValid = queryEditor.ValidateQuery();
        if (userFilterIsValid)
            activeStep?.SetSeverity(Severity.Success);
        else
            activeStep?.SetSeverity(Severity.Normal);
    }

    /// <summary>
    /// The selection is emptied first. Clearing the template through its handler also drops the
    /// manual parameters, and the filter is removed before the wizard itself is reset. The search
    /// text is kept.
    /// </summary>
    private void ClearWizard()
    {
        selectedUsersToSkip = new List<UserBaseData>();
        SelectedTemplateChanged(null);
        userFilter = null;
        wizard?.Reset();
    }

    /// <summary>
    /// Invoked by the template step and by ClearWizard with null. Passing null to
    /// ManualParametersChanged clears the values without touching severity, so the severity set
    /// below is the one that sticks.
    /// </summary>
    private void SelectedTemplateChanged(NotificationTemplateModel? selectedTemplate)
    {
        template = selectedTemplate;
        ManualParametersChanged(null);
        if (template != null)
            activeStep?.SetSeverity(Severity.Success);
        else if (activeStep?.Severity != Severity.Normal)
            activeStep?.SetSeverity(Severity.Normal);
    }

    /// <summary>
    /// Serves the user-selection grid. Only paging is taken from the grid's query: limit and offset
    /// are copied into a fresh QueryObject, and anything else in it is not forwarded. For example,
    /// a request with limit 25 and offset 50 reaches the service as exactly that page of the
    /// filtered users.
    /// </summary>
    private async Task<IEnumerable<UserBaseData>> ReadBulkUsers(QueryObject query)
    {
        var pagingQuery = new QueryObject();
        if (query.Limit != null)
        {
            pagingQuery.AddLimit(query.Limit.LimitValue);
        }
        if (query.Offset != null)
        {
            pagingQuery.AddOffset(query.Offset.OffsetValue);
        }
        // Without a filter there is nothing to page through, so the grid gets an empty result and
        // the service is not called.
        if (userFilter == null)
        {
            return Array.Empty<UserBaseData>();
        }

        // The filter's target query selects the rows, and its column selection tells the service
        // which column holds the user id.
        return await advancedQueryService.GetUserBaseDataBulk(new UserBaseDataBulk()
                {
                    Query = userFilter.Target,
                    UserIdColumnSelector = userFilter.Columns
                }, pagingQuery);
    }

    /// <summary>
    /// Counts the users matched by the filter's target query. No column selector is passed here,
    /// and a missing filter counts as 0 without calling the service.
    /// </summary>
    private async Task<int> GetUserCount()
    {
        if (userFilter == null)
        {
            return 0;
        }
        
        return await advancedQueryService.GetUserBaseDataCount(
                new UserBaseDataBulk()
                {
                    Query = userFilter.Target, 
                }
            );
    }

    /// <summary>
    /// The user step reports whether any users are selected; that only colours the step, because
    /// that step can always go forward.
    /// </summary>
    private void UsersSelected(bool value)
    {
        if (value)
            activeStep?.SetSeverity(Severity.Success);
        else
            activeStep?.SetSeverity(Severity.Normal);
    }

    /// <summary>
    /// Null just stores null and leaves the severity alone. A dictionary marks the step Success
    /// only when every value is filled; for example, two values with one still null leave it
    /// Normal.
    /// </summary>
    private void ManualParametersChanged(Dictionary<string, object>? value)
    {
        manualParameterValues = value;
        if (manualParameterValues != null)
        {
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
    /// <summary>
    /// The search text is stored so that it survives re-renders of the template step.
    /// </summary>
    private void ChangedSearchString(string value)
    {
        searchString = value;
    }

    /// <summary>
    /// Counted from zero in the order the steps are built above, index 4 is the summary step. Its
    /// count is fetched on each arrival, so a filter changed in between is reflected.
    /// </summary>
    private async Task StepIndexChanged(int newIndex)
    {
        if (newIndex == 4)
        {
            selectedUserCount = await GetUserCount();
        }
    }
}
