/*
 * Builds the MudBlazor tree by hand in BuildRenderTree rather than from markup. The localization
 * service supplies both each panel's flag image path and its title text, and the caller's
 * BodyFragment supplies each body. The cascaded language list is read again on every render.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;

namespace Velranex.Core.Views.Components.Language;

/// <summary>
/// One expansion panel per language of the cascading value named "AvailableLanguages" (two-letter
/// codes), headed by the language's flag and name; each panel's body is BodyFragment for that
/// language code. The first panel starts open.
/// </summary>
public class LanguagesExpansionPanels : ComponentBase
{
    [Inject] private ILocalizationService localization { get; set; } = null!;

    [CascadingParameter(Name = "AvailableLanguages")]
    public IEnumerable<string>? AvailableLanguages { get; set; }

    [Parameter] public RenderFragment<string>? BodyFragment { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Copied once so that the loop and the languages[0] check read the same list; a null
        // cascade gives an empty list, no panels, and languages[0] is then never read.
        var languages = AvailableLanguages?.ToList() ?? new List<string>();

        builder.OpenComponent<MudExpansionPanels>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(panels =>
        {
            foreach (var language in languages)
            {
                // A code that .NET does not know as a culture throws CultureNotFoundException
                // here, and the render fails.
                var culture = new CultureInfo(language);
                panels.OpenComponent<MudExpansionPanel>(3);
                // Keying each panel by its code lets Blazor match a panel to its language rather
                // than to its position when the list changes.
                panels.SetKey(language);
                // Compared by value with the first code: for ["en", "de"], the "en" panel opens
                // and the "de" panel stays closed.
                panels.AddAttribute(4, "Expanded", language == languages[0]);
                panels.AddAttribute(5, "TitleContent", (RenderFragment)(title =>
                {
                    title.OpenComponent<MudStack>(6);
                    title.AddAttribute(7, "Row", true);
                    title.AddAttribute(8, "AlignItems", AlignItems.Center);
                    title.AddAttribute(9, "ChildContent", (RenderFragment)(stack =>
                    {
                        stack.OpenComponent<MudImage>(10);
                        stack.AddAttribute(11, "Src", localization.GetLanguageFlagImagePath(culture));
                        stack.AddAttribute(12, "Width", (int?)20);
                        stack.AddAttribute(13, "Height", (int?)20);
                        stack.CloseComponent();
                        stack.OpenComponent<MudText>(14);
                        // The name is looked up in CultureNames under the culture's DisplayName
                        // text, so that dictionary needs an entry for that exact text.
                        stack.AddAttribute(15, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(16, localization.GetString<CoreLanguageModel>(x => x.LanguageSelector.Language.CultureNames[culture.DisplayName]))));
                        stack.CloseComponent();
                    }));
                    title.CloseComponent();
                }));
                // With no BodyFragment the panel body is null and renders empty.
                panels.AddAttribute(17, "ChildContent", BodyFragment?.Invoke(language));
                panels.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
