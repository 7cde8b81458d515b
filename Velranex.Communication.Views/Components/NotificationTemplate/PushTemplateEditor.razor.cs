/*
 * Renders a push notification template editor as a MudBlazor grid with three full-width rows: a
 * notification type selector, a title field and a four-line body field. Each control writes its
 * edits back into the PushTemplateData parameter. Type is a single value shared by every language,
 * while Title and Body are read and written under the SelectedLanguage key. Labels come from the
 * injected localization service, and Disabled locks all three controls.
 */
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Communication.Views.Components.NotificationTemplate;

public class PushTemplateEditor : ComponentBase
{
    /// <summary>
    /// The integer passed with each open and attribute call is a sequence number that Blazor's diff
    /// uses to match frames between renders. The numbers must stay fixed and rise in source order,
    /// so inserting a control means renumbering every frame after it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudGrid>(0);
        __builder.AddAttribute(1, "ChildContent", ((RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<MudItem>(2);
            __builder2.AddAttribute(3, "xs", (object)12);
            __builder2.AddAttribute(4, "Class", (object)"mt-2");
            __builder2.AddAttribute(5, "ChildContent", ((RenderFragment)(__builder3 =>
            {
                // The type selector is a generic EnumSelect over PushNotificationType. Its label
                // is looked up through an expression that names the Type entry of the language
                // model, not through a literal string.
                __builder3.OpenComponent<Core.Views.Components.General.EnumSelect.EnumSelect<PushNotificationType, NotificationManagerLanguageModel>>(6);
                __builder3.AddAttribute(7, "Label", (object)(string)localization.GetString((System.Linq.Expressions.Expression<Func<NotificationTemplateLanguageModel, string>>)(x => x.Components.PushTemplateEditor.Type)));
                __builder3.AddAttribute(8, "Disabled", (object)(bool)(Disabled));
                // Disabled controls render Filled and enabled ones Outlined. The same rule is
                // repeated on all three fields, so change them together.
                __builder3.AddAttribute(9, "Variant", (object)(Variant)(Disabled ? Variant.Filled : Variant.Outlined));
                __builder3.AddAttribute(10, "SelectedValue", (object)(PushNotificationType)(PushTemplateData.Type));
                // Picking a value runs the lambda, which assigns it to PushTemplateData.Type. The
                // callback is created with this component as receiver, so Blazor re-renders the
                // component afterwards and the selector shows the stored value.
                __builder3.AddAttribute(11, "SelectedValueChanged", (object)(EventCallback<PushNotificationType>)EventCallback.Factory.Create<PushNotificationType>((object)this, EventCallback.Factory.CreateInferred<PushNotificationType>((object)this, __value => PushTemplateData.Type = __value, PushTemplateData.Type)));
                __builder3.CloseComponent();
            })));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(12, "\r\n\r\n    ");

            __builder2.OpenComponent<MudItem>(13);
            __builder2.AddAttribute(14, "xs", (object)12);
            __builder2.AddAttribute(15, "ChildContent", ((RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTextField<string>>(16);
                __builder3.AddAttribute(17, "Label", (object)(string)localization.GetString((System.Linq.Expressions.Expression<Func<NotificationTemplateLanguageModel, string>>)(x => x.Components.PushTemplateEditor.Title)));
                __builder3.AddAttribute(18, "Disabled", (object)(bool)(Disabled));
                __builder3.AddAttribute(19, "Variant", (object)(Variant)(Disabled ? Variant.Filled : Variant.Outlined));
                // Title is indexed by SelectedLanguage for both reading and writing, so a new
                // language value shows and edits a different entry of the same model.
                __builder3.AddAttribute(20, "Value", (object)(string)(PushTemplateData.Title[SelectedLanguage]));
                __builder3.AddAttribute(21, "ValueChanged", (object)(EventCallback<string>)EventCallback.Factory.Create<string>((object)this, EventCallback.Factory.CreateInferred<string>((object)this, __value => PushTemplateData.Title[SelectedLanguage] = __value, PushTemplateData.Title[SelectedLanguage])));
                __builder3.CloseComponent();
            })));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(22, "\r\n\r\n    ");

            __builder2.OpenComponent<MudItem>(23);
            __builder2.AddAttribute(24, "xs", (object)12);
            __builder2.AddAttribute(25, "ChildContent", ((RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudTextField<string>>(26);
                __builder3.AddAttribute(27, "Label", (object)(string)localization.GetString((System.Linq.Expressions.Expression<Func<NotificationTemplateLanguageModel, string>>)(x => x.Components.PushTemplateEditor.Content)));
                // Setting Lines to 4 makes the body a multi-line field, unlike the single-line
                // title.
                __builder3.AddAttribute(28, "Lines", (object)(int)(4));
                __builder3.AddAttribute(29, "Disabled", (object)(bool)(Disabled));
                __builder3.AddAttribute(30, "Variant", (object)(Variant)(Disabled ? Variant.Filled : Variant.Outlined));
                __builder3.AddAttribute(31, "Value", (object)(string)(PushTemplateData.Body[SelectedLanguage]));
                __builder3.AddAttribute(32, "ValueChanged", (object)(EventCallback<string>)EventCallback.Factory.Create<string>((object)this, EventCallback.Factory.CreateInferred<string>((object)this, __value => PushTemplateData.Body[SelectedLanguage] = __value, PushTemplateData.Body[SelectedLanguage])));
                __builder3.CloseComponent();
            })));
            __builder2.CloseComponent();
        })));
        __builder.CloseComponent();
    }
    /// <summary>
    /// Both required parameters start as null! and are dereferenced on every render, so the parent
    /// must supply them. SelectedLanguage must be a key that both Title and Body accept.
    /// </summary>
    [Parameter, EditorRequired] public string SelectedLanguage { get; set; } = null!;
    
    [Parameter, EditorRequired] public PushTemplateModel PushTemplateData { get; set; } = null!;
    [Parameter] public bool Disabled { get; set; }
    
    [Inject] private ILocalizationService localization { get; set; } = null!;
}
