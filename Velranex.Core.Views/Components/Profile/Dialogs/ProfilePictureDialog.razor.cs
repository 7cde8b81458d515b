/*
 * Shows a profile picture in a MudBlazor dialog and lets the user replace or clear it, then
 * returns the pending bytes to whoever opened the dialog. On start it loads the stored picture for
 * ProfilePictureId, or the default one, and pushes it into the img element through the JavaScript
 * service. Uploads and deletions update Picture and pictureChanged and go through the same
 * SetProfilePicture helper, so the preview follows the pending state. Confirm reads those two
 * fields to decide between cancelling and returning a result. The markup is built by hand, with
 * the content and action sections split into two RenderFragment methods handed to MudDialog.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.Profile.Dialogs
{
    public class ProfilePictureDialog : ComponentBase
    {
        [Inject]
        private PopupService popupService { get; set; }

        /// <summary>
        /// Cancel and Close on this instance end the dialog and hand the outcome back to the code
        /// that opened it.
        /// </summary>
        [CascadingParameter] MudDialogInstance MudDialog { get; set; } = new MudDialogInstance();
        [Inject] private IUserService userService { get; set; }
        [Inject] private IJavaScriptService jsService { get; set; }
        [Inject] private ILocalizationService localization { get; set; }
        /// <summary>
        /// When null, the default picture is loaded instead of a stored one.
        /// </summary>
        [Parameter] public int? ProfilePictureId { get; set; }
        /// <summary>
        /// Width and Height only size the avatar box in pixels; uploaded files are scaled to 300 by
        /// 300 no matter what these are set to.
        /// </summary>
        [Parameter] public int Width { get; set; } = 300;
        [Parameter] public int Height { get; set; } = 300;

        /// <summary>
        /// Only the upload and delete handlers write this, so it holds the last uploaded bytes or
        /// null after a delete, never the stored picture.
        /// </summary>
        private byte[] Picture { get; set; }

        /// <summary>
        /// Set once a file is picked or the picture is removed; until then OK changes nothing.
        /// </summary>
        private bool pictureChanged;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "Style", "width:auto; height:auto");
            builder.AddAttribute(2, "DisableSidePadding", true);
            // The title fragment is empty, so the dialog shows no title text.
            builder.AddAttribute(3, "TitleContent", (RenderFragment)(titleBuilder => { }));
            builder.AddAttribute(4, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(39, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(5);
            builder.AddAttribute(6, "Elevation", 0);
            builder.AddAttribute(7, "Class", ElementClass);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.OpenComponent<MudAvatar>(9);
                paperBuilder.AddAttribute(10, "Style", $"height:{Height}px; width:{Width}px;");
                paperBuilder.AddAttribute(11, "Color", Color.Info);
                paperBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(avatarBuilder =>
                {
                    avatarBuilder.OpenElement(13, "img");
                    // JavaScript finds the img by this id to swap its source, so it must match the
                    // id SetProfilePicture passes.
                    avatarBuilder.AddAttribute(14, "id", PROFILE_PICTURE_ELEMENT_ID);
                    avatarBuilder.AddAttribute(15, "class", "mud-avatar-img");
                    // The static path only shows until SetProfilePicture replaces the image.
                    avatarBuilder.AddAttribute(16, "src", defaultImagePath);
                    avatarBuilder.CloseElement();
                }));
                paperBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudPaper>(18);
            builder.AddAttribute(19, "Elevation", 0);
            builder.AddAttribute(20, "Class", ElementClass);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.OpenComponent<MudIconButton>(22);
                // Rendered as a label with for set to uploadfile, so a click opens the hidden
                // InputFile's file picker, because a label activates the control whose id it
                // names.
                paperBuilder.AddAttribute(23, "HtmlTag", "label");
                paperBuilder.AddAttribute(24, "Color", Color.Primary);
                paperBuilder.AddAttribute(25, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 7v2.99s-1.99.01-2 0V7h-3s.01-1.99 0-2h3V2h2v3h3v2h-3zm-3 4V8h-3V5H5c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2v-8h-3zM5 19l3-4 2 3 3-4 4 5H5z\"/>");
                paperBuilder.AddAttribute(26, "for", "uploadfile");
                paperBuilder.CloseComponent();

                paperBuilder.OpenComponent<MudIconButton>(28);
                paperBuilder.AddAttribute(29, "Color", Color.Primary);
                paperBuilder.AddAttribute(30, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
                paperBuilder.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteProfilePicture));
                paperBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<InputFile>(33);
            builder.AddAttribute(34, "id", "uploadfile");
            // The input stays hidden and is reached only through the label button above; accept
            // limits the picker to jpg, jpeg and png files.
            builder.AddAttribute(35, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadProfilePicture));
            builder.AddAttribute(36, "hidden", true);
            builder.AddAttribute(37, "file", true);
            builder.AddAttribute(38, "accept", ".jpg, .jpeg, .png");
            builder.CloseComponent();
        }

        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(40);
            builder.AddAttribute(41, "DisableElevation", true);
            builder.AddAttribute(42, "Variant", Variant.Filled);
            builder.AddAttribute(43, "Color", Color.Primary);
            builder.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(46, localization.GetString<CoreLanguageModel>(x => x.General.Ok));
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(48);
            builder.AddAttribute(49, "DisableElevation", true);
            builder.AddAttribute(50, "Variant", Variant.Filled);
            builder.AddAttribute(51, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(53, localization.GetString<CoreLanguageModel>(x => x.General.Cancel));
            }));
            builder.CloseComponent();
        }

        private void Close()
        {
            // Cancelling drops any uploaded or cleared picture without returning it.
            MudDialog.Cancel();
        }

        private void Confirm()
        {
            // The dialog result carries the new bytes, or null when the picture was cleared; an
            // unchanged picture closes like Cancel, so the stored one stays.
            if (!pictureChanged)
            {
                MudDialog.Cancel();
                return;
            }
            MudDialog.Close(DialogResult.Ok(Picture));
        }

        /// <summary>
        /// The img starts with the static default path and is replaced through JavaScript once the
        /// stored or default picture loads; Picture stays null here until a file is picked.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            byte[] picture;
            string mimeType;

            // A stored id takes priority; otherwise the default picture is previewed from the
            // start.
            if (ProfilePictureId != null)
            {
                (picture, mimeType) = await userService.GetProfilePicture(ProfilePictureId.Value);
            }
            else
            {
                (picture, mimeType) = await userService.GetDefaultProfilePicture();
            }

            // If the service returns null data or a null MIME type, SetProfilePicture asks for the
            // default picture again.
            await SetProfilePicture(picture, mimeType);
        }

        private async Task UploadProfilePicture(
            InputFileChangeEventArgs e)
        {
            // Each file overwrites Picture, so if several arrive only the last one processed is
            // kept.
            foreach (var file in e.GetMultipleFiles())
            {
                // The browser rescales the image to fit within 300 by 300 while keeping its aspect
                // ratio and re-encodes it as PNG before sending it over. For example, an 800 by
                // 400 photo comes back as 300 by 150.
                var resizedImage = await file.RequestImageFileAsync(defaultContentType, 300, 300);

                var tempPicture = new byte[resizedImage.Size];
                // The stream refuses more than 512000 bytes and throws if the resized file is
                // larger. ReadExactlyAsync fills the whole buffer sized from resizedImage.Size, or
                // throws if the stream ends early.
                await resizedImage.OpenReadStream(512000).ReadExactlyAsync(tempPicture);
                Picture = tempPicture;
                pictureChanged = true;
            }

            // The preview uses the PNG type that the resize produced; if no file came in, Picture
            // keeps its earlier value.
            await SetProfilePicture(Picture, defaultContentType);
        }

        private async void DeleteProfilePicture()
        {
            // A null Picture makes the preview fall back to the default image, while Confirm
            // returns null so the caller knows the picture was cleared.
            Picture = null;
            pictureChanged = true;
            await SetProfilePicture(Picture, null);
        }

        private async Task SetProfilePicture(byte[]? imageData, string? mimeType)
        {
            // Both data and MIME type are needed to show custom bytes; if either is missing, the
            // default picture is fetched and shown.
            if (imageData != null && mimeType != null)
            {
                await jsService.SetImageFromStream(PROFILE_PICTURE_ELEMENT_ID, new MemoryStream(imageData), mimeType);
            }
            else
            {
                (byte[] defaultImageData, string defaultMimeType) = await userService.GetDefaultProfilePicture();
                await jsService.SetImageFromStream(PROFILE_PICTURE_ELEMENT_ID, new MemoryStream(defaultImageData), defaultMimeType);
            }
        }

        const string defaultImagePath = "Images/default_profile_pic.png";
        const string PROFILE_PICTURE_ELEMENT_ID = "new-personal-profile-picture-img";
        /// <summary>
        /// Both the resize request and the preview of uploaded files use this format, so the two
        /// stay in step.
        /// </summary>
        const string defaultContentType = "image/png";
        const string ElementClass = "d-flex align-center justify-center mud-width-full pa-5";
    }
}
