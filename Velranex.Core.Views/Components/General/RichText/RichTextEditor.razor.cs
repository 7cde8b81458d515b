/*
 * Wraps a Syncfusion rich text editor for Blazor, taking HtmlValue in and reporting each change
 * both as HTML and as plain text. OnInitialized fixes an Id and builds the toolbar item list once.
 * BuildRenderTree renders the editor and captures a reference to it, which HtmlValueChange then
 * uses to read the plain text after raising the HTML change.
 */
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.RichTextEditor;

namespace Velranex.Core.Views.Components.General.RichText;
public class RichTextEditor : FendaRaComponentBase
{
    [Inject]
    private Velranex.Core.Interfaces.Services.ILocalizationService localization { get; set; }

    [Parameter]
    public System.String HtmlValue { get; set; } = System.String.Empty;

    [Parameter]
    public EventCallback<string> TextValueChanged { get; set; }

    [Parameter]
    public EventCallback<string> HtmlValueChanged { get; set; }

    [Parameter]
    public bool Disabled { get; set; } = false;

    [Parameter]
    public System.String TextValue { get; set; } = System.String.Empty;

    [Parameter]
    public List<ToolbarCommand> ToolbarCommands { get; set; }
    [Parameter]
    public System.String Height { get; set; } = "400px";

    /// <summary>
    /// Set by the reference capture in BuildRenderTree and read in HtmlValueChange to fetch the
    /// plain text.
    /// </summary>
    Syncfusion.Blazor.RichTextEditor.SfRichTextEditor richTextEditor;

    List<ToolbarItemModel> tools;


    [Parameter]
    public System.String Id { get; set; }
    [Parameter]
    public string Class { get; set; }

    protected override void OnInitialized()
    {
        // Without an Id, one is made of the form rteSection- followed by this instance's hash
        // code.
        if (this.Id == null)
            Id = "rteSection-" + this.GetHashCode();

        base.OnInitialized();
        SetTools();
    }

    void SetTools()
    {
        // Each ToolbarCommand becomes one toolbar item. A null list leaves tools null, and then no
        // toolbar settings are rendered. The list is built only at initialization, so later
        // changes to ToolbarCommands are not picked up.
        this.tools = ToolbarCommands?.Select(x => new ToolbarItemModel() { Command = x })?.ToList();
    }



    /// <summary>
    /// The HTML is stored and reported first. The plain text is then read back from the captured
    /// editor instance, which needs the first render to have set richTextEditor.
    /// </summary>
    private async Task HtmlValueChange(string html)
    {
        this.HtmlValue = html;
        await this.HtmlValueChanged.InvokeAsync(html);
        this.TextValue = await richTextEditor.GetTextAsync();
        await this.TextValueChanged.InvokeAsync(TextValue);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfRichTextEditor>(0);
        builder.AddAttribute(1, "ID", Id);
        builder.AddAttribute(2, "CssClass", Class);
        builder.AddAttribute(3, "Value", HtmlValue);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, HtmlValueChange));
        builder.AddAttribute(5, "Readonly", Disabled);
        builder.AddAttribute(6, "Height", Height);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            if (tools != null)
            {
                content.OpenComponent<RichTextEditorToolbarSettings>(8);
                content.AddAttribute(9, "Items", tools);
                content.AddAttribute(10, "Type", ToolbarType.MultiRow);
                content.CloseComponent();
            }
            content.OpenComponent<RichTextEditorImageSettings>(11);
            // Images inserted into the content are saved as blobs.
            content.AddAttribute(12, "SaveFormat", SaveFormat.Blob);
            content.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(13, reference => richTextEditor = (SfRichTextEditor)reference);
        builder.CloseComponent();
    }
}
