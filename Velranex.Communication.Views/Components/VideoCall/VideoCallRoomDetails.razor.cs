/*
 * Renders a video call room as two expansion panels, one for participants and one for events,
 * building the render tree by hand instead of through markup. On initialization the component
 * reads participant display properties from the UI settings and loads the room by `RoomId`. Edit
 * controls appear only when the Edit operation is enabled in settings and the room's end time has
 * not yet passed. Adding or removing a participant first calls the room service, then changes the
 * local list only when the call succeeds. Event rows get their participant user data attached the
 * first time the events panel opens.
 */
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Models.VideoCall;
using Velranex.Communication.Shared.VideoCall;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;
using Velranex.Reporting.Models;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.General.EnumSelect;
using Velranex.Core.Views.Components.User;
using Velranex.Core.Shared.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velranex.Core.Implementations.Helpers;
namespace Velranex.Communication.Views.Components.VideoCall;

public class VideoCallRoomDetails : UiElement
{
    #region CONSTR

    public VideoCallRoomDetails()
    {
            
    }

    #endregion
    #region PROPERTIES

    [Inject] 
    private PopupService PopupService { get; set; } = null!;

    [Inject] 
    private IVideoCallRoomService RoomService { get; set; } = null!;

    [Inject]
    private ILocalizationService localization { get; set; } = null!;

    [Parameter] 
    public int RoomId { get; set; }

    /// <summary>
    /// Points the base class at the VideoCall section of the communication UI settings, which is
    /// where `GetUiParameter` and `IsOperationAvailable` read from below.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object?> UiSettingsSelector =>
        CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.VideoCall);

    /// <summary>
    /// Configured user fields, shared by the user selector in the add controls and by the
    /// `UserSummaryCard` in each event row; assigned once in `OnInitializedAsync`.
    /// </summary>
    private List<UserDisplayProperty> participantDisplayProps;

    #endregion
    #region FIELDS

    /// <summary>
    /// SVG markup passed as the `Icon` parameter of the icon buttons; `AddIcon` and
    /// `PersonRemoveIcon` are used the same way.
    /// </summary>
    private const string PersonAddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm-9-2V7H4v3H1v2h3v3h2v-3h3v-2H6zm9 4c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>";
    private const string AddIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
    private const string PersonRemoveIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M14,8c0-2.21-1.79-4-4-4S6,5.79,6,8s1.79,4,4,4S14,10.21,14,8z M17,10v2h6v-2H17z M2,18v2h16v-2c0-2.66-5.33-4-8-4 S2,15.34,2,18z\"/></g>";

    private VideoCallRoom? room;
        
    /// <summary>
    /// Mirrors the events panel state so that the `Expanded` attribute keeps the user's choice
    /// across re-renders.
    /// </summary>
    private bool eventIsExpanded = false;
    /// <summary>
    /// Guards the one-time attachment of user data to events in `EventsOpenChanged`.
    /// </summary>
    private bool userBaseDataIsLoaded = false;
    /// <summary>
    /// Toggled by the person-add button; while false, only that button is rendered and the
    /// selector, type picker and add button are hidden.
    /// </summary>
    private bool shownAddParticipant = false;
    /// <summary>
    /// Kept after a successful add, so pressing add again submits the same user.
    /// </summary>
    private UserBaseData? selectedUser = null;
    private VideoCallParticipantType selectedParticipantType = VideoCallParticipantType.User;
    /// <summary>
    /// Starts false and stays false when the room has no end timestamp; only `GetRoomDetails` sets
    /// it.
    /// </summary>
    private bool isParticipantListEditable = false;
        
    #endregion
    #region LIFECYCLE

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Setting the variables based on meta data so Ui can modify the object
        participantDisplayProps = GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>(x => x.VideoCall?.ParticipantProperties);
            
        // The room is loaded after the base initialization and after the display properties are
        // set, so the first render that has a room also has its display settings.
        await GetRoomDetails();
    }

    #endregion
    #region METHODS

    private async Task GetRoomDetails()
    {
        // The result may be null, in which case `BuildRenderTree` renders nothing.
        room = await RoomService.GetById(RoomId,true);
        // The list is editable only while the current local time is before `EndTimestamp`; once
        // the room has ended, the add controls and remove buttons disappear.
        if (room?.EndTimestamp != null) isParticipantListEditable = DateTime.Now.IsBefore((DateTime)room.EndTimestamp);
    }

    private void EventsOpenChanged(bool isExpanded)
    {
        eventIsExpanded = isExpanded;
        // With no events there is nothing to enrich, but the panel state above has already been
        // stored.
        if (room?.Events == null)
        {
            return;
        }
            
        if (isExpanded && !userBaseDataIsLoaded)
        {
            // The flag is set before the lookup, so the lookup runs only once per component
            // instance.
            userBaseDataIsLoaded = true;
            // So we do not need to update every time the events are loaded, just get the participants
            room.Events.ForEach(x=> x.Participant = room.Participants.Select(y=>y.UserData).FirstOrDefault(y => y?.EntryId == x.ParticipantId));
        }
    }

    private async Task AddParticipant()
    {
        // Both cases show the same "no selected user" warning, including when the room itself is
        // missing.
        if (selectedUser == null || room == null)
        {
            PopupService.ShowToast<VideoCallLanguageModel>(ToastType.Warning, x => x.VideoCallRoomForm.NoSelectedUser);
            return;
        }
        // Compares by equality. With `MaxParticipantCount` 5 and five participants, the warning is
        // shown and nothing is sent to the service.
        if (room.MaxParticipantCount == room.Participants.Count)
        {
            PopupService.ShowToast<VideoCallLanguageModel>(ToastType.Warning, x => x.VideoCallRoomForm.TooManyParticipant);
            return;
        }
            
        var newParticipant = new VideoCallParticipant
        {
            UserId = selectedUser.EntryId,
            UserData = selectedUser,
            VideoCallRoomId = room.EntryId,
            ParticipantType = selectedParticipantType
        };

        var result = await RoomService.AddParticipant(newParticipant);

        // The local list changes only after the service reports success; on failure the list is
        // left as it was and no message is shown.
        if (result) room.Participants.Add(newParticipant);
    }

    private async Task RemoveParticipant(VideoCallParticipant participant)
    {
        if (room == null) return;
        // Nothing is removed unless the user answers Yes; any other dialog result returns early.
        var confirmation = await PopupService.ShowMessageDialog<CoreLanguageModel>(DialogType.DeleteNoYes, x => x.Popups.ConfirmDeleteMessage);
        if (confirmation != PopupDialogResult.Yes) return;

        // The server call identifies the participant by room id and user id, not by participant
        // instance.
        var result = await RoomService.RemoveParticipant(room.EntryId,participant.UserId);

        // Removes the same instance that the row's button captured, so the local list stays in
        // step with what is displayed.
        if (result) room.Participants.Remove(participant);
    }

    /// <summary>
    /// Evaluated on every render, so the controls react to both the settings and the end-time
    /// check.
    /// </summary>
    private bool CanEditParticipants() =>
        IsOperationAvailable<CommunicationUiSettingsModel>(x => x.VideoCall?.Operations, UiOperation.Edit) && isParticipantListEditable;
        
    #endregion
    #region RENDERING

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Renders nothing until a room is loaded, because both panels dereference `room`.
        if (room == null) return;

        builder.OpenComponent<MudExpansionPanel>(0);
        builder.AddAttribute(1, "Text", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.Participants));
        // The participants panel is always rendered expanded, with no change callback.
        builder.AddAttribute(2, "Expanded", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderParticipantPanel);
        builder.CloseComponent();

        builder.OpenComponent<MudExpansionPanel>(4);
        builder.AddAttribute(5, "Text", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.Events));
        builder.AddAttribute(6, "Expanded", eventIsExpanded);
        // Two-way binding: `EventsOpenChanged` records the new state, and the callback triggers a
        // re-render of this component.
        builder.AddAttribute(7, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, EventsOpenChanged));
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderEventTable);
        builder.CloseComponent();
    }

    private void RenderParticipantPanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "Class", "ma-2");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            // The grid is always emitted, but it stays empty when editing is not allowed.
            if (CanEditParticipants()) RenderAddParticipantControls(grid);
        }));
        builder.CloseComponent();

        builder.OpenComponent<ParticipantList>(3);
        builder.AddAttribute(4, "Participants", room!.Participants);
        // The `Actions` fragment is omitted entirely when editing is not allowed, so
        // `ParticipantList` receives no per-row actions.
        if (CanEditParticipants())
        {
            builder.AddAttribute(5, "Actions", (RenderFragment<VideoCallParticipant>)(participant => actions =>
            {
                actions.OpenComponent<MudIconButton>(0);
                // Each button captures its own participant, so a click removes that participant's
                // row.
                actions.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveParticipant(participant)));
                actions.AddAttribute(2, "Size", Size.Medium);
                actions.AddAttribute(3, "DropShadow", false);
                actions.AddAttribute(4, "Color", Color.Error);
                actions.AddAttribute(5, "Variant", Variant.Filled);
                actions.AddAttribute(6, "Icon", PersonRemoveIcon);
                actions.CloseComponent();
            }));
        }
        builder.CloseComponent();
    }

    private void RenderAddParticipantControls(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudIconButton>(0);
            item.AddAttribute(1, "Icon", PersonAddIcon);
            item.AddAttribute(2, "Color", Color.Primary);
            // The button is filled while the add controls are open and outlined while they are
            // closed.
            item.AddAttribute(3, "Variant", shownAddParticipant ? Variant.Filled : Variant.Outlined);
            item.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                shownAddParticipant = !shownAddParticipant;
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        // Returning here skips the remaining items. The sequence numbers used below stay fixed
        // literals, so Blazor's diffing stays consistent whether or not these items render.
        if (!shownAddParticipant) return;

        builder.OpenComponent<MudItem>(2);
        builder.AddAttribute(3, "xs", 4);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<VelranexUserSelector>(0);
            item.AddAttribute(1, "Class", "flex-1 d-flex");
            item.AddAttribute(2, "Label", localization.GetString<CoreLanguageModel>(x => x.General.User));
            item.AddAttribute(3, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
            item.AddAttribute(4, "UserSearchDisplayProperties", participantDisplayProps);
            item.AddAttribute(5, "SelectedUser", selectedUser);
            item.AddAttribute(6, "SelectedUserChanged", EventCallback.Factory.Create<UserBaseData>(this, value =>
            {
                // Only stores the choice; nothing is sent until the add button runs
                // `AddParticipant`.
                selectedUser = value;
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(5);
        builder.AddAttribute(6, "xs", 3);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<EnumSelect<VideoCallParticipantType, VideoCallLanguageModel>>(0);
            item.AddAttribute(1, "Label", localization.GetString<VideoCallLanguageModel>(x => x.VideoCallParticipant.ParticipantType));
            item.AddAttribute(2, "Variant", Variant.Outlined);
            item.AddAttribute(3, "Margin", Margin.Dense);
            item.AddAttribute(4, "SelectedValue", selectedParticipantType);
            item.AddAttribute(5, "SelectedValueChanged", EventCallback.Factory.Create<VideoCallParticipantType>(this, value =>
            {
                selectedParticipantType = value;
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(8);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudIconButton>(0);
            // `EventCallback` awaits `AddParticipant` and then re-renders, so a successful add
            // shows up in the list.
            item.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddParticipant));
            item.AddAttribute(2, "Size", Size.Medium);
            item.AddAttribute(3, "DropShadow", false);
            item.AddAttribute(4, "Color", Color.Tertiary);
            item.AddAttribute(5, "Variant", Variant.Filled);
            item.AddAttribute(6, "Icon", AddIcon);
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderEventTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<VideoCallEvent>>(0);
        // The events list is shown as loaded; participant data appears only after the panel has
        // been opened once.
        builder.AddAttribute(1, "Items", room!.Events);
        builder.AddAttribute(2, "HeaderContent", (RenderFragment)(header =>
        {
            AddHeaderCell(header, 0, localization.GetString<VideoCallLanguageModel>(x => x.VideoCallParticipant.Participant));
            // `AddHeaderCell` uses both `sequence` and `sequence + 1`, so the headers step by two:
            // 0/1, 2/3 and 4/5.
            AddHeaderCell(header, 2, localization.GetString<VideoCallLanguageModel>(x => x.VideoCallEvent.MeetingId));
            AddHeaderCell(header, 4, localization.GetString<VideoCallLanguageModel>(x => x.VideoCallEvent.EventType));
        }));
        builder.AddAttribute(3, "RowTemplate", (RenderFragment<VideoCallEvent>)(videoCallEvent => row =>
        {
            row.OpenComponent<MudTd>(0);
            row.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<UserSummaryCard>(0);
                // This may be null when no participant matched or the panel has not been opened
                // yet, so `ParticipantId` is passed as well.
                cell.AddAttribute(1, "UserBaseData", videoCallEvent.Participant);
                cell.AddAttribute(2, "UserId", videoCallEvent.ParticipantId);
                cell.AddAttribute(3, "DisplayProperties", participantDisplayProps);
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(2);
            row.AddAttribute(3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, videoCallEvent.MeetingId)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(4);
            // The cast selects the object overload of `AddContent`, which renders the enum's
            // `ToString` value.
            row.AddAttribute(5, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, (object)videoCallEvent.EventType)));
            row.CloseComponent();
        }));
        builder.AddAttribute(4, "NoRecordsContent", (RenderFragment)(content =>
            content.AddContent(0, localization.GetString<VideoCallLanguageModel>(x => x.VideoCallEvent.NoEvent))));
        builder.CloseComponent();
    }

    private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenComponent<MudTh>(sequence);
        // The header text is captured by the lambda, so each cell renders the string passed in for
        // it.
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, text)));
        builder.CloseComponent();
    }

    #endregion
}
