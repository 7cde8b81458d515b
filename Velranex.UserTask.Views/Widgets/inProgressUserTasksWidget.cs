/*
 * Shows a dashboard card with the number of the signed-in user's in-progress tasks and sends the
 * user to the own-task page when the card is clicked. OnInitializedAsync sets loading, looks up
 * the current user, queries the task service with a status filter and a user filter, and stores
 * the count of the result. BuildRenderTree reads the two fields loading and unCompletedTaskCount
 * to choose between a spinner and the count panel. Nothing in this class reloads the count after
 * initialization, so it reflects the moment the widget was set up.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Widgets;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Models.Language;
using Velranex.UserTask.Models.UI;
using Velranex.UserTask.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velranex.UserTask.Views.Widgets;

/// <summary>
/// Widget for displaying the count of UserTasks with the status 'In Progress'
/// </summary>
public class InProgressUserTasksWidget : WidgetBase
{
    [Inject] private ILocalizationService localization { get; set; }
    [Inject] private NavigationManager navigation { get; set; }
    [Inject] private IUserService userService { get; set; }
    /// <summary>
    /// Only its Get method is used, and only the Count of what Get returns is kept.
    /// </summary>
    [Inject] private IUserTaskService taskService { get; set; }

    /// <summary>
    /// Number of tasks returned by the in-progress query for the current user. It keeps its default
    /// of 0 when no user is found, and it also decides the color of the displayed number.
    /// </summary>
    private int unCompletedTaskCount;
    /// <summary>
    /// Starts false but is set true before the first await in OnInitializedAsync, so the first
    /// render already shows the spinner.
    /// </summary>
    private bool loading;

    /// <summary>
    /// The integer passed with each Open/Add call is a sequence number that Blazor uses to match
    /// frames between renders. Each one must stay unique and constant within this method, and new
    /// frames need unused numbers rather than a renumbering of existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // When RenderInCurrentScope is false the widget renders nothing at all; unlike the pages,
        // it does not redirect.
        if (RenderInCurrentScope)
        {
            __builder.OpenComponent<MudCard>(0);
            __builder.AddAttribute(1, "Style", "cursor: pointer");
            // The handler sits on the whole card, so a click anywhere inside it, including on the
            // count or the right-hand icon, navigates to the own-task page. The relative path
            // resolves against the app's base URI.
            __builder.AddAttribute(2, "onclick", (Action)(() => navigation.NavigateTo("./owntask")));
            __builder.AddAttribute(3, "Elevation", (int)0);
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
            {
                // Read at render time. Blazor rerenders after OnInitializedAsync completes, and
                // that render swaps the spinner for the count panel.
                if (loading)
                {
                    __builder2.OpenComponent<MudStack>(5);
                    __builder2.AddAttribute(6, "AlignItems", AlignItems.Center);
                    __builder2.AddAttribute(7, "Justify", Justify.Center);
                    __builder2.AddAttribute(8, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        // The 70px indeterminate circle roughly matches the 70px avatar that
                        // replaces it once loading ends.
                        __builder3.OpenComponent<MudProgressCircular>(9);
                        __builder3.AddAttribute(10, "Class", "ma-5");
                        __builder3.AddAttribute(11, "Color", Color.Default);
                        __builder3.AddAttribute(12, "Style", "height:70px;width:70px;");
                        __builder3.AddAttribute(13, "Indeterminate", (bool)(true));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }
                else
                {
                    __builder2.OpenComponent<MudCardContent>(14);
                    __builder2.AddAttribute(15, "Class", "pa-0");
                    __builder2.AddAttribute(16, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<MudPaper>(17);
                        __builder3.AddAttribute(18, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenComponent<MudStack>(19);
                            __builder4.AddAttribute(20, "Row", (bool)(true));
                            __builder4.AddAttribute(21, "AlignItems", AlignItems.Stretch);
                            __builder4.AddAttribute(22, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                // Left column of the row: a fixed 150px tinted panel holding the
                                // avatar. Because the row uses AlignItems.Stretch, this panel
                                // takes the full height of the row.
                                __builder5.OpenComponent<MudPaper>(23);
                                __builder5.AddAttribute(24, "Elevation", (int)0);
                                __builder5.AddAttribute(25, "Width", "150px");
                                __builder5.AddAttribute(26, "Class", "mud-theme-tertiary align-content-center d-flex justify-center");
                                __builder5.AddAttribute(27, "ChildContent", (RenderFragment)((__builder6) =>
                                {
                                    __builder6.OpenComponent<MudStack>(28);
                                    __builder6.AddAttribute(29, "Justify", Justify.Center);
                                    __builder6.AddAttribute(30, "AlignItems", AlignItems.Center);
                                    __builder6.AddAttribute(31, "ChildContent", (RenderFragment)((__builder7) =>
                                    {
                                        __builder7.OpenComponent<MudAvatar>(32);
                                        __builder7.AddAttribute(33, "Color", Color.Secondary);
                                        __builder7.AddAttribute(34, "Elevation", (int)2);
                                        __builder7.AddAttribute(35, "Style", "width:70px; height:70px;");
                                        __builder7.AddAttribute(36, "Size", Size.Large);
                                        __builder7.AddAttribute(37, "ChildContent", (RenderFragment)((__builder8) =>
                                        {
                                            __builder8.OpenComponent<MudIcon>(38);
                                            // The icon is given as raw SVG path markup rather than
                                            // as a named icon constant.
                                            __builder8.AddAttribute(39, "Icon", "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><path d=\"M14,2H6C4.9,2,4.01,2.9,4.01,4L4,20c0,1.1,0.89,2,1.99,2H18c1.1,0,2-0.9,2-2V8L14,2z M10.94,18L7.4,14.46l1.41-1.41 l2.12,2.12l4.24-4.24l1.41,1.41L10.94,18z M13,9V3.5L18.5,9H13z\"/></g>");
                                            __builder8.AddAttribute(40, "Style", "width:50px; height:50px;");
                                            __builder8.AddAttribute(41, "Color", Color.Tertiary);
                                            __builder8.CloseComponent();
                                        }));
                                        __builder7.CloseComponent();
                                    }));
                                    __builder6.CloseComponent();
                                }));
                                __builder5.CloseComponent();

                                __builder5.AddMarkupContent(42, @"

                        ");

                                // Middle column, which takes the remaining width. It stacks three
                                // lines: the localized YouHave label, the count, and the localized
                                // InProgressTasks label.
                                __builder5.OpenComponent<MudStack>(43);
                                __builder5.AddAttribute(44, "Spacing", (int)1);
                                __builder5.AddAttribute(45, "Style", "width: 100%");
                                __builder5.AddAttribute(46, "Class", "py-3");
                                __builder5.AddAttribute(47, "ChildContent", (RenderFragment)((__builder6) =>
                                {
                                    __builder6.OpenComponent<MudText>(48);
                                    __builder6.AddAttribute(49, "Typo", Typo.h5);
                                    __builder6.AddAttribute(50, "ChildContent", (RenderFragment)((__builder7) =>
                                    {
                                        __builder7.AddContent(51, localization.GetString<UserTaskLanguageModel>(x => x.Widgets.YouHave));
                                    }));
                                    __builder6.CloseComponent();

                                    __builder6.AddMarkupContent(52, @"

                            ");

                                    __builder6.OpenComponent<MudText>(53);
                                    // Uses Info when there is at least one task and Success when
                                    // there are none. For example, a count of 3 is shown in Info
                                    // and a count of 0 in Success.
                                    __builder6.AddAttribute(54, "Color", unCompletedTaskCount > 0 ? Color.Info : Color.Success);
                                    __builder6.AddAttribute(55, "Typo", Typo.h2);
                                    __builder6.AddAttribute(56, "ChildContent", (RenderFragment)((__builder7) =>
                                    {
                                        __builder7.OpenElement(57, "strong");
                                        // The integer is rendered as text inside a strong element.
                                        // This branch is hidden while loading, so a 0 appears only
                                        // when no user was found or the query returned no tasks.
                                        __builder7.AddContent(58, unCompletedTaskCount);
                                        __builder7.CloseElement();
                                    }));
                                    __builder6.CloseComponent();

                                    __builder6.AddMarkupContent(59, @"

                            ");

                                    __builder6.OpenComponent<MudText>(60);
                                    __builder6.AddAttribute(61, "Typo", Typo.input);
                                    __builder6.AddAttribute(62, "ChildContent", (RenderFragment)((__builder7) =>
                                    {
                                        __builder7.AddContent(63, localization.GetString<UserTaskLanguageModel>(x => x.Widgets.InProgressTasks));
                                    }));
                                    __builder6.CloseComponent();
                                }));
                                __builder5.CloseComponent();

                                __builder5.AddMarkupContent(64, @"

                        ");

                                // Right column: an icon whose tooltip title is the localized View
                                // text. It has no handler of its own and relies on the card's
                                // click.
                                __builder5.OpenComponent<MudStack>(65);
                                __builder5.AddAttribute(66, "Justify", Justify.Center);
                                __builder5.AddAttribute(67, "Class", "mr-4");
                                __builder5.AddAttribute(68, "AlignItems", AlignItems.Center);
                                __builder5.AddAttribute(69, "ChildContent", (RenderFragment)((__builder6) =>
                                {
                                    __builder6.OpenComponent<MudIcon>(70);
                                    __builder6.AddAttribute(71, "Size", Size.Large);
                                    __builder6.AddAttribute(72, "Title", localization.GetString<CoreLanguageModel>(x => x.General.View));
                                    __builder6.AddAttribute(73, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M8.59 16.59L13.17 12 8.59 7.41 10 6l6 6-6 6-1.41-1.41z\"/>");
                                    __builder6.CloseComponent();
                                }));
                                __builder5.CloseComponent();
                            }));
                            __builder4.CloseComponent();
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// Selects the OwnTask section of the user task UI settings, the same section the OwnTask page
    /// uses.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<UserTaskUiSettingsModel>(x => x?.OwnTask);

    protected override async Task OnInitializedAsync()
    {
        // Set before the first await so that the render triggered while the lookups are pending
        // shows the spinner.
        loading = true;
        // When no user is found, the count stays zero and loading ends.
        var user = await userService.GetOwnUser();
        if (user == null)
        {
            loading = false;
            return;
        }
        // Builds one query with two filters, status InProgress and the user's EntryId, each added
        // with FilterType.Contains.
        var query = new QueryObject()
            .AddFilter("Status", UserTaskStatus.InProgress, FilterType.Contains)
            .AddFilter("UserId", user.EntryId, FilterType.Contains);

        // Only the Count of the returned tasks is kept; the list itself is not stored.
        unCompletedTaskCount = (await taskService.Get(query)).Count;
        // Cleared only after the count is assigned, so no render shows the count panel before the
        // real number is in place.
        loading = false;
    }
}
