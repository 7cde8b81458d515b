/*
 * Shows one video call room, chosen by the RoomId query value, as an embedded frame below a row
 * with a back button, a pop-out button and a header. On init it drops any pop-out dialog of its
 * own that is still open, loads the join details from the room service and builds the frame
 * address by adding call options to the room URL's query. Popping out hands the same frame
 * template to the layout's dialog and hides the inline copy. Closing the dialog clears it and
 * navigates back to this page with the same room id.
 */
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.VideoCall;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Layouts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Linq.Expressions;
using System.Web;

namespace Velranex.Communication.Views.Pages;

[Route("/video-call")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class VideoCallRoom : FendaRaComponentBase
{
    [Inject] private IVideoCallRoomService RoomService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ILocalizationService localization { get; set; }

    [CascadingParameter] public AuthorizedLayout Layout { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "RoomId")]
    public string RoomId { get; set; }

    private JoinVideoCallRoom callRoom;
    private string roomUrlWithQuery;
    private bool isPoppedUp;
    /// <summary>
    /// Marks the layout dialog as this page's, so a new visit can clear its own pop-out without
    /// touching dialogs opened by other pages.
    /// </summary>
    private const string ID = "VideoCall";

    /// <summary>
    /// The inline view and the layout dialog both use this template. Its sequence numbers carry on
    /// from the last one BuildRenderTree uses.
    /// </summary>
    public RenderFragment PopupTemplate => frameBuilder =>
    {
        frameBuilder.OpenElement(27, "iframe");
        frameBuilder.AddAttribute(28, "src", roomUrlWithQuery);
        frameBuilder.AddAttribute(29, "allow", "camera; microphone; fullscreen; speaker; display-capture;");
        frameBuilder.CloseElement();
    };

    protected override async Task OnInitializedAsync()
    {
        if (Layout?.DialogData?.Identifier == ID)
        {
            Layout.DialogData = null;
            Layout.ViewChanged();
        }
        // Navigation is only requested here and the method carries on. GetJoinRoomDetails makes
        // the same check and returns before parsing.
        if (string.IsNullOrWhiteSpace(RoomId))
        {
            BackToRoomList();
        }
        await GetJoinRoomDetails();
        await base.OnInitializedAsync();
    }
    private async Task GetJoinRoomDetails()
    {
        if (string.IsNullOrWhiteSpace(RoomId))
        {
            return;
        }

        // RoomId must be integer text: a value such as "12a" makes int.Parse throw
        // FormatException. A null result leaves roomUrlWithQuery unset, so only the button row is
        // rendered.
        callRoom = await RoomService.GetVideoCallJoinDetails(int.Parse(RoomId));

        if (callRoom == null)
        {
            return;
        }
        // Options already in the room URL's query are kept. Add puts a second value on a key that
        // is already there instead of replacing it.
        UriBuilder builder = new UriBuilder(callRoom.RoomUrl);
        var query = HttpUtility.ParseQueryString(builder.Query);

        query.Add("screenshare", "on");
        query.Add("chat", callRoom.ChatEnabled ? "on" : "off");
        // The name is added to the collection as is, and it is escaped once when the query is
        // turned into a string.
        query.Add("displayName", callRoom.DisplayName);
        query.Add("leaveButton", callRoom.LeaveButtonEnabled ? "on" : "off");
        query.Add("lowData", callRoom.LowDataEnabled ? "on" : "off");
        query.Add("subgridLabels", callRoom.SubgridLabelsEnabled ? "on" : "off");
        if (callRoom.AudioOffWhenJoin)
        {
            query.Add("audio", "off");
        }
        if (callRoom.BackgroundTransparent)
        {
            query.Add("background", "off");
        }
        if (callRoom.FloatingSelfViewEnabled)
        {
            query.Add("floatSelf", "");
        }
        if (callRoom.MinimalUi)
        {
            query.Add("minimal", "");
        }
        // Unlike the other options, people is sent only to switch the participant list off, which
        // happens when ParticipantListEnabled is false.
        if (!callRoom.ParticipantListEnabled)
        {
            query.Add("people", "off");
        }
        if (callRoom.VideoOffWhenJoin)
        {
            query.Add("video", "off");
        }


        // The rebuilt query replaces the old one whole, so keys from the original URL come back
        // only through the parsed collection.
        builder.Query = query.ToString();
        roomUrlWithQuery = builder.ToString();
    }

    private void BackToRoomList()
    {
        NavigationManager.NavigateTo("/video-call-room-list", false, false);
    }
    /// <summary>
    /// With no cascading layout there is nowhere to show the dialog, so the page stays as it is.
    /// Otherwise isPoppedUp stops BuildRenderTree from adding the inline frame, so the call runs in
    /// one frame only.
    /// </summary>
    private void PopupVideocall()
    {
        if (Layout == null)
        {
            return;
        }

        Layout.DialogData = new LayoutPopupDialog
        {
            Identifier = ID,
            PopupTemplate = PopupTemplate,
            MinSize = new[] { 450, 450 },
            OnClose = EventCallback.Factory.Create(this, OnClosePopupDialog)
        };
        Layout.ViewChanged();

        isPoppedUp = true;
    }

    /// <summary>
    /// Navigates back to this page with the same RoomId. The dialog is cleared only when a layout
    /// is present, while isPoppedUp is reset either way.
    /// </summary>
    private void OnClosePopupDialog()
    {
        NavigationManager.NavigateTo($"/video-call?RoomId={RoomId}", false, false);

        isPoppedUp = false;
        if (Layout == null)
        {
            return;
        }

        Layout.DialogData = null;
        Layout.ViewChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudStack>(0);
        __builder.AddAttribute(1, "Row", true);
        __builder.AddAttribute(2, "Class", "d-flex");
        __builder.AddAttribute(3, "Spacing", 2);
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudIconButton>(5);
            contentBuilder.AddAttribute(6, "Class", "px-4");
            contentBuilder.AddAttribute(7, "DropShadow", false);
            contentBuilder.AddAttribute(8, "Icon", Icons.Material.Filled.ArrowBack);
            contentBuilder.AddAttribute(9, "Variant", Variant.Filled);
            contentBuilder.AddAttribute(10, "Color", Color.Primary);
            contentBuilder.AddAttribute(11, "Size", Size.Large);
            contentBuilder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackToRoomList));
            contentBuilder.CloseComponent();
            contentBuilder.AddMarkupContent(13, "\r\n    ");
            contentBuilder.OpenComponent<MudIconButton>(14);
            contentBuilder.AddAttribute(15, "Class", "px-4");
            contentBuilder.AddAttribute(16, "DropShadow", false);
            contentBuilder.AddAttribute(17, "Icon", Icons.Material.Filled.OpenInNew);
            contentBuilder.AddAttribute(18, "Variant", Variant.Filled);
            contentBuilder.AddAttribute(19, "Color", Color.Primary);
            contentBuilder.AddAttribute(20, "Size", Size.Large);
            contentBuilder.AddAttribute(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PopupVideocall));
            contentBuilder.CloseComponent();
            contentBuilder.AddMarkupContent(22, "\r\n    ");
            contentBuilder.OpenComponent<ContentHeader>(23);
            contentBuilder.AddAttribute(24, "Class", "flex-grow-1");
            contentBuilder.AddAttribute(25, "HeaderText", localization.GetString<VideoCallLanguageModel>(x => x.VideoCall));
            contentBuilder.CloseComponent();
        }));
        __builder.CloseComponent();
        // The inline frame needs loaded join details and a built address, and it is left out while
        // the call is popped out.
        if (!isPoppedUp && callRoom != null && !string.IsNullOrEmpty(roomUrlWithQuery))
        {
            __builder.AddContent(26, PopupTemplate);
        }
    }
}
