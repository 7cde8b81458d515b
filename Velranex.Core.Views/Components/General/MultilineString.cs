using Microsoft.AspNetCore.Components;
using System.Text.RegularExpressions;
using System.Web;

namespace Velranex.Core.Views.Components.General;

/// <summary>
/// Shows plain text with its line breaks kept, without letting the text inject markup.
/// </summary>
public class MultilineString : ComponentBase
{
    [Parameter, EditorRequired]
    public string Value { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Encode the text and turn every kind of line break into <br />
        __builder.AddContent(0, (MarkupString)Regex.Replace(HttpUtility.HtmlEncode(Value) ?? string.Empty, "\r?\n|\r", "<br />"));
    }
}
