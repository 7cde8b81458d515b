/*
 * Code-behind for a MudBlazor dialog that creates or edits a tag. OnInitialized picks the mode
 * from whether a Tag parameter was passed. A new tag starts with the given type and a gray colour,
 * with all available languages offered. An edit works on the result of ObjectHelper.Clone of the
 * passed tag and offers the languages already in its name. Confirm then calls the tag service's
 * Create or Update and closes the dialog only when that call succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.Language;
using Velranex.Core.Views.ViewLogic;
using Velranex.Tag.Interfaces.Services;
using Velranex.Tag.Models;
using Velranex.Tag.Models.Language;
using Velranex.Tag.Shared;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

namespace Velranex.Tag.Views.Components;

public partial class TagDialog
{
    /// <summary>
    /// Set once in OnInitialized and used by Confirm to choose between Create and Update.
    /// </summary>
    private OperationType operation;

    private LanguageSelector languageSelector;

    private bool isLoading;

    private Models.Tag data = new Models.Tag();

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

    [Inject] private PopupService popupService { get; set; }

    [Inject] private ITagService tagService { get; set; }

    [Inject] private ILocalizationService localization { get; set; }

    [Parameter] public Models.Tag Tag { get; set; }

    [Parameter] public int UserId { get; set; }

    [Parameter] public TagType TagType { get; set; }

    public HashSet<LanguageData> SelectedLanguages { get; set; } = new HashSet<LanguageData>();

    protected override void OnInitialized()
    {
        SelectedLanguages = localization.AvailableLanguages.Select(x => new LanguageData
        {
            CultureInfo = x,
            LanguageFlagImagePath = localization.GetLanguageFlagImagePath(x)
        }).ToHashSet();

        if (Tag == null)
        {
            operation = OperationType.New;
            data = new Models.Tag()
            {
                Type = TagType,
                ColorCode = Colors.Gray.Default
            };

            SelectedLanguages = localization.AvailableLanguages.Select(x => new LanguageData
            {
                CultureInfo = x,
                LanguageFlagImagePath = localization.GetLanguageFlagImagePath(x)
            }).ToHashSet();
        }
        else
        {
            data = ObjectHelper.Clone(Tag);
            operation = OperationType.Modify;
            // Overwrites the TagType parameter with the edited tag's own type so the two agree.
            TagType = Tag.Type;

            // Each key of Tag.Name is read as a culture name, so a tag named in two cultures
            // offers exactly those two languages.
            SelectedLanguages = Tag.Name.Select(x => new LanguageData
            {
                CultureInfo = new(x.Key),
                LanguageFlagImagePath = localization.GetLanguageFlagImagePath(new(x.Key))
            }).ToHashSet();
        }

        // Escape, backdrop clicks and the close button are all disabled, so the user leaves
        // through Cancel or Confirm.
        var options = new DialogOptions
        {
            CloseOnEscapeKey = false,
            MaxWidth = MaxWidth.Large,
            BackdropClick = false,
            Position = DialogPosition.Center,
            CloseButton = false
        };
        MudDialog?.SetOptions(options);
    }

    private void Cancel()
    {
        MudDialog?.Cancel();
    }

    private async Task Confirm()
    {
        isLoading = true;
        var successful = false;

        if (operation == OperationType.New)
        {
            // The owner is assigned only for new tags; edits keep the owner already stored on the
            // tag.
            data.OwnerId = UserId;

            // Success means Create returned a non-null result.
            successful = await tagService
                .Create
                (
                    data,
                    result => DefaultErrorProvider.ShowDefaultCreateSuccessMessage(result, popupService)
                ) != null;
        }
        else if (operation == OperationType.Modify && Tag != null)
        {
            // Update gets both the untouched Tag and the edited data. In Modify mode with Tag
            // null, no call is made and successful stays false.
            successful = await tagService
                .Update
                (
                    data.EntryId,
                    Tag,
                    data,
                    null,
                    null,
                    result => DefaultErrorProvider.ShowDefaultEditSuccessMessage(result, popupService)
                );
        }

        isLoading = false;

        // On failure the dialog stays open, keeping the user's edits in data.
        if (successful)
        {
            MudDialog?.Close();
        }
    }
}
