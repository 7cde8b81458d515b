/*
 * Shows a profile picture in an avatar and, unless ReadOnly is set, an edit button that replaces
 * or removes the picture. The img element is first rendered with a static default path. After
 * every parameter set, SetProfilePicture fetches the real bytes from the user service and passes
 * them to the JavaScript service, which fills the element found by its id. The edit path opens the
 * picture dialog, uploads the chosen bytes as an attachment, deletes the old attachment, saves the
 * cascading UserProfile with the new id and reloads the image. When the profile is the current
 * user's own, it also updates the layout's picture.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Shared;
using Velranex.Core.Views.Components.Profile.Dialogs;
using Velranex.Core.Views.Layouts;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile;

public class ProfilePicture : ComponentBase
{
    /// <summary>
    /// Used both as the img id at render time and as the target of the JavaScript image update, so
    /// the two must stay the same.
    /// </summary>
    private const string PROFILE_PICTURE_ELEMENT_ID = "personal-profile-picture-img";
    /// <summary>
    /// Every upload is sent with this content type, whatever the image bytes actually are.
    /// </summary>
    private const string defaultContentType = "image/png";
    private const string NewProfilImageElementId = "new-personal-profile-picture-img";
    private const string EditIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>";
    /// <summary>
    /// Only the initial src; the loaded picture replaces it through JavaScript, not through
    /// rendering.
    /// </summary>
    private string defaultImagePath = "Images/default_profile_pic.png";

    [Inject]
    private IUserService userService { get; set; }

    [Inject]
    private IAttachmentService attachmentService { get; set; }

    [Inject]
    private PopupService popupService { get; set; }

    [Inject]
    private IJavaScriptService jsService { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    /// <summary>
    /// Falls back to an empty profile when no cascading value named UserProfile is supplied; the
    /// component reads and writes PersonalProfile.ProfilePictureId on this shared object.
    /// </summary>
    [CascadingParameter(Name = "UserProfile")]
    private UserProfile UserProfile { get; set; } = new UserProfile();

    [CascadingParameter]
    private AuthorizedLayout AuthorizedLayout { get; set; } = new AuthorizedLayout();

    [Parameter]
    public int Width { get; set; } = 150;

    [Parameter]
    public int Height { get; set; } = 150;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "Class", "d-flex align-center justify-center mud-width-full");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudStack>(3);
            itemBuilder.AddAttribute(4, "AlignItems", (AlignItems?)AlignItems.Center);
            itemBuilder.AddAttribute(5, "Justify", (Justify?)Justify.Center);
            itemBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(stackBuilder =>
            {
                stackBuilder.OpenComponent<MudAvatar>(7);
                stackBuilder.AddAttribute(8, "Class", "ma-2");
                // Width and Height size both the avatar and the img; with the defaults the style
                // is height:150px; width:150px;.
                stackBuilder.AddAttribute(9, "Style", $"height:{Height}px; width:{Width}px;");
                stackBuilder.AddAttribute(10, "Color", Color.Info);
                stackBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(avatarBuilder =>
                {
                    avatarBuilder.OpenElement(12, "img");
                    avatarBuilder.AddAttribute(13, "width", Width);
                    avatarBuilder.AddAttribute(14, "height", Height);
                    avatarBuilder.AddAttribute(15, "id", PROFILE_PICTURE_ELEMENT_ID);
                    avatarBuilder.AddAttribute(16, "class", "mud-avatar-img");
                    avatarBuilder.AddAttribute(17, "src", defaultImagePath);
                    avatarBuilder.CloseElement();
                }));
                stackBuilder.CloseComponent();

                if (!ReadOnly)
                {
                    stackBuilder.OpenComponent<MudFab>(18);
                    stackBuilder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowProfilePictureDialog));
                    stackBuilder.AddAttribute(20, "StartIcon", EditIcon);
                    stackBuilder.AddAttribute(21, "Color", Color.Tertiary);
                    stackBuilder.AddAttribute(22, "Size", Size.Small);
                    stackBuilder.AddAttribute(23, "Class", "mt-n13 mr-n16");
                    stackBuilder.CloseComponent();
                }
            }));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// This is async void, so the framework does not await it; a failed load is caught here and
    /// the default picture stays. The load runs again on every parameter set, including
    /// cascading profile changes.
    /// </summary>
    protected override async void OnParametersSet()
    {
        try
        {
            await SetProfilePicture(UserProfile.PersonalProfile.ProfilePictureId);
        }
        catch (Exception)
        {
            // The element keeps the default picture when loading fails.
        }

        base.OnParametersSet();
    }

    public async Task ShowProfilePictureDialog()
    {
        var parameters = new Dictionary<string, object>
        {
            { "ProfilePictureId", UserProfile.PersonalProfile.ProfilePictureId }
        };
        // The dialog receives the current id and returns a result together with the chosen image
        // bytes.
        var (result, profilePicture) = await popupService.ShowDialog<ProfilePictureDialog, byte[]>(null, parameters);
        if (result != PopupDialogResult.Selected)
            return;

        // The new picture is uploaded before the old attachment is deleted. If the upload fails,
        // the method returns with the old id and attachment untouched, and the profile is not saved.
        var previousProfilePictureId = UserProfile.PersonalProfile.ProfilePictureId;
        int? newProfilePictureId = null;

        // A Selected result with null bytes means removal: no upload runs, the old attachment is
        // deleted, the id becomes null, and SetProfilePicture then shows the default picture.
        if (profilePicture != null)
        {
            var (profilePictureId, success) = await UploadProfilePicture(profilePicture, defaultContentType);
            if (!success)
                return;

            newProfilePictureId = profilePictureId;
        }

        // Only a profile that already had a picture has an attachment to delete.
        if (previousProfilePictureId != null)
        {
            await attachmentService.DeleteFile(previousProfilePictureId.Value);
        }

        UserProfile.PersonalProfile.ProfilePictureId = newProfilePictureId;

        await userService.UpdateUserProfile(UserProfile.EntryId, UserProfile: UserProfile);
        await SetProfilePicture(UserProfile.PersonalProfile.ProfilePictureId);

        var user = await userService.GetOwnUser();
        // The layout is refreshed only when the edited profile has the same EntryId as the user
        // from GetOwnUser; a null user skips the refresh.
        if (user != null && user.EntryId == UserProfile.EntryId)
            await AuthorizedLayout.SetProfilePicture(UserProfile.PersonalProfile.ProfilePictureId);
    }

    private async Task SetProfilePicture(int? profilePictureId)
    {
        // A null id takes the service's default picture; either call returns the bytes with their
        // format for the JavaScript call.
        var (profilePicture, format) = profilePictureId != null
            ? await userService.GetProfilePicture(profilePictureId.Value)
            : await userService.GetDefaultProfilePicture();

        await jsService.SetImageFromStream(PROFILE_PICTURE_ELEMENT_ID, new MemoryStream(profilePicture), format);
    }

    private async Task<(int? profilePictureId, bool)> UploadProfilePicture(byte[] imageData, string defaultFormat)
    {
        var stream = new MemoryStream(imageData);
        // The attachment is stored with the ProfilePicture type and linked to the profile's
        // EntryId; the returned success flag decides whether ShowProfilePictureDialog goes on.
        var (profilePictureId, success) = await attachmentService.UploadFile(stream, defaultFormat, Attachment.AttachmentType.ProfilePicture, UserProfile.EntryId);
        return (profilePictureId, success);
    }
}
