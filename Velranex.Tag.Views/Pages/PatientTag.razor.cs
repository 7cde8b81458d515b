/*
 * Shows patient tags in a data grid and lets the user create, edit or delete them through dialogs.
 * The grid's query delegate starts out returning an empty list, and OnInitializedAsync swaps it
 * for ReadFilteredPatientTags. Reads and counts both pass through CreateFilteredQueryObject, which
 * adds a filter so only tags of type Patient reach the service. After a dialog finishes, the grid
 * is refreshed if it is bound.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Models;
using Velranex.Tag.Models.Language;
using Velranex.Tag.Models.UI;
using Velranex.Tag.Shared;
using Velranex.Tag.Views.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DialogType = Velranex.Core.Models.General.Popup.DialogType;
using Task = System.Threading.Tasks.Task;

namespace Velranex.Tag.Views.Pages;

public partial class PatientTag : UiElement
{
    [Inject]
    private NavigationManager navigationManager { get; set; }

    [Inject]
    private PopupService popupService { get; set; }

    [Inject]
    private IUserService userService { get; set; }
    
    [Inject]
    private ITagService tagService { get; set; }

    [Inject]
    private ILocalizationService localization { get; set; }

    private IDataGrid<Models.Tag> dataGrid;

    /// <summary>
    /// Until initialization assigns the real reader, any grid query gets an empty result instead of
    /// calling the service.
    /// </summary>
    private Func<QueryObject, Task<IEnumerable<Models.Tag>>> queryMethod = _ => Task.FromResult(new List<Models.Tag>().AsEnumerable());

    /// <summary>
    /// Picks the PatientTag section from the tag UI settings; the null-conditional yields null when
    /// that settings model is absent.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
            CreateUiSettingsSelector<TagUiSettingsModel>(x => x?.PatientTag);

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        queryMethod = ReadFilteredPatientTags;
    }

    public async Task<IEnumerable<Models.Tag>?> ReadFilteredPatientTags(QueryObject query)
    {
        var response = await tagService.Get(CreateFilteredQueryObject(query));
        return response;
    }

    private async Task<int> CountEntities(QueryObject query)
    {
        var count = await tagService.GetCount(CreateFilteredQueryObject(query));
        return (int)count!;
    }

    private QueryObject CreateFilteredQueryObject(QueryObject query)
    {
        // Adds the Type equals Patient filter to the grid's query, so paging and sorting stay on
        // the patient subset.
        return query.AddFilter("Type", TagType.Patient.ToString(), FilterType.Equal);
    }

    public async Task CreateOrEditTag(Models.Tag tag)
    {
        var parameters =
            new Dictionary<string, object>
            {
                { nameof(TagDialog.TagType), TagType.Patient }
            };
        // A null tag opens the dialog in create mode with only the tag type; a non-null tag is
        // edited and also needs the current user's id.
        if (tag is not null)
        {
            var user = await userService.GetOwnUser();
            // If the current user cannot be loaded, the edit dialog is never shown and the grid is
            // not refreshed.
            if (user is null) return;
            var userId = user.EntryId;
            parameters.Add(nameof(TagDialog.Tag), tag);
            parameters.Add(nameof(TagDialog.UserId), userId);
        }

        await popupService.ShowDialog<TagDialog, Models.Tag>(null, parameters);
        // Refreshes after the dialog call returns, whatever the dialog's result; the null check
        // covers a grid that is not bound yet.
        dataGrid?.RefreshData();
    }

    public async Task DeleteTag(Models.Tag tag)
    {
        var popupResult = await popupService.ShowMessageDialog(new PopupSettings
        {
            CancelButtonText = localization.GetString<CoreLanguageModel>(x => x.General.Cancel),
            ConfirmButtonText = localization.GetString<CoreLanguageModel>(x => x.General.Delete),
            Type = DialogType.Warning,
            Message = localization.GetString<TagLanguageModel>(x => x.Pages.Tags.ConfirmTagDelete, tag.Name),
            Title = localization.GetString<TagLanguageModel>(x => x.Pages.Tags.DeleteTag)
        });

        // Any result other than Ok, such as cancel, leaves the tag untouched.
        if (popupResult is PopupDialogResult.Ok)
        {
            // The success message and the grid refresh run inside the callback given to Delete.
            await tagService.Delete(tag.EntryId, async response =>
            {
                await DefaultErrorProvider.ShowDefaultDeleteSuccessMessage(response, popupService);
                if (dataGrid is not null)
                {
                    await dataGrid.RefreshData();
                }
            });
        }
    }
}
