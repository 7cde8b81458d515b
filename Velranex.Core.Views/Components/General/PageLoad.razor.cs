/*
 * Shows a loading overlay whose visibility follows the IsLoading parameter and, unless disabled, a
 * paper panel holding an indeterminate spinner and a caption. The markup is built directly in
 * BuildRenderTree rather than from a template. IsLoading can be bound both ways: when the overlay
 * reports a visibility change, LoadingChanged stores it, passes it on through IsLoadingChanged and
 * re-renders.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.General
{
    public class PageLoad : ComponentBase
    {
        [Parameter]
        public string? LoadingText { get; set; }
        [Parameter]
        public bool DisableLoadingText { get; set; } = false;

        [Parameter]
        public bool IsLoading { get; set; }

        /// <summary>
        /// Picks the caption typography from Size: Large gives h6, Medium gives h4, and any other
        /// size, such as Small, gives h2. With the default Size of Large the caption is h6.
        /// </summary>
        private Typo TextSize
        {
            get
            {
                if (Size == Size.Large) return Typo.h6;
                if (Size == Size.Medium) return Typo.h4;

                return Typo.h2;
            }
        }

        [Parameter]
        public EventCallback<bool> IsLoadingChanged { get; set; }

        [Parameter]
        public Size Size { get; set; } = Size.Large;

        [Inject]
        private ILocalizationService localization { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudOverlay>(0);
            builder.AddAttribute(1, "LightBackground", true);
            // Visible is read from IsLoading on every render, so a parent that changes the bound
            // value shows or hides the overlay on its next render.
            builder.AddAttribute(2, "Visible", IsLoading);
            builder.AddAttribute(3, "VisibleChanged", EventCallback.Factory.Create<bool>(this, LoadingChanged));
            builder.AddAttribute(4, "Absolute", true);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(overlay =>
            {
                // With DisableLoadingText set, the overlay gets no content at all, so neither the
                // spinner nor the caption appears and only the light background covers the area.
                if (!DisableLoadingText)
                {
                    overlay.OpenComponent<MudPaper>(6);
                    overlay.AddAttribute(7, "Elevation", 1);
                    overlay.AddAttribute(8, "Class", "d-flex flex-column justify-center align-center pa-5");
                    overlay.AddAttribute(9, "ChildContent", (RenderFragment)(paper =>
                    {
                        paper.OpenComponent<MudProgressCircular>(10);
                        // The same Size drives both the spinner and, through TextSize, the caption
                        // typography.
                        paper.AddAttribute(11, "Size", Size);
                        paper.AddAttribute(12, "Indeterminate", true);
                        paper.CloseComponent();

                        paper.OpenComponent<MudText>(14);
                        paper.AddAttribute(15, "Typo", TextSize);
                        paper.AddAttribute(16, "Class", "d-flex flex-column justify-center align-center mt-3");
                        paper.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                        {
                            // A null or empty LoadingText falls back to the localized PleaseWait
                            // string from CoreLanguageModel.
                            if (string.IsNullOrEmpty(LoadingText))
                            {
                                text.AddContent(18, localization.GetString<CoreLanguageModel>(x => x.General.PleaseWait));
                            }
                            else
                            {
                                text.AddContent(19, LoadingText);
                            }
                        }));
                        paper.CloseComponent();
                    }));
                    overlay.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private async Task LoadingChanged(bool loading)
        {
            // The local value is updated first so that this component's own re-render reflects the
            // change even if the parent does not pass a new IsLoading back.
            IsLoading = loading;
            await IsLoadingChanged.InvokeAsync(IsLoading);
            StateHasChanged();
        }
    }
}
