/*
 * Renders a read-only preview of a sent push notification inside a MudBlazor dialog. OnInitialized
 * adjusts the cascaded dialog instance's options once, before the first render. BuildRenderTree
 * then reads the Value parameter on every render to build the header and the body. The second
 * header line and the trailing error caption depend on Value.Result.IsSuccessful, and the type
 * block depends on Value.Type. Every caption is looked up through the injected localization
 * service, so Value and its Result must be set before the component renders.
 */
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Communication.Views.Components.SentNotification
{
    public class SentPushPreviewDialog : FendaRaComponentBase
    {
        /// <summary>
        /// Supplied by MudBlazor when this component is hosted in a dialog. It stays null when
        /// nothing cascades a dialog instance, which is why OnInitialized checks it before use.
        /// </summary>
        [CascadingParameter]
        private MudDialogInstance? MudDialog { get; set; }

        [Inject]
        private ILocalizationService localization { get; set; } = default!;

        /// <summary>
        /// BuildRenderTree reads Result, Type, Title, Body and ImageUrl from this with no null
        /// checks, so callers must pass it. EditorRequired only raises a build-time warning when it
        /// is omitted.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public SentPush Value { get; set; } = default!;

        [Parameter]
        public string Title { get; set; } = default!;


        protected override void OnInitialized()
        {
            // The existing options object is changed and then handed back through SetOptions so
            // the dialog applies it. The result is a close button, ignored backdrop clicks, and a
            // width capped at the Medium breakpoint.
            if (MudDialog is not null)
            {
                MudDialog.Options.CloseButton = true;
                MudDialog.Options.BackdropClick = false;
                MudDialog.Options.MaxWidth = MaxWidth.Medium;
                MudDialog.SetOptions(MudDialog.Options);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position because Blazor's diff matches frames
            // by them. The two outcome branches below use different numbers (4-5 and 6-7), so
            // switching between them replaces the header component instead of patching it.
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<ContentHeader>(2);
                titleBuilder.AddAttribute(3, "HeaderText", localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentPushDialog.SentPush));
                titleBuilder.CloseComponent();
                // Exactly one outcome line follows the localized dialog title. It is chosen again
                // on every render from the current Result.
                if (Value.Result.IsSuccessful)
                {
                    titleBuilder.OpenComponent<ContentHeader>(4);
                    titleBuilder.AddAttribute(5, "HeaderText", localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SuccessSent));
                    titleBuilder.CloseComponent();
                }
                else
                {
                    titleBuilder.OpenComponent<ContentHeader>(6);
                    titleBuilder.AddAttribute(7, "HeaderText", localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.UnSuccessSent));
                    titleBuilder.CloseComponent();
                }
            }));
            builder.AddAttribute(8, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudContainer>(9);
                contentBuilder.AddAttribute(10, "Class", "pa-0 pb-4");
                // A max-height of 45vmax with vertical scrolling keeps a long body or a large
                // image inside the dialog instead of stretching it.
                contentBuilder.AddAttribute(11, "Style", "width:auto; height:auto; max-height: 45vmax; overflow-y: scroll");
                contentBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    // Type is nullable. When it has no value, both the caption and the value text
                    // are skipped and the body starts with the title caption. GetEnumAsString
                    // turns the enum value into localized text taken from
                    // NotificationManagerLanguageModel.
                    if (Value.Type.HasValue)
                    {
                        containerBuilder.OpenComponent<MudText>(13);
                        containerBuilder.AddAttribute(14, "Typo", Typo.h6);
                        containerBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(textBuilder =>
                            textBuilder.AddContent(16, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentPushDialog.Type))));
                        containerBuilder.CloseComponent();
                        containerBuilder.OpenComponent<MudText>(18);
                        containerBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(textBuilder =>
                            textBuilder.AddContent(20, localization.GetEnumAsString<NotificationManagerLanguageModel, PushNotificationType>(Value.Type.Value))));
                        containerBuilder.CloseComponent();
                    }
                    containerBuilder.OpenComponent<MudText>(21);
                    containerBuilder.AddAttribute(22, "Typo", Typo.h6);
                    containerBuilder.AddAttribute(23, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(24, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentPushDialog.Title))));
                    containerBuilder.CloseComponent();
                    // The stored title is shown in a dense outlined field. ReadOnly stops the user
                    // from typing into it, since nothing here binds changes back to Value.
                    containerBuilder.OpenComponent<MudTextField<string>>(26);
                    containerBuilder.AddAttribute(27, "Variant", Variant.Outlined);
                    containerBuilder.AddAttribute(28, "Margin", Margin.Dense);
                    containerBuilder.AddAttribute(29, "Value", Value.Title);
                    containerBuilder.AddAttribute(30, "ReadOnly", true);
                    containerBuilder.CloseComponent();
                    containerBuilder.OpenComponent<MudText>(32);
                    containerBuilder.AddAttribute(33, "Typo", Typo.h6);
                    containerBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(35, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentPushDialog.Content))));
                    containerBuilder.CloseComponent();
                    // The body field uses Lines = 3 to give a taller box for longer content, and
                    // it is read-only like the title field.
                    containerBuilder.OpenComponent<MudTextField<string>>(37);
                    containerBuilder.AddAttribute(38, "Variant", Variant.Outlined);
                    containerBuilder.AddAttribute(39, "Value", Value.Body);
                    containerBuilder.AddAttribute(40, "Lines", 3);
                    containerBuilder.AddAttribute(41, "ReadOnly", true);
                    containerBuilder.CloseComponent();
                    containerBuilder.OpenComponent<MudText>(43);
                    containerBuilder.AddAttribute(44, "Typo", Typo.h6);
                    containerBuilder.AddAttribute(45, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(46, localization.GetString<SentNotificationLanguageModel>(x => x.Components.SentPreview.SentPushDialog.Image))));
                    containerBuilder.CloseComponent();
                    // The image element receives ImageUrl directly as its Src, with no fallback
                    // for an empty value.
                    containerBuilder.OpenComponent<MudImage>(48);
                    containerBuilder.AddAttribute(49, "Src", Value.ImageUrl);
                    containerBuilder.CloseComponent();
                    // On failure, a localized error caption is appended as the last item of the
                    // scrolling body, after the image.
                    if (!Value.Result.IsSuccessful)
                    {
                        containerBuilder.OpenComponent<MudText>(50);
                        containerBuilder.AddAttribute(51, "Typo", Typo.h6);
                        containerBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(textBuilder =>
                            textBuilder.AddContent(53, localization.GetString<SentNotificationLanguageModel>(x => x.Components.ErrorMessage))));
                        containerBuilder.CloseComponent();
                    }
                }));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
