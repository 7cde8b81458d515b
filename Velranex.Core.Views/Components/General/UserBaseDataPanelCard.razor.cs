/*
 * Renders a user's base data as a MudBlazor expansion panel, with the render tree built by hand
 * through RenderTreeBuilder instead of Razor markup. The fields it shows come from
 * ComputedDisplayProperties, which falls back from the DisplayProperties parameter to a global UI
 * setting and then to the name alone. Fields are laid out in three grid columns; each field is a
 * small localized caption above a bold value taken from UserBaseData. When UserBaseData is null
 * nothing is emitted at all. Every builder call carries a literal sequence number that stays fixed
 * at its call site, which Blazor's diffing relies on to match frames between renders.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.General;


public class UserBaseDataPanelCard : UiElement
{

    /// <summary>
    /// Supplies every caption and the icon tooltip text, looked up through member-selector lambdas
    /// on CoreLanguageModel.
    /// </summary>
    [Inject]
    private ILocalizationService localization { get; set; }
    /// <summary>
    /// Optional whitelist of fields to show. Null means "use the defaults", but an empty list is
    /// not null, so it wins and hides every field, leaving only the panel header and three empty
    /// columns.
    /// </summary>
    [Parameter]
    public List<UserDisplayProperty> DisplayProperties { get; set; }
    /// <summary>
    /// The record being displayed. If it is null, BuildRenderTree returns before opening the panel.
    /// </summary>
    [Parameter]
    public UserBaseData UserBaseData { get; set; }
    [Parameter]
    public string Title { get; set; }
    /// <summary>
    /// Hands the base class a selector built from the identity lambda, so the whole
    /// CoreUiSettingsModel is selected unchanged.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<CoreUiSettingsModel>(x => x);

    /// <summary>
    /// Reads DefaultUserSearchProperties from the global UI settings through GetUiParameter. As an
    /// expression-bodied property it is evaluated again on each access.
    /// </summary>
    private List<UserDisplayProperty> DefaultDisplayProperties => GetUiParameter<GlobalUiSettingsModel,List<UserDisplayProperty>>(x => x.DefaultUserSearchProperties);

    /// <summary>
    /// Precedence is the explicit parameter, then the global default, then a list holding only
    /// Name. For example, with both null, only the name line in the middle column renders. Because
    /// this is a property and not a cached field, each Contains check below re-runs the chain, and
    /// a fresh fallback list is created every time.
    /// </summary>
    private List<UserDisplayProperty> ComputedDisplayProperties => DisplayProperties ?? DefaultDisplayProperties ?? new List<UserDisplayProperty>{UserDisplayProperty.Name};

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning here leaves the component with no frames, not an empty panel. This makes the
        // null-conditional reads of UserBaseData further down non-null in practice.
        if (UserBaseData == null)
            return;

        // The sequence numbers from here on rise in source order, and each is unique. When adding
        // or moving elements, give them new literal numbers rather than computed ones. The numbers
        // inside the conditional blocks below stay the same whether or not the block renders, so
        // diffing can tell an inserted field from a changed one.
        builder.OpenComponent<MudExpansionPanel>(0);
        builder.AddAttribute(1, "IsExpanded", true);
        builder.AddAttribute(2, "Class", "mb-1");
        builder.AddAttribute(3, "Dense", true);
        // The header holds an icon and the bold Title inside a flex div. The icon's Title
        // attribute is the localized "Information" text, and the Icon value is raw SVG path markup
        // passed through as-is.
        builder.AddAttribute(4, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenElement(5, "div");
            title.AddAttribute(6, "class", "d-flex");
            title.OpenComponent<MudIcon>(7);
            title.AddAttribute(8, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>");
            title.AddAttribute(9, "Class", "mr-3");
            title.AddAttribute(10, "Title", localization.GetString<CoreLanguageModel>(x => x.General.Information));
            title.CloseComponent();
            // This whitespace markup mirrors the spacing a Razor template would emit between the
            // icon and the text, and it has no effect on layout inside the flex container.
            title.AddMarkupContent(11, "\r\n                ");
            title.OpenComponent<MudText>(12);
            title.AddAttribute(13, "ChildContent", (RenderFragment)(titleText =>
            {
                titleText.OpenElement(14, "strong");
                // A null Title yields an empty strong element; the header still renders with the
                // icon.
                titleText.AddContent(15, Title);
                titleText.CloseElement();
            }));
            title.CloseComponent();
            title.CloseElement();
        }));
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(panel =>
        {
            panel.OpenComponent<MudGrid>(17);
            panel.AddAttribute(18, "Class", "my-2 align-center");
            panel.AddAttribute(19, "Justify", Justify.Center);
            // Three MudItems always render, each a full row at xs and a third of the 12-column
            // grid at sm and md. A column whose fields are all filtered out still occupies its
            // slot, empty.
            panel.AddAttribute(20, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(21);
                grid.AddAttribute(22, "xs", 12);
                grid.AddAttribute(23, "sm", 4);
                grid.AddAttribute(24, "md", 4);
                grid.AddAttribute(25, "ChildContent", (RenderFragment)(item =>
                {
                    // Left column: only the entry id, shown larger (h5) than every other value.
                    if (ComputedDisplayProperties.Contains(UserDisplayProperty.EntryId))
                    {
                        item.OpenComponent<MudText>(26);
                        item.AddAttribute(27, "Typo", Typo.caption);
                        item.AddAttribute(28, "ChildContent", (RenderFragment)(label =>
                            label.AddContent(29, localization.GetString<CoreLanguageModel>(x => x.General.EntryId))));
                        item.CloseComponent();
                        item.AddMarkupContent(30, "\r\n                        ");
                        item.OpenComponent<MudText>(31);
                        item.AddAttribute(32, "Typo", Typo.h5);
                        item.AddAttribute(33, "ChildContent", (RenderFragment)(value =>
                        {
                            value.OpenElement(34, "strong");
                            // The cast to object sends the value through the object overload of
                            // AddContent, which renders it using its string form.
                            value.AddContent(35, (object)UserBaseData?.EntryId);
                            value.CloseElement();
                        }));
                        item.CloseComponent();
                    }
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(36, "\r\n\r\n                ");

                grid.OpenComponent<MudItem>(37);
                grid.AddAttribute(38, "xs", 12);
                grid.AddAttribute(39, "sm", 4);
                grid.AddAttribute(40, "md", 4);
                grid.AddAttribute(41, "ChildContent", (RenderFragment)(item =>
                {
                    // The middle and right columns share the same nesting: a row MudStack holding
                    // a vertical MudStack with zero spacing. This keeps each caption tight against
                    // its value and centres the group.
                    item.OpenComponent<MudStack>(42);
                    item.AddAttribute(43, "Class", "mt-2");
                    item.AddAttribute(44, "Row", true);
                    item.AddAttribute(45, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<MudStack>(46);
                        row.AddAttribute(47, "Justify", (Justify?)Justify.Center);
                        row.AddAttribute(48, "Spacing", 0);
                        row.AddAttribute(49, "ChildContent", (RenderFragment)(column =>
                        {
                            // Middle column fields are checked one by one in a fixed order: Name,
                            // then Username, then Email. Their order on screen follows this code,
                            // not the order of the display property list.
                            if (ComputedDisplayProperties.Contains(UserDisplayProperty.Name))
                            {
                                column.OpenComponent<MudText>(50);
                                column.AddAttribute(51, "Typo", Typo.caption);
                                column.AddAttribute(52, "ChildContent", (RenderFragment)(label =>
                                    label.AddContent(53, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Name))));
                                column.CloseComponent();
                                column.AddMarkupContent(54, "\r\n                                ");
                                column.OpenComponent<MudText>(55);
                                column.AddAttribute(56, "Typo", Typo.body1);
                                column.AddAttribute(57, "ChildContent", (RenderFragment)(value =>
                                {
                                    value.OpenElement(58, "strong");
                                    value.AddContent(59, UserBaseData?.PersonName);
                                    value.CloseElement();
                                }));
                                column.CloseComponent();
                            }
                            if (ComputedDisplayProperties.Contains(UserDisplayProperty.Username))
                            {
                                column.OpenComponent<MudText>(60);
                                column.AddAttribute(61, "Typo", Typo.caption);
                                column.AddAttribute(62, "ChildContent", (RenderFragment)(label =>
                                    label.AddContent(63, localization.GetString<CoreLanguageModel>(x => x.Pages.Login.Username))));
                                column.CloseComponent();
                                column.AddMarkupContent(64, "\r\n                                ");
                                column.OpenComponent<MudText>(65);
                                column.AddAttribute(66, "Typo", Typo.body2);
                                column.AddAttribute(67, "ChildContent", (RenderFragment)(value =>
                                {
                                    value.OpenElement(68, "strong");
                                    value.AddContent(69, UserBaseData?.Username);
                                    value.CloseElement();
                                }));
                                column.CloseComponent();
                            }
                            if (ComputedDisplayProperties.Contains(UserDisplayProperty.Email))
                            {
                                column.OpenComponent<MudText>(70);
                                column.AddAttribute(71, "Typo", Typo.caption);
                                column.AddAttribute(72, "ChildContent", (RenderFragment)(label =>
                                    label.AddContent(73, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email))));
                                column.CloseComponent();
                                column.AddMarkupContent(74, "\r\n                                ");
                                column.OpenComponent<MudText>(75);
                                column.AddAttribute(76, "Typo", Typo.body1);
                                column.AddAttribute(77, "ChildContent", (RenderFragment)(value =>
                                {
                                    value.OpenElement(78, "strong");
                                    // Email sits on a nested Contact object, and either level may
                                    // be null; a missing one produces an empty bold element
                                    // beneath the caption instead of an error.
                                    value.AddContent(79, UserBaseData?.Contact?.Email);
                                    value.CloseElement();
                                }));
                                column.CloseComponent();
                            }
                        }));
                        row.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(80, "\r\n                ");

                grid.OpenComponent<MudItem>(81);
                grid.AddAttribute(82, "xs", 12);
                grid.AddAttribute(83, "sm", 4);
                grid.AddAttribute(84, "md", 4);
                grid.AddAttribute(85, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudStack>(86);
                    item.AddAttribute(87, "Class", "mt-2");
                    item.AddAttribute(88, "Row", true);
                    item.AddAttribute(89, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<MudStack>(90);
                        row.AddAttribute(91, "Justify", (Justify?)Justify.Center);
                        row.AddAttribute(92, "Spacing", 0);
                        row.AddAttribute(93, "ChildContent", (RenderFragment)(column =>
                        {
                            // Right column fields follow the same fixed order: Ssn, then
                            // PartnerSystemIdentifier, then Phone. The column appears only when
                            // the settings or parameter list include them, because the fallback
                            // list contains Name only.
                            if (ComputedDisplayProperties.Contains(UserDisplayProperty.Ssn))
                            {
                                column.OpenComponent<MudText>(94);
                                column.AddAttribute(95, "Typo", Typo.caption);
                                column.AddAttribute(96, "ChildContent", (RenderFragment)(label =>
                                    label.AddContent(97, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.SsnNumber))));
                                column.CloseComponent();
                                column.AddMarkupContent(98, "\r\n                                ");
                                column.OpenComponent<MudText>(99);
                                column.AddAttribute(100, "Typo", Typo.body1);
                                column.AddAttribute(101, "ChildContent", (RenderFragment)(value =>
                                {
                                    value.OpenElement(102, "strong");
                                    value.AddContent(103, UserBaseData?.Ssn);
                                    value.CloseElement();
                                }));
                                column.CloseComponent();
                            }
                            // Its caption comes from the personal-profile section of the language
                            // model, like the Ssn caption above.
                            if (ComputedDisplayProperties.Contains(UserDisplayProperty.PartnerSystemIdentifier))
                            {
                                column.OpenComponent<MudText>(104);
                                column.AddAttribute(105, "Typo", Typo.caption);
                                column.AddAttribute(106, "ChildContent", (RenderFragment)(label =>
                                    label.AddContent(107, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.PartnerSystemIdentifier))));
                                column.CloseComponent();
                                column.AddMarkupContent(108, "\r\n                                ");
                                column.OpenComponent<MudText>(109);
                                column.AddAttribute(110, "Typo", Typo.body1);
                                column.AddAttribute(111, "ChildContent", (RenderFragment)(value =>
                                {
                                    value.OpenElement(112, "strong");
                                    value.AddContent(113, UserBaseData?.PartnerSystemIdentifier);
                                    value.CloseElement();
                                }));
                                column.CloseComponent();
                            }
                            if (ComputedDisplayProperties.Contains(UserDisplayProperty.Phone))
                            {
                                column.OpenComponent<MudText>(114);
                                column.AddAttribute(115, "Typo", Typo.caption);
                                column.AddAttribute(116, "ChildContent", (RenderFragment)(label =>
                                    label.AddContent(117, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PhoneNumber))));
                                column.CloseComponent();
                                column.AddMarkupContent(118, "\r\n                                ");
                                column.OpenComponent<MudText>(119);
                                column.AddAttribute(120, "Typo", Typo.body1);
                                column.AddAttribute(121, "ChildContent", (RenderFragment)(value =>
                                {
                                    value.OpenElement(122, "strong");
                                    // Like Email, Phone is read through Contact with
                                    // null-conditionals, so a missing Contact leaves the value
                                    // blank.
                                    value.AddContent(123, UserBaseData?.Contact?.Phone);
                                    value.CloseElement();
                                }));
                                column.CloseComponent();
                            }
                        }));
                        row.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                // Closes the third MudItem. Each Open call must be paired with a Close inside the
                // same RenderFragment lambda; a missing or extra Close corrupts the frame tree for
                // everything after it.
                grid.CloseComponent();
            }));
            panel.CloseComponent();
        }));
        // Closes the MudExpansionPanel opened at the top, completing the single root frame this
        // component produces.
        builder.CloseComponent();
    }
}
