using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.VideoCall;
using Velranex.Communication.Validators.Ui;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Communication.Views.Components.VideoCall;

/// <summary>
/// Dialog that creates a room (no Value), edits a copy of Value, or shows Value read-only: name,
/// description, start, end and the participant limit. Save checks the room first and closes the
/// dialog only when the backend accepted it.
/// </summary>
public partial class VideoCallRoomForm
{
    private const int DEFAULT_MAX_PARTICIPANT_COUNT = 2;

    [CascadingParameter] private MudDialogInstance? MudDialog { get; set; }

    [Parameter] public VideoCallRoom? Value { get; set; }

    [Parameter] public bool IsReadOnly { get; set; }

    [Inject] private IVideoCallRoomService roomService { get; set; } = null!;
    [Inject] private ILocalizationService localization { get; set; } = null!;
    [Inject] private PopupService popupService { get; set; } = null!;

    private VideoCallRoom room = new();
    private List<string> errors = new();

    private string Title => Value == null
        ? localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomForm.NewRoom)
        : localization.GetStringOrDefault(Value.Name, localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomForm.EditRoom));

    protected override void OnInitialized()
    {
        // The form edits a copy, so a cancelled edit leaves the caller's room as it was.
        room = Value?.Clone() ?? new VideoCallRoom
        {
            Name = new LocalizedString(),
            Description = new LocalizedString(),
            MaxParticipantCount = DEFAULT_MAX_PARTICIPANT_COUNT
        };
        MudDialog?.SetOptions(new DialogOptions { MaxWidth = MaxWidth.Medium, FullWidth = true });
    }

    private async Task Save()
    {
        var validation = await new VideoCallRoomValidator(localization).ValidateAsync(room);
        errors = validation.Errors.Select(x => x.ErrorMessage).ToList();
        if (!validation.IsValid)
            return;

        var saved = Value == null
            ? await roomService.Create(room, result => DefaultErrorProvider.ShowDefaultCreateSuccessMessage(result, popupService)) != null
            : await roomService.Update(Value.EntryId, Value, room, onSuccess: result => DefaultErrorProvider.ShowDefaultEditSuccessMessage(result, popupService));

        if (saved)
            MudDialog?.Close(DialogResult.Ok(room));
    }

    private void Cancel() => MudDialog?.Cancel();
}
