/*
 * Fetches a feed through the relay service, parses it as a syndication feed and renders each item
 * as a card. OnInitializedAsync fills the feed field, and BuildRenderTree reads it and renders
 * nothing while it is null. The component therefore stays empty until the fetch completes, and
 * stays empty if the fetch returns null or the parse fails. Each card shows an RSS icon and the
 * uppercased title linked to the item's first link, then the summary, then a footer with the local
 * publish time and the host of that first link.
 */
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.ServiceModel.Syndication;
using System.Xml;

namespace Velranex.Core.Views.Components.General
{
    public class RssReader : ComponentBase
    {
        /// <summary>
        /// Inline SVG markup handed to MudIcon as the Icon string; RssIcon draws the feed symbol in
        /// each card header and CalendarIcon the date symbol in the footer.
        /// </summary>
        private const string RssIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><circle cx=\"6.18\" cy=\"17.82\" r=\"2.18\"/><path d=\"M4 4.44v2.83c7.03 0 12.73 5.7 12.73 12.73h2.83c0-8.59-6.97-15.56-15.56-15.56zm0 5.66v2.83c3.9 0 7.07 3.17 7.07 7.07h2.83c0-5.47-4.43-9.9-9.9-9.9z\"/>";
        private const string CalendarIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M19,4h-1V2h-2v2H8V2H6v2H5C3.89,4,3.01,4.9,3.01,6L3,20c0,1.1,0.89,2,2,2h14c1.1,0,2-0.9,2-2V6C21,4.9,20.1,4,19,4z M19,20 H5V10h14V20z M9,14H7v-2h2V14z M13,14h-2v-2h2V14z M17,14h-2v-2h2V14z M9,18H7v-2h2V18z M13,18h-2v-2h2V18z M17,18h-2v-2h2V18z\"/></g>";

        [Parameter]
        [EditorRequired]
        public string RssUrl { get; set; } = null!;

        [Inject]
        private IHttpRelayService httpRelayService { get; set; } = null!;

        /// <summary>
        /// Null until OnInitializedAsync parses a response, and assigned only after a successful
        /// load.
        /// </summary>
        private SyndicationFeed? feed;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Guards the first render, which happens while OnInitializedAsync is still awaiting
            // the relay call, and any fetch or parse that produced no feed.
            if (feed is null)
            {
                return;
            }

            // Builds one card per feed item, in the order the feed lists them; a feed with no
            // items renders nothing.
            foreach (var item in feed.Items)
            {
                builder.OpenComponent<MudCard>(0);
                builder.AddAttribute(1, "Elevation", 0);
                builder.AddAttribute(2, "Class", "mt-3");
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(4);
                    card.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudStack>(6);
                        content.AddAttribute(7, "AlignItems", (AlignItems?)AlignItems.Center);
                        content.AddAttribute(8, "Row", true);
                        content.AddAttribute(9, "Spacing", 2);
                        content.AddAttribute(10, "ChildContent", (RenderFragment)(header =>
                        {
                            header.OpenComponent<MudIcon>(11);
                            header.AddAttribute(12, "Icon", RssIcon);
                            header.AddAttribute(13, "Color", Color.Warning);
                            header.CloseComponent();

                            header.OpenComponent<MudLink>(15);
                            header.AddAttribute(16, "Target", "_blank");
                            // Only the first link is used. Its URI is written as it is, so a
                            // relative URI stays relative, and an item with no links gets "#".
                            header.AddAttribute(17, "Href", item.Links.Select(x => x.Uri).FirstOrDefault()?.ToString() ?? "#");
                            header.AddAttribute(18, "ChildContent", (RenderFragment)(link =>
                            {
                                link.OpenComponent<MudText>(19);
                                link.AddAttribute(20, "Typo", Typo.h6);
                                link.AddAttribute(21, "ChildContent", (RenderFragment)(title =>
                                {
                                    // A null title or null title text renders nothing; ToUpper
                                    // uses the current culture.
                                    title.AddContent(22, item.Title?.Text?.ToUpper());
                                }));
                                link.CloseComponent();
                            }));
                            header.CloseComponent();
                        }));
                        content.CloseComponent();

                        content.OpenComponent<MudText>(24);
                        content.AddAttribute(25, "Class", "mt-2");
                        content.AddAttribute(26, "Typo", Typo.body2);
                        content.AddAttribute(27, "ChildContent", (RenderFragment)(summary =>
                        {
                            // Added as a text node, so any HTML inside the summary appears as
                            // literal markup rather than being rendered, and a missing summary
                            // leaves the line empty.
                            summary.AddContent(28, item.Summary?.Text);
                        }));
                        content.CloseComponent();

                        content.OpenComponent<MudStack>(30);
                        content.AddAttribute(31, "AlignItems", (AlignItems?)AlignItems.Center);
                        content.AddAttribute(32, "Justify", (Justify?)Justify.SpaceBetween);
                        content.AddAttribute(33, "Class", "mt-2");
                        content.AddAttribute(34, "Row", true);
                        content.AddAttribute(35, "ChildContent", (RenderFragment)(footer =>
                        {
                            footer.OpenComponent<MudStack>(36);
                            footer.AddAttribute(37, "AlignItems", (AlignItems?)AlignItems.Center);
                            footer.AddAttribute(38, "Row", true);
                            footer.AddAttribute(39, "Spacing", 2);
                            footer.AddAttribute(40, "ChildContent", (RenderFragment)(date =>
                            {
                                date.OpenComponent<MudIcon>(41);
                                date.AddAttribute(42, "Icon", CalendarIcon);
                                date.AddAttribute(43, "Color", Color.Default);
                                date.CloseComponent();

                                date.OpenComponent<MudText>(45);
                                date.AddAttribute(46, "Typo", Typo.subtitle2);
                                date.AddAttribute(47, "ChildContent", (RenderFragment)(published =>
                                {
                                    // The publish time is converted to the local time zone of the
                                    // process running the component and formatted with the current
                                    // culture's default date and time pattern.
                                    published.AddContent(48, item.PublishDate.LocalDateTime.ToString());
                                }));
                                date.CloseComponent();
                            }));
                            footer.CloseComponent();

                            footer.OpenComponent<MudText>(50);
                            footer.AddAttribute(51, "Typo", Typo.caption);
                            footer.AddAttribute(52, "ChildContent", (RenderFragment)(source =>
                            {
                                source.OpenElement(53, "b");
                                // Again only the first link counts. If its URI is absolute, only
                                // the host is shown, without scheme or path. If it is relative, or
                                // the item has no links, the caption is empty even when a later
                                // link is absolute.
                                source.AddContent(54, item.Links.Select(x => x.Uri.IsAbsoluteUri ? x.Uri.Host : null).FirstOrDefault() ?? string.Empty);
                                source.CloseElement();
                            }));
                            footer.CloseComponent();
                        }));
                        content.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// No StateHasChanged call is needed because Blazor re-renders after this task completes,
        /// and that render picks up the assigned feed. The fetch runs once per component instance,
        /// so a later change of RssUrl does not reload the feed.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // A null result skips parsing and leaves feed null.
            string? rssResult = await httpRelayService.Get(RssUrl);
            if (rssResult is not null)
            {
                // The text is turned back into UTF-8 bytes for XmlReader. Malformed XML or an
                // unknown feed format makes XmlReader or SyndicationFeed.Load throw; feed then
                // stays null and nothing renders.
                try
                {
                    using (var reader = XmlReader.Create(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(rssResult))))
                    {
                        // Load reads the whole document before the using block disposes the
                        // reader, so the parsed feed stays usable afterwards.
                        feed = SyndicationFeed.Load(reader);
                    }
                }
                catch (XmlException)
                {
                }
            }
        }
    }
}
