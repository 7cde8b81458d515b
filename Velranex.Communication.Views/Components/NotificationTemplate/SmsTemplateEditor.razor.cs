/*
 * Renders one multi-line MudBlazor text field for an SMS template's text in the language named by
 * SelectedLanguage. It reads SmsTemplateData.Text under that key and writes each edit back under
 * the same key, so one model can hold a separate text per language. Disabled locks the field and
 * switches it from Outlined to Filled.
 */
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Communication.Views.Components.NotificationTemplate;

public class SmsTemplateEditor : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudTextField<string>>(0);
        __builder.AddAttribute(1, "Class", (object)"pt-2");
        __builder.AddAttribute(2, "Label", (object)(string)localization.GetString((System.Linq.Expressions.Expression<Func<NotificationTemplateLanguageModel, string>>)(x => x.Components.SmsTemplateEditor.Text)));
        __builder.AddAttribute(3, "Lines", (object)(int)(4));
        __builder.AddAttribute(4, "Disabled", (object)(bool)(Disabled));
        __builder.AddAttribute(5, "Variant", (object)(Variant)(Disabled ? Variant.Filled : Variant.Outlined));
        __builder.AddAttribute(6, "Value", (object)(string)(SmsTemplateData.Text[SelectedLanguage]));
        // The callback has this component as receiver, so Blazor re-renders it after the
        // assignment and the field shows the stored text.
        __builder.AddAttribute(7, "ValueChanged", (object)(EventCallback<string>)EventCallback.Factory.Create<string>((object)this, EventCallback.Factory.CreateInferred<string>((object)this, __value => SmsTemplateData.Text[SelectedLanguage] = __value, SmsTemplateData.Text[SelectedLanguage])));
        __builder.CloseComponent();
    }
    [Parameter, EditorRequired] public string SelectedLanguage { get; set; } = null!;
    
    [Parameter, EditorRequired] public SmsTemplateModel SmsTemplateData { get; set; } = null!;
    [Parameter] public bool Disabled { get; set; }
    
    [Inject] private ILocalizationService localization { get; set; } = null!;
}
