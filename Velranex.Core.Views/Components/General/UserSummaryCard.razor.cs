/*
 * Renders a compact summary of one user, or a fallback badge when the user data or the settings it
 * needs are missing. BuildRenderTree checks four cases in order. With user data and a property
 * list, it renders a link to the user search page holding one icon row per selected property. With
 * user data but no property list, it shows the UserId and a settings-missing icon. With UserId 0
 * it shows a system label, and with any other id but no data it shows the id and a not-found icon.
 * The property list comes from the DisplayProperties parameter, or else from the
 * DefaultUserSearchProperties UI setting read through the UiElement base. When both UserBaseData
 * and UserId are null, nothing is rendered.
 */
#nullable disable
using System;
using System.Collections.Generic;
using Velranex.Core.Shared.User;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.General;

/// <summary>
/// Only rendering logic lives here; all inputs arrive as Blazor parameters, an injected service or
/// base-class UI settings.
/// </summary>
public class UserSummaryCard : UiElement
{
    /// <summary>
    /// Picks which rows appear, but not their order: each property is checked with Contains, so
    /// rows always render as Id, Username, PersonName, Ssn, DateOfBirth, PartnerSystemIdentifier,
    /// email, phone. Duplicates add nothing. An empty list is not null, so it still takes the card
    /// branch and renders only the fallback.
    /// </summary>
    [Parameter] public List<UserDisplayProperty>? DisplayProperties { get; set; }

    /// <summary>
    /// When non-null, this alone decides the first two branches, so a UserId of 0 with data still
    /// renders the full card and not the system label.
    /// </summary>
    [Parameter] public UserBaseData? UserBaseData { get; set; }

    /// <summary>
    /// Shown in bold in every fallback. The value 0 is treated specially only when UserBaseData is
    /// null.
    /// </summary>
    [Parameter] public int? UserId { get; set; }

    /// <summary>
    /// Expression-bodied, so the setting is read again through GetUiParameter on every access,
    /// including each Contains check in BuildRenderTree.
    /// </summary>
    private List<UserDisplayProperty>? DefaultDisplayProperties => GetUiParameter((GlobalUiSettingsModel x) => x.DefaultUserSearchProperties);

    /// <summary>
    /// An explicit parameter always wins, even an empty list. The UI setting is used only when the
    /// parameter is null, and a null result there selects the settings-missing branch.
    /// </summary>
    private List<UserDisplayProperty>? ComputedDisplayProperties => DisplayProperties ?? DefaultDisplayProperties;

    /// <summary>
    /// Gives the base class an identity projection over the CoreUiSettingsModel entry, so the whole
    /// model is what GetUiParameter works against.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CoreUiSettingsModel>(x => x);

    /// <summary>
    /// Every branch that renders calls this service for a title or label without a null check, so
    /// it must be registered for the component to render.
    /// </summary>
    [Inject] private ILocalizationService? localization { get; set; }

    /// <summary>
    /// The integer passed to each Open/Add call is a Blazor sequence number. Each number must stay
    /// constant and unique for its call site, because the renderer diffs trees by these numbers.
    /// The branch order below is significant: data checks come first, then the id checks.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (UserBaseData is not null && ComputedDisplayProperties is not null)
        {
            // Counts rows that actually carry a value, so the card can tell when it would
            // otherwise look empty. It is captured by the ChildContent lambda and incremented
            // there.
            var displayedRowCount = 0;
            __builder.OpenComponent<MudLink>(0);
            __builder.AddAttribute(1, "Underline", (object)global::MudBlazor.Underline.None);
            // Links to the user search filtered by username. String concatenation turns a null
            // Username into an empty search term instead of throwing.
            __builder.AddAttribute(2, "Href", "./users?search=" + UserBaseData.Username);
            // The rows are the link's child content, so the whole summary is clickable.
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)((__builder2) =>
            {
                // The Id row never increments displayedRowCount. If the list is Id plus Email and
                // Contact is null, the Id row renders, the count stays 0, and the not-found
                // fallback is appended after it inside the same link.
                if (ComputedDisplayProperties.Contains(UserDisplayProperty.Id))
                {
                    __builder2.OpenComponent<VelranexIconText>(4);
                    __builder2.AddAttribute(5, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20.5,10L21,8h-4l1-4h-2l-1,4h-4l1-4h-2L9,8H5l-0.5,2h4l-1,4h-4L3,16h4l-1,4h2l1-4h4l-1,4h2l1-4h4l0.5-2h-4l1-4H20.5z M13.5,14h-4l1-4h4L13.5,14z\"/></g>");
                    __builder2.AddAttribute(6, "Title", localization.GetString<CoreLanguageModel>((x => x.General.EntryId)));
                    // EntryId is turned into text with ToString, and no HideIfValueNull is set,
                    // unlike the other rows.
                    var __value = UserBaseData.EntryId;
                    __builder2.AddAttribute(7, "Value", __value.ToString());
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.Username))
                {
                    // Each counted row uses the same test that decides whether its value is
                    // present: non-empty strings here, a non-null date below.
                    if (!string.IsNullOrEmpty(UserBaseData.Username)) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(8);
                    __builder2.AddAttribute(9, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 5.9c1.16 0 2.1.94 2.1 2.1s-.94 2.1-2.1 2.1S9.9 9.16 9.9 8s.94-2.1 2.1-2.1m0 9c2.97 0 6.1 1.46 6.1 2.1v1.1H5.9V17c0-.64 3.13-2.1 6.1-2.1M12 4C9.79 4 8 5.79 8 8s1.79 4 4 4 4-1.79 4-4-1.79-4-4-4zm0 9c-2.67 0-8 1.34-8 4v3h16v-3c0-2.66-5.33-4-8-4z\"/>");
                    __builder2.AddAttribute(10, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Login.Username)));
                    __builder2.AddAttribute(11, "Value", UserBaseData.Username);
                    // Lets the row component suppress itself when the username is missing, which
                    // matches the rows the counter leaves out.
                    __builder2.AddAttribute(12, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.PersonName))
                {
                    if (!string.IsNullOrEmpty(UserBaseData.PersonName)) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(13);
                    __builder2.AddAttribute(14, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 12c2.21 0 4-1.79 4-4s-1.79-4-4-4-4 1.79-4 4 1.79 4 4 4zm0 2c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>");
                    __builder2.AddAttribute(15, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Profile.Name)));
                    __builder2.AddAttribute(16, "Value", UserBaseData.PersonName);
                    // Only the person-name row sets its own value typography.
                    __builder2.AddAttribute(17, "ValueTypo", global::MudBlazor.Typo.subtitle2);
                    __builder2.AddAttribute(18, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.Ssn))
                {
                    if (!string.IsNullOrEmpty(UserBaseData.Ssn)) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(19);
                    __builder2.AddAttribute(20, "Icon", "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><g><path d=\"M20,4H4C2.9,4,2,4.9,2,6v12c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V6C22,4.9,21.1,4,20,4z M7.64,15H6.49v-4.5l-0.9,0.66 l-0.58-0.89L6.77,9h0.87V15z M13.5,15H9.61v-1.02c1.07-1.07,1.77-1.77,2.13-2.15c0.4-0.42,0.54-0.69,0.54-1.06 c0-0.4-0.31-0.72-0.81-0.72c-0.52,0-0.8,0.39-0.9,0.72l-1.01-0.42c0.01-0.02,0.18-0.76,1-1.15c0.69-0.33,1.48-0.2,1.95,0.03 c0.86,0.44,0.91,1.24,0.91,1.48c0,0.64-0.31,1.26-0.92,1.86c-0.25,0.25-0.72,0.71-1.4,1.39l0.03,0.05h2.37V15z M18.75,14.15 C18.67,14.28,18.19,15,16.99,15c-0.04,0-1.6,0.08-2.05-1.51l1.03-0.41c0.03,0.1,0.19,0.86,1.02,0.86c0.41,0,0.89-0.28,0.89-0.77 c0-0.55-0.48-0.79-1.04-0.79h-0.5v-1h0.46c0.33,0,0.88-0.14,0.88-0.72c0-0.39-0.31-0.65-0.75-0.65c-0.5,0-0.74,0.32-0.85,0.64 l-0.99-0.41C15.2,9.9,15.68,9,16.94,9c1.09,0,1.54,0.64,1.62,0.75c0.33,0.5,0.28,1.16,0.02,1.57c-0.15,0.22-0.32,0.38-0.52,0.48 v0.07c0.28,0.11,0.51,0.28,0.68,0.52C19.11,12.91,19.07,13.66,18.75,14.15z\"/></g></g>");
                    __builder2.AddAttribute(21, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Profile.PersonalProfile.SsnNumber)));
                    __builder2.AddAttribute(22, "Value", UserBaseData.Ssn);
                    __builder2.AddAttribute(23, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.DateOfBirth))
                {
                    // DateOfBirth is nullable, so presence is a null check rather than a
                    // string-emptiness check.
                    if (UserBaseData.DateOfBirth is not null) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(24);
                    __builder2.AddAttribute(25, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M19,4h-1V2h-2v2H8V2H6v2H5C3.89,4,3.01,4.9,3.01,6L3,20c0,1.1,0.89,2,2,2h14c1.1,0,2-0.9,2-2V6C21,4.9,20.1,4,19,4z M19,20 H5V10h14V20z M9,14H7v-2h2V14z M13,14h-2v-2h2V14z M17,14h-2v-2h2V14z M9,18H7v-2h2V18z M13,18h-2v-2h2V18z M17,18h-2v-2h2V18z\"/></g>");
                    __builder2.AddAttribute(26, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Profile.PersonalProfile.BirthDate)));
                    // Formats with ToShortDateString, which follows the current culture. A missing
                    // date passes default (a null string), so HideIfValueNull can hide the row.
                    __builder2.AddAttribute(27, "Value", UserBaseData.DateOfBirth is { } __value ? __value.ToShortDateString() : default);
                    __builder2.AddAttribute(28, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.PartnerSystemIdentifier))
                {
                    if (!string.IsNullOrEmpty(UserBaseData.PartnerSystemIdentifier)) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(29);
                    __builder2.AddAttribute(30, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M21 5v14h2V5h-2zm-4 14h2V5h-2v14zM14 5H2c-.55 0-1 .45-1 1v12c0 .55.45 1 1 1h12c.55 0 1-.45 1-1V6c0-.55-.45-1-1-1zM8 7.75c1.24 0 2.25 1.01 2.25 2.25S9.24 12.25 8 12.25 5.75 11.24 5.75 10 6.76 7.75 8 7.75zM12.5 17h-9v-.75c0-1.5 3-2.25 4.5-2.25s4.5.75 4.5 2.25V17z\"/>");
                    __builder2.AddAttribute(31, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Profile.PersonalProfile.PartnerSystemIdentifier)));
                    __builder2.AddAttribute(32, "Value", UserBaseData.PartnerSystemIdentifier);
                    __builder2.AddAttribute(33, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.ContactEmail))
                {
                    // Contact may be null; the null-conditional access treats a missing Contact
                    // the same as a missing email.
                    if (!string.IsNullOrEmpty(UserBaseData.Contact?.Email)) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(34);
                    __builder2.AddAttribute(35, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 4l-8 5-8-5V6l8 5 8-5v2z\"/>");
                    __builder2.AddAttribute(36, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Profile.Email)));
                    __builder2.AddAttribute(37, "Value", UserBaseData.Contact?.Email);
                    __builder2.AddAttribute(38, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                if (ComputedDisplayProperties.Contains(UserDisplayProperty.ContactPhone))
                {
                    // Same pattern as email: a null Contact or empty Phone leaves the count
                    // unchanged and the row hideable.
                    if (!string.IsNullOrEmpty(UserBaseData.Contact?.Phone)) displayedRowCount++;
                    __builder2.OpenComponent<VelranexIconText>(39);
                    __builder2.AddAttribute(40, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6.62 10.79c1.44 2.83 3.76 5.14 6.59 6.59l2.2-2.2c.27-.27.67-.36 1.02-.24 1.12.37 2.33.57 3.57.57.55 0 1 .45 1 1V20c0 .55-.45 1-1 1-9.39 0-17-7.61-17-17 0-.55.45-1 1-1h3.5c.55 0 1 .45 1 1 0 1.25.2 2.45.57 3.57.11.35.03.74-.25 1.02l-2.2 2.2z\"/>");
                    __builder2.AddAttribute(41, "Title", localization.GetString<CoreLanguageModel>((x => x.Pages.Profile.PhoneNumber)));
                    __builder2.AddAttribute(42, "Value", UserBaseData.Contact?.Phone);
                    __builder2.AddAttribute(43, "HideIfValueNull", true);
                    __builder2.CloseComponent();
                }

                // Reached when no counted row had data, including an empty property list or one
                // holding only Id. It shows the caller's UserId with a not-found icon so the link
                // is never blank.
                if (displayedRowCount == 0)
                {
                    __builder2.OpenComponent<MudStack>(44);
                    __builder2.AddAttribute(45, "Row", true);
                    __builder2.AddAttribute(46, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenComponent<MudText>(47);
                        __builder3.AddAttribute(48, "Align", global::MudBlazor.Align.Start);
                        __builder3.AddAttribute(49, "Typo", global::MudBlazor.Typo.input);
                        __builder3.AddAttribute(50, "ChildContent", (RenderFragment)((__builder4) =>
                        {
                            __builder4.OpenElement(51, "b");
                            // Shows the UserId parameter, not anything from UserBaseData, so the
                            // id shown is whatever the caller passed.
                            __builder4.AddContent(52, UserId);
                            __builder4.CloseElement();
                        }));
                        __builder3.CloseComponent();
                        // Adds the whitespace that separates the bold id from the icon in the
                        // rendered output.
                        __builder3.AddMarkupContent(53, "\r\n                ");
                        __builder3.OpenComponent<MudIcon>(54);
                        // The reason is given only as the icon's title text.
                        __builder3.AddAttribute(55, "Title", localization.GetString<CoreLanguageModel>((x => x.General.UserBaseDataNotFound)));
                        __builder3.AddAttribute(56, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>");
                        __builder3.AddAttribute(57, "Color", global::MudBlazor.Color.Primary);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }
        else if (UserBaseData is not null && ComputedDisplayProperties is null)
        {
            __builder.OpenComponent<MudStack>(58);
            __builder.AddAttribute(59, "Row", true);
            __builder.AddAttribute(60, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudText>(61);
                __builder2.AddAttribute(62, "Align", global::MudBlazor.Align.Start);
                __builder2.AddAttribute(63, "Typo", global::MudBlazor.Typo.input);
                __builder2.AddAttribute(64, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenElement(65, "b");
                    __builder3.AddContent(66, UserId);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(67, "\r\n        ");
                __builder2.OpenComponent<MudIcon>(68);
                // Uses a different localized title from the not-found fallbacks, so the hint shows
                // why nothing was rendered.
                __builder2.AddAttribute(69, "Title", localization.GetString<CoreLanguageModel>((x => x.General.UiSettingsParameterMissing)));
                __builder2.AddAttribute(70, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>");
                __builder2.AddAttribute(71, "Color", global::MudBlazor.Color.Primary);
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
        else if (UserId is 0)
        {
            __builder.OpenComponent<VelranexIconText>(72);
            __builder.AddAttribute(73, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M14.17,13.71l1.4-2.42c0.09-0.15,0.05-0.34-0.08-0.45l-1.48-1.16c0.03-0.22,0.05-0.45,0.05-0.68s-0.02-0.46-0.05-0.69 l1.48-1.16c0.13-0.11,0.17-0.3,0.08-0.45l-1.4-2.42c-0.09-0.15-0.27-0.21-0.43-0.15L12,4.83c-0.36-0.28-0.75-0.51-1.18-0.69 l-0.26-1.85C10.53,2.13,10.38,2,10.21,2h-2.8C7.24,2,7.09,2.13,7.06,2.3L6.8,4.15C6.38,4.33,5.98,4.56,5.62,4.84l-1.74-0.7 c-0.16-0.06-0.34,0-0.43,0.15l-1.4,2.42C1.96,6.86,2,7.05,2.13,7.16l1.48,1.16C3.58,8.54,3.56,8.77,3.56,9s0.02,0.46,0.05,0.69 l-1.48,1.16C2,10.96,1.96,11.15,2.05,11.3l1.4,2.42c0.09,0.15,0.27,0.21,0.43,0.15l1.74-0.7c0.36,0.28,0.75,0.51,1.18,0.69 l0.26,1.85C7.09,15.87,7.24,16,7.41,16h2.8c0.17,0,0.32-0.13,0.35-0.3l0.26-1.85c0.42-0.18,0.82-0.41,1.18-0.69l1.74,0.7 C13.9,13.92,14.08,13.86,14.17,13.71z M8.81,11c-1.1,0-2-0.9-2-2c0-1.1,0.9-2,2-2s2,0.9,2,2C10.81,10.1,9.91,11,8.81,11z\"/><path d=\"M21.92,18.67l-0.96-0.74c0.02-0.14,0.04-0.29,0.04-0.44c0-0.15-0.01-0.3-0.04-0.44l0.95-0.74 c0.08-0.07,0.11-0.19,0.05-0.29l-0.9-1.55c-0.05-0.1-0.17-0.13-0.28-0.1l-1.11,0.45c-0.23-0.18-0.48-0.33-0.76-0.44l-0.17-1.18 C18.73,13.08,18.63,13,18.53,13h-1.79c-0.11,0-0.21,0.08-0.22,0.19l-0.17,1.18c-0.27,0.12-0.53,0.26-0.76,0.44l-1.11-0.45 c-0.1-0.04-0.22,0-0.28,0.1l-0.9,1.55c-0.05,0.1-0.04,0.22,0.05,0.29l0.95,0.74c-0.02,0.14-0.03,0.29-0.03,0.44 c0,0.15,0.01,0.3,0.03,0.44l-0.95,0.74c-0.08,0.07-0.11,0.19-0.05,0.29l0.9,1.55c0.05,0.1,0.17,0.13,0.28,0.1l1.11-0.45 c0.23,0.18,0.48,0.33,0.76,0.44l0.17,1.18c0.02,0.11,0.11,0.19,0.22,0.19h1.79c0.11,0,0.21-0.08,0.22-0.19l0.17-1.18 c0.27-0.12,0.53-0.26,0.75-0.44l1.12,0.45c0.1,0.04,0.22,0,0.28-0.1l0.9-1.55C22.03,18.86,22,18.74,21.92,18.67z M17.63,18.83 c-0.74,0-1.35-0.6-1.35-1.35s0.6-1.35,1.35-1.35s1.35,0.6,1.35,1.35S18.37,18.83,17.63,18.83z\"/></g></g>");
            // Sets only Value with the localized system text and no Title.
            __builder.AddAttribute(74, "Value", localization.GetString<CoreLanguageModel>((x => x.General.System)));
            __builder.CloseComponent();
        }
        else if (UserId.HasValue && UserBaseData is null)
        {
            __builder.OpenComponent<MudStack>(75);
            __builder.AddAttribute(76, "Row", true);
            __builder.AddAttribute(77, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudText>(78);
                __builder2.AddAttribute(79, "Align", global::MudBlazor.Align.Start);
                __builder2.AddAttribute(80, "Typo", global::MudBlazor.Typo.input);
                __builder2.AddAttribute(81, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenElement(82, "b");
                    // The id is shown as given, because there is no data to link to or describe.
                    __builder3.AddContent(83, UserId);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(84, "\r\n        ");
                __builder2.OpenComponent<MudIcon>(85);
                // Shares the not-found title with the fallback inside the card, so both cases read
                // the same to the user.
                __builder2.AddAttribute(86, "Title", localization.GetString<CoreLanguageModel>((x => x.General.UserBaseDataNotFound)));
                __builder2.AddAttribute(87, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>");
                __builder2.AddAttribute(88, "Color", global::MudBlazor.Color.Primary);
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
