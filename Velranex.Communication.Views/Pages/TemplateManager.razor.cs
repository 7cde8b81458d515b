/*
 * Hosts the notification template list and fills its ToolBarContent and RowActions slots with
 * MudBlazor icon buttons. Each button is added only when IsOperationAvailable allows the matching
 * Create, Read, Edit or Delete operation under the TemplateManager settings. Create, view and edit
 * all open NotificationTemplateEditorDialog and then reload the list's current page. Delete first
 * asks for confirmation, then calls the template service and reloads the list when the service
 * reports success. The captured reference to TemplateList is the shared state that lets these
 * handlers refresh the list.
 */
using System;
using System.Threading.Tasks;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Models;
using Velranex.Communication.Views.Components.NotificationTemplate;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Velranex.Core.Shared.UI;
using Velranex.Core.Views.ViewLogic;
using Velranex.Core.Views.Components.Base;
using System.Collections.Generic;
using Velranex.Core.Views.Layouts;

namespace Velranex.Communication.Views.Pages;
/// <summary>
/// Represents the template manager page, that contains template list with management buttons (create, edit, view, delete)
/// </summary>
[Route("/template-manager")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class TemplateManager : UiElement
{
    [Inject] private NavigationManager navigationManager { get; set; } = null!;
    [Inject] private INotificationTemplateService templateService { get; set; } = null!;
    [Inject] private PopupService popupService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;

    /// <summary>
    /// Assigned by the component reference capture when TemplateList renders, so each handler
    /// reloads the same list instance that showed the clicked button.
    /// </summary>
    private TemplateList templateListComponent = null!;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When this is false, nothing is rendered and the page redirects to ./index, as the last
        // line of this method shows.
        if (RenderInCurrentScope)
        {
            builder.OpenComponent<TemplateList>(0);
            // The toolbar fragment is built inside this component's render method, so its sequence
            // numbers continue from the outer builder's numbers rather than restarting at zero.
            builder.AddAttribute(1, "ToolBarContent", (RenderFragment)(toolBarBuilder =>
            {
                // The ?. in the selector keeps a missing TemplateManager section from throwing
                // inside the lambda; the base method's handling of that null result decides
                // whether the create button appears.
                if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.TemplateManager?.Operations, UiOperation.Create))
                {
                    toolBarBuilder.OpenComponent<MudIconButton>(2);
                    toolBarBuilder.AddAttribute(3, "Variant", Variant.Filled);
                    toolBarBuilder.AddAttribute(4, "Color", Color.Tertiary);
                    toolBarBuilder.AddAttribute(5, "DropShadow", false);
                    toolBarBuilder.AddAttribute(6, "Icon", Icons.Material.Filled.Add);
                    // With no arguments, OpenTemplateEditorDialog uses template null and
                    // isDidabled false, so the dialog title becomes the localized
                    // CreateNewTemplate text.
                    toolBarBuilder.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenTemplateEditorDialog()));
                    toolBarBuilder.CloseComponent();
                }
            }));
            // TemplateList invokes this fragment once per row, and each lambda captures that row's
            // template, so the buttons in a row act only on their own template.
            builder.AddAttribute(8, "RowActions", (RenderFragment<NotificationTemplateModel>)(template => rowBuilder =>
            {
                rowBuilder.OpenComponent<MudStack>(9);
                rowBuilder.AddAttribute(10, "Class", "my-1");
                rowBuilder.AddAttribute(11, "Spacing", 1);
                rowBuilder.AddAttribute(12, "Row", true);
                rowBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(stackBuilder =>
                {
                    // The view button opens the same editor dialog as edit, passing true so that
                    // Disabled is set.
                    if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.TemplateManager?.Operations, UiOperation.Read))
                    {
                        stackBuilder.OpenComponent<MudIconButton>(14);
                        stackBuilder.AddAttribute(15, "Icon", Icons.Material.Filled.RemoveRedEye);
                        stackBuilder.AddAttribute(16, "Color", Color.Success);
                        stackBuilder.AddAttribute(17, "Size", Size.Small);
                        stackBuilder.AddAttribute(18, "Variant", Variant.Outlined);
                        stackBuilder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenTemplateEditorDialog(template, true)));
                        stackBuilder.CloseComponent();
                    }
                    // The edit button passes false, so the dialog opens with Disabled false for
                    // the existing template.
                    if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.TemplateManager?.Operations, UiOperation.Edit))
                    {
                        stackBuilder.OpenComponent<MudIconButton>(20);
                        stackBuilder.AddAttribute(21, "Icon", Icons.Material.Filled.Edit);
                        stackBuilder.AddAttribute(22, "Color", Color.Info);
                        stackBuilder.AddAttribute(23, "Size", Size.Small);
                        stackBuilder.AddAttribute(24, "Variant", Variant.Outlined);
                        stackBuilder.AddAttribute(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenTemplateEditorDialog(template, false)));
                        stackBuilder.CloseComponent();
                    }
                    // The delete button passes the row's EntryId. That value may be null, and
                    // DeleteTemplate then returns without prompting.
                    if (IsOperationAvailable<CommunicationUiSettingsModel>(x => x.TemplateManager?.Operations, UiOperation.Delete))
                    {
                        stackBuilder.OpenComponent<MudIconButton>(26);
                        stackBuilder.AddAttribute(27, "Icon", Icons.Material.Filled.Delete);
                        stackBuilder.AddAttribute(28, "Size", Size.Small);
                        stackBuilder.AddAttribute(29, "Variant", Variant.Outlined);
                        stackBuilder.AddAttribute(30, "Color", Color.Error);
                        stackBuilder.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTemplate(template.EntryId)));
                        stackBuilder.CloseComponent();
                    }
                }));
                rowBuilder.CloseComponent();
            }));
            // Keeps the rendered TemplateList instance so that OpenTemplateEditorDialog and
            // DeleteTemplate can call its refresh methods.
            builder.AddComponentReferenceCapture(32, value => templateListComponent = (TemplateList)value);
            builder.CloseComponent();
            return;
        }

        navigationManager.NavigateTo("./index");
    }

    /// <inheritdoc/>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object?> UiSettingsSelector => CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.TemplateManager);

    /// <summary>
    /// Opens template editor dialog
    /// </summary>
    private async Task OpenTemplateEditorDialog(NotificationTemplateModel? template = null, bool isDidabled = false)
    {
        // For a new template the title is the localized CreateNewTemplate string. For an existing
        // one, template.Name goes through GetStringOrDefault with an empty default.
        var title = template == null
            ? localization.GetString((NotificationTemplateLanguageModel x) => x.Pages.Template.CreateNewTemplate)
            : localization.GetStringOrDefault(template.Name, "");

        // Data carries the template, or null when creating. Disabled is true only when the call
        // comes from the view button.
        await popupService.ShowDialog<NotificationTemplateEditorDialog>(title, new Dictionary<string, object?>()
        {
            {"Data", template },
            {"Disabled", isDidabled }
        });

        // This runs after the dialog task completes, whatever the dialog outcome, so the list is
        // reloaded after view as well as after create or edit.
        await templateListComponent.RefreshPageData();
    }

    /// <summary>
    /// Deletes template with given id
    /// </summary>
    private async Task DeleteTemplate(int? templateId)
    {
        // A template without an EntryId cannot be deleted, so no confirmation is shown for it.
        if (templateId == null)
            return;

        var result = await popupService.ShowMessageDialog<CoreLanguageModel>(DialogType.YesNo, (x => x.Popups.ConfirmDeleteMessage));

        // The && stops the service call unless the user answered Yes. The cast cannot fail because
        // null was handled above. The callback passes the service response to the default
        // delete-success message.
        if (result == PopupDialogResult.Yes && await templateService.DeleteNotificationTemplateById((int)templateId, response => DefaultErrorProvider.ShowDefaultDeleteSuccessMessage(response, popupService)))
        {
            // The list is reloaded only when the service call returns true, so it keeps its rows
            // after a refusal or a failed delete.
            await templateListComponent.RefreshData();
        }
    }
}
