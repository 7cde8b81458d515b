/*
 * Renders the page at /version as a tree of every module descriptor from VersionHelper, sorted by
 * module key. Each module becomes a top-level node showing its key and version. Its children
 * always show the description and version, and add the settings model type, the language model
 * types and the localized menu element names only when those are present. The markup is built by
 * hand on a RenderTreeBuilder, so each Open call needs a matching Close call in the same nesting
 * order.
 */
using System;
using System.Linq;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.Helpers.Menu;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Pages;

[Route("/version")]
public class Version : ComponentBase
{
    /// <summary>
    /// Used only to turn menu element names into display text.
    /// </summary>
    [Inject] private ILocalizationService Localization { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent(0, typeof(MudPaper));
        __builder.AddAttribute(1, "Width", "98%");
        __builder.AddAttribute(2, "MinHeight", "95%");
        __builder.AddAttribute(3, "Class", "ma-5 pa-5");
        // Attributes must follow OpenComponent before any child frames, so nested markup is passed
        // as a ChildContent fragment attribute instead of being written inline.
        __builder.AddAttribute(4, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent(5, typeof(ContentHeader));
            __builder2.AddAttribute(6, "HeaderText", "Version informations");
            // The icon is passed as raw SVG path markup; TypeCheck only fixes the argument to the
            // string parameter type.
            __builder2.AddAttribute(7, "Icon", RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>"));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(8, "\r\n\r\n    ");
            __builder2.OpenComponent(9, typeof(MudTreeView<string>));
            __builder2.AddAttribute(10, "Dense", RuntimeHelpers.TypeCheck<bool>(true));
            __builder2.AddAttribute(11, "CanHover", RuntimeHelpers.TypeCheck<bool>(true));
            __builder2.AddAttribute(12, "ChildContent", (RenderFragment)((__builder3) =>
            {
                // Sorting by key fixes the order whatever order ModuleDescriptors enumerates in;
                // for example, keys "Core" and "Auth" render Auth first. Each pass gets its own
                // modul variable, so every nested fragment below reads its own module even though
                // it runs later, when the tree renders.
                foreach (var modul in VersionHelper.ModuleDescriptors.OrderBy(x => x.Key))
                {
                    // Every module reuses sequence 13, because sequence numbers mark a position in
                    // the code, not an instance, and the renderer diffs repeated items by that
                    // position.
                    __builder3.OpenComponent<MudTreeViewItem<string>>(13);
                    __builder3.AddAttribute(14, "TextTypo", Typo.subtitle1);
                    // For example, key "Auth" with version "1.2" gives the label "Auth - 1.2".
                    __builder3.AddAttribute(15, "Value", modul.Key + " - " + modul.Value.Version);
                    __builder3.AddAttribute(16, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.OpenComponent<MudTreeViewItem<string>>(17);
                        __builder4.AddAttribute(18, "TextTypo", Typo.subtitle1);
                        __builder4.AddAttribute(19, "Value", "Description: " + modul.Value.Description);
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(20, "\r\n\r\n                ");
                        __builder4.OpenComponent<MudTreeViewItem<string>>(21);
                        __builder4.AddAttribute(22, "TextTypo", Typo.subtitle1);
                        __builder4.AddAttribute(23, "Value", "Version: " + modul.Value.Version);
                        __builder4.CloseComponent();
                        // This row appears only when a settings type is set; its text is the
                        // Type's ToString.
                        if (modul.Value.UiSettingsModelType != null)
                        {
                            __builder4.OpenComponent<MudTreeViewItem<string>>(24);
                            __builder4.AddAttribute(25, "TextTypo", Typo.subtitle1);
                            __builder4.AddAttribute(26, "Value", "UiSettingsModelType: " + modul.Value.UiSettingsModelType);
                            __builder4.CloseComponent();
                        }
                        // The group node is skipped when the list is null or empty, so no empty
                        // LanguageModelTypes branch appears.
                        if (modul.Value.LanguageModelTypes != null && modul.Value.LanguageModelTypes.Count > 0)
                        {
                            __builder4.OpenComponent<MudTreeViewItem<string>>(27);
                            __builder4.AddAttribute(28, "TextTypo", Typo.subtitle1);
                            __builder4.AddAttribute(29, "Value", "LanguageModelTypes");
                            __builder4.AddAttribute(30, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                foreach (var lm in modul.Value.LanguageModelTypes)
                                {
                                    // Items here are typed on string like the items elsewhere,
                                    // so the node value is the Type's text.
                                    __builder5.OpenComponent<MudTreeViewItem<string>>(31);
                                    __builder5.AddAttribute(32, "TextTypo", Typo.subtitle1);
                                    // A null entry yields a null value through ?. instead of
                                    // throwing.
                                    __builder5.AddAttribute(33, "Value", lm?.ToString());
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                        }
                        // Same rule as the language group: the MenuElements branch is left out for
                        // a null or empty list.
                        if (modul.Value.MenuElements != null && modul.Value.MenuElements.Count > 0)
                        {
                            __builder4.OpenComponent<MudTreeViewItem<string>>(34);
                            __builder4.AddAttribute(35, "TextTypo", Typo.subtitle1);
                            __builder4.AddAttribute(36, "Value", "MenuElements");
                            __builder4.AddAttribute(37, "ChildContent", (RenderFragment)((__builder5) =>
                            {
                                foreach (var me in modul.Value.MenuElements)
                                {
                                    __builder5.OpenComponent<MudTreeViewItem<string>>(38);
                                    __builder5.AddAttribute(39, "TextTypo", Typo.subtitle1);
                                    // Each element's Name is passed as the lookup key, with an
                                    // empty string as the fallback argument.
                                    __builder5.AddAttribute(40, "Value", Localization.GetStringOrDefault(me.Name, ""));
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                        }
                    }));
                    // Closes the module item opened on sequence 13; without it the next module
                    // would nest inside this one.
                    __builder3.CloseComponent();
                }
            }));
            __builder2.CloseComponent();
        }));
        // Closes the outer MudPaper after all of its child content.
        __builder.CloseComponent();
    }
}
