/*
 * Renders a MudBlazor dialog, built in code through RenderTreeBuilder, for creating or editing a
 * notification template. The dialog holds a language selection, a localized name, on/off switches
 * for the email, SMS and push parts, and one editor panel per enabled part. All inputs read from
 * and write to the single _data model, which is either the Data parameter or a fresh model. When
 * languages are set or added, or a part is switched on, AddLanguagesFieldsToTemplate gives the
 * model's LocalizedString values an empty entry for each supported language, and removing a
 * language deletes its entries. Save validates the form, calls the template service's create or
 * edit method, and closes the dialog only when the service returns a result.
 */
using System.Globalization;
using System.Linq.Expressions;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Shared;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.Language;
using Velranex.Core.Views.ViewLogic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Communication.Views.Components.NotificationTemplate;

public class NotificationTemplateEditorDialog : ComponentBase
{
    /// <summary>
    /// Working model bound to every input. OnInitialized replaces it with the Data parameter when
    /// one is given, so edits then go to the instance the caller passed in.
    /// </summary>
    private NotificationTemplateModel _data = new();

    private LanguageSelector languageSelector = null!;
    /// <summary>
    /// Set once in OnInitialized from whether Data was null. Save uses it to choose between
    /// creating and editing.
    /// </summary>
    private bool isNewTemplate;
    private MudForm dataForm = null!;

    [CascadingParameter]
    public MudDialogInstance? MudDialog { get; set; }

    [Parameter]
    public NotificationTemplateModel? Data { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Inject]
    private PopupService popupService { get; set; } = null!;

    [Inject]
    private INotificationTemplateService templateService { get; set; } = null!;

    [Inject]
    private ILocalizationService localization { get; set; } = null!;

    /// <summary>
    /// Bridges the stored two-letter language codes and the LanguageData objects the selector works
    /// with. The getter builds a new set on every read and keeps only codes whose culture is in
    /// localization.AvailableLanguages. A stored code outside that list is not shown, and it is
    /// dropped the next time the setter writes.
    /// </summary>
    private HashSet<LanguageData>? SelectedLanguages
    {
        get => _data.SupportedLanguages
            .Where(x => localization.AvailableLanguages.Contains(new CultureInfo(x)))
            .Select(x => new LanguageData
            {
                CultureInfo = new CultureInfo(x),
                LanguageFlagImagePath = localization.GetLanguageFlagImagePath(new CultureInfo(x))
            })
            .ToHashSet();

        // Writes back the two-letter code of each selected culture, e.g. cultures en-US and de-DE
        // become "en" and "de". A null set leaves an empty list.
        set => _data.SupportedLanguages = value?.Select(x => x.CultureInfo.TwoLetterISOLanguageName) ??
                                          new List<string>();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The title comes from the cascaded dialog instance, while body and buttons are delegated
        // to RenderDialogContent and RenderDialogActions.
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", new RenderFragment(title =>
        {
            title.OpenComponent<ContentHeader>(2);
            title.AddAttribute(3, "HeaderText", MudDialog?.Title);
            title.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", new RenderFragment(RenderDialogContent));
        builder.AddAttribute(5, "DialogActions", new RenderFragment(RenderDialogActions));
        builder.CloseComponent();
    }

    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudForm>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(RenderFormContent));
        // Keeps a reference to the form so Save can call Validate and then read IsValid.
        builder.AddComponentReferenceCapture(2, value => dataForm = (MudForm)value);
        builder.CloseComponent();
    }

    private void RenderFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(RenderGridContent));
        builder.CloseComponent();

        // Cascades the current SupportedLanguages to everything inside the template panels under
        // the name AvailableLanguages. Each render passes whatever sequence _data holds at that
        // moment.
        builder.OpenComponent<CascadingValue<IEnumerable<string>>>(2);
        builder.AddAttribute(3, "Value", _data.SupportedLanguages);
        builder.AddAttribute(4, "Name", "AvailableLanguages");
        builder.AddAttribute(5, "ChildContent", new RenderFragment(RenderTemplatePanels));
        builder.CloseComponent();
    }

    private void RenderGridContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "sm", 6);
        builder.AddAttribute(3, "ChildContent", new RenderFragment(item =>
        {
            item.OpenComponent<LanguageSelector>(0);
            item.AddAttribute(1, "Label",
                localization.GetString<NotificationTemplateLanguageModel>(x =>
                    x.Components.TemplateEditor.TemplateLanguage));
            item.AddAttribute(2, "MultiSelection", true);
            item.AddAttribute(3, "Margin", Margin.Dense);
            // A freshly built set is passed on each render. The selector reports changes through
            // SupportedLanguagesChanged, which keeps the model's language fields in step.
            item.AddAttribute(4, "SelectedLanguages", SelectedLanguages);
            item.AddAttribute(5, "SelectedLanguagesChanged",
                EventCallback.Factory.Create<HashSet<LanguageData>>(this, SupportedLanguagesChanged));
            item.AddAttribute(6, "ReadOnly", Disabled);
            // The captured selector is cascaded to the localized name input further down.
            item.AddComponentReferenceCapture(7, value => languageSelector = (LanguageSelector)value);
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(4);
        builder.AddAttribute(5, "xs", 12);
        builder.AddAttribute(6, "sm", 6);
        builder.AddAttribute(7, "Class", "pa-0");
        builder.AddAttribute(8, "ChildContent", new RenderFragment(item =>
        {
            item.OpenComponent<MudHidden>(0);
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(9);
        builder.AddAttribute(10, "xs", 12);
        builder.AddAttribute(11, "sm", 6);
        builder.AddAttribute(12, "ChildContent", new RenderFragment(item =>
        {
            item.OpenComponent<CascadingValue<LanguageSelector>>(0);
            item.AddAttribute(1, "Value", languageSelector);
            item.AddAttribute(2, "ChildContent", new RenderFragment(input =>
            {
                input.OpenComponent<LocalizedStringInput>(0);
                input.AddAttribute(1, "Disabled", Disabled);
                input.AddAttribute(2, "Label",
                    localization.GetString<NotificationTemplateLanguageModel>(x =>
                        x.Components.TemplateEditor.TemplateName));
                input.AddAttribute(3, "Margin", Margin.Dense);
                // In read-only mode the input uses the filled style as well as being disabled.
                input.AddAttribute(4, "Variant", Disabled ? Variant.Filled : Variant.Outlined);
                input.AddAttribute(5, "Required", true);
                input.AddAttribute(6, "Value", _data.Name);
                input.AddAttribute(7, "ValueChanged",
                    EventCallback.Factory.Create<LocalizedString>(this, value => _data.Name = value));
                input.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(13);
        builder.AddAttribute(14, "xs", 12);
        builder.AddAttribute(15, "sm", 6);
        builder.AddAttribute(16, "ChildContent", new RenderFragment(item =>
        {
            item.OpenComponent<MudStack>(0);
            item.AddAttribute(1, "Row", true);
            item.AddAttribute(2, "Spacing", 3);
            item.AddAttribute(3, "AlignItems", (AlignItems?)AlignItems.Center);
            item.AddAttribute(4, "Justify", (Justify?)Justify.Center);
            item.AddAttribute(5, "ChildContent", new RenderFragment(stack =>
            {
                stack.OpenComponent<MudItem>(0);
                stack.AddAttribute(1, "xs", 4);
                // Each switch is on while its template part exists, and toggling it calls
                // TemplateTypeCheckedChange with a selector for that part. The three blocks differ
                // only in the part and the label.
                stack.AddAttribute(2, "ChildContent", TemplateSwitch(_data.EmailTemplate != null,
                    isChecked => TemplateTypeCheckedChange(isChecked, x => x.EmailTemplate),
                    x => x.Components.TemplateEditor.EmailTemplate));
                stack.CloseComponent();

                stack.OpenComponent<MudItem>(3);
                stack.AddAttribute(4, "xs", 4);
                stack.AddAttribute(5, "ChildContent", TemplateSwitch(_data.SmsTemplate != null,
                    isChecked => TemplateTypeCheckedChange(isChecked, x => x.SmsTemplate),
                    x => x.Components.TemplateEditor.SmsTemplate));
                stack.CloseComponent();

                stack.OpenComponent<MudItem>(6);
                stack.AddAttribute(7, "xs", 4);
                stack.AddAttribute(8, "ChildContent", TemplateSwitch(_data.PushTemplate != null,
                    isChecked => TemplateTypeCheckedChange(isChecked, x => x.PushTemplate),
                    x => x.Components.TemplateEditor.PushTemplate));
                stack.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds a labelled switch that is both read-only and disabled when the dialog is Disabled.
    /// The label is looked up from the language model through the given expression at render time.
    /// </summary>
    private RenderFragment TemplateSwitch(bool isChecked, Action<bool> checkedChanged,
        Expression<Func<NotificationTemplateLanguageModel, string>> label) => builder =>
    {
        builder.OpenComponent<MudSwitch<bool>>(0);
        builder.AddAttribute(1, "ReadOnly", Disabled);
        builder.AddAttribute(2, "Disabled", Disabled);
        builder.AddAttribute(3, "Color", Color.Primary);
        builder.AddAttribute(4, "Value", isChecked);
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, checkedChanged));
        builder.AddAttribute(6, "ChildContent", new RenderFragment(text =>
        {
            text.OpenComponent<MudText>(0);
            text.AddAttribute(1, "Typo", Typo.button);
            text.AddAttribute(2, "ChildContent", new RenderFragment(content =>
                content.AddContent(0, localization.GetString<NotificationTemplateLanguageModel>(label))));
            text.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// The manual parameter panel is always shown. The email, SMS and push panels appear only while
    /// the matching template part is non-null, so switching a part off removes its editor on the
    /// next render.
    /// </summary>
    private void RenderTemplatePanels(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudExpansionPanels>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(panels =>
        {
            panels.OpenComponent<MudExpansionPanel>(0);
            panels.AddAttribute(1, "Class", "mb-2");
            panels.AddAttribute(2, "Text",
                localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.Title));
            panels.AddAttribute(3, "ChildContent", new RenderFragment(panel =>
            {
                panel.OpenComponent<ManualParameterList>(0);
                panel.AddAttribute(1, "SupportedLanguages", _data.SupportedLanguages);
                panel.AddAttribute(2, "Disabled", Disabled);
                panel.AddAttribute(3, "Data", _data.ManualParameters);
                panel.AddAttribute(4, "DataChanged",
                    EventCallback.Factory.Create<Dictionary<string, TemplateVariable>>(this,
                        value => _data.ManualParameters = value));
                panel.CloseComponent();
            }));
            panels.CloseComponent();

            if (_data.EmailTemplate != null)
            {
                panels.OpenComponent<MudExpansionPanel>(4);
                panels.AddAttribute(5, "Class", "mb-2");
                panels.AddAttribute(6, "Text",
                    localization.GetString<NotificationTemplateLanguageModel>(x =>
                        x.Components.TemplateEditor.EmailTemplate));
                // LanguagePanels receives a function from a language code to the editor markup, so
                // the same editor can be rendered per language inside LanguagesExpansionPanels.
                panels.AddAttribute(7, "ChildContent", LanguagePanels(selectedLang => editor =>
                {
                    editor.OpenComponent<EmailTemplateEditor>(0);
                    editor.AddAttribute(1, "EmailTemplateData", _data.EmailTemplate);
                    editor.AddAttribute(2, "SelectedLanguage", selectedLang);
                    editor.AddAttribute(3, "Disabled", Disabled);
                    editor.CloseComponent();
                }));
                panels.CloseComponent();
            }

            if (_data.SmsTemplate != null)
            {
                panels.OpenComponent<MudExpansionPanel>(8);
                panels.AddAttribute(9, "Class", "mb-2");
                panels.AddAttribute(10, "Text",
                    localization.GetString<NotificationTemplateLanguageModel>(x =>
                        x.Components.TemplateEditor.SmsTemplate));
                panels.AddAttribute(11, "ChildContent", LanguagePanels(selectedLang => editor =>
                {
                    editor.OpenComponent<SmsTemplateEditor>(0);
                    editor.AddAttribute(1, "SmsTemplateData", _data.SmsTemplate);
                    editor.AddAttribute(2, "SelectedLanguage", selectedLang);
                    editor.AddAttribute(3, "Disabled", Disabled);
                    editor.CloseComponent();
                }));
                panels.CloseComponent();
            }

            if (_data.PushTemplate != null)
            {
                panels.OpenComponent<MudExpansionPanel>(12);
                panels.AddAttribute(13, "Class", "mb-2");
                panels.AddAttribute(14, "Text",
                    localization.GetString<NotificationTemplateLanguageModel>(x =>
                        x.Components.TemplateEditor.PushTemplate));
                panels.AddAttribute(15, "ChildContent", LanguagePanels(selectedLang => editor =>
                {
                    editor.OpenComponent<PushTemplateEditor>(0);
                    editor.AddAttribute(1, "PushTemplateData", _data.PushTemplate);
                    editor.AddAttribute(2, "SelectedLanguage", selectedLang);
                    editor.AddAttribute(3, "Disabled", Disabled);
                    editor.CloseComponent();
                }));
                panels.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps the per-language body as the BodyFragment of LanguagesExpansionPanels, so the three
    /// template panels share one wrapper.
    /// </summary>
    private static RenderFragment LanguagePanels(RenderFragment<string> body) => builder =>
    {
        builder.OpenComponent<LanguagesExpansionPanels>(0);
        builder.AddAttribute(1, "BodyFragment", body);
        builder.CloseComponent();
    };

    private void RenderDialogActions(RenderTreeBuilder builder)
    {
        // In read-only mode only the Cancel button is rendered.
        if (!Disabled)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Filled);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(4, "DropShadow", false);
            builder.AddAttribute(5, "ChildContent", new RenderFragment(content =>
                content.AddContent(0, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudButton>(6);
        builder.AddAttribute(7, "Variant", Variant.Filled);
        builder.AddAttribute(8, "Color", Color.Default);
        // Cancel closes the dialog through the cascaded instance without calling the template
        // service. With no dialog instance the click does nothing.
        builder.AddAttribute(9, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog?.Cancel()));
        builder.AddAttribute(10, "DropShadow", false);
        builder.AddAttribute(11, "ChildContent", new RenderFragment(content =>
            content.AddContent(0, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Widens the dialog before its first render.
        MudDialog?.SetOptions(new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraExtraLarge,
        });

        // A null Data means a new template, and _data then keeps the empty model created with the
        // field.
        isNewTemplate = Data == null;

        if (Data != null)
        {
            this._data = Data;
        }
    }

    protected override void OnParametersSet()
    {
        // Runs on every parameter update. Only missing keys are added, so rerunning this leaves
        // text that was already entered untouched.
        foreach (string? lang in _data.SupportedLanguages)
        {
            if (lang != null)
            {
                AddLanguagesFieldsToTemplate(lang);
            }
        }

        // With no language stored, the language from localization.ChoseLanguage becomes the only
        // one, e.g. a chosen de-DE culture gives the list ["de"]. Its empty fields are added right
        // away.
        if (_data.SupportedLanguages.Count() == 0)
        {
            _data.SupportedLanguages = new List<string>()
                                       {
                                           localization.ChoseLanguage().TwoLetterISOLanguageName
                                       };
            AddLanguagesFieldsToTemplate(_data.SupportedLanguages.First());
        }

        base.OnParametersSet();
    }


    /// <summary>
    /// Called by the three switches with an expression naming EmailTemplate, SmsTemplate or
    /// PushTemplate.
    /// </summary>
    private void TemplateTypeCheckedChange<T>(bool isChecked,
        System.Linq.Expressions.Expression<Func<NotificationTemplateModel, T>> selector)
    {
        if (isChecked)
        {
            // The part is first set to its default and only then filled with an entry per
            // supported language. This order means the new part's localized strings already hold
            // every language key when its editor panel appears.
            _data.SetPropertyToDefault(selector);

            foreach (string? lang in _data.SupportedLanguages)
            {
                if (lang != null)
                {
                    AddLanguagesFieldsToTemplate(lang);
                }
            }
        }
        else if (!isChecked)
        {
            // Switching off clears the part, which hides its panel on the next render.
            _data.ClearProperty(selector);
        }
    }

    /// <summary>
    /// Works out which single language was added or removed by comparing the new set's size with
    /// the current SelectedLanguages. Example: current {en, de} and new {en, de, fr} gives 3 &gt;
    /// 2, so fr is found as the first new member and its fields are added. A new set of {en}
    /// instead takes the else branch, finds de as the first current member missing from langs, and
    /// removes its fields.
    /// </summary>
    private void SupportedLanguagesChanged(HashSet<LanguageData>? langs)
    {
        int selectedLangsCount = SelectedLanguages?.Count() ?? 0;

        if (langs.Count() > selectedLangsCount)
        {
            LanguageData? lang = langs?.First(x => !(SelectedLanguages?.Contains(x) ?? false));

            if (lang != null)
            {
                AddLanguagesFieldsToTemplate(lang.CultureInfo.TwoLetterISOLanguageName);
            }
        }
        else
        {
            string? removedLang = SelectedLanguages?.First(x => !langs.Contains(x)).CultureInfo
                .TwoLetterISOLanguageName;

            if (removedLang != null)
            {
                RemoveLanguagesFieldsFromTemplate(removedLang);
            }
        }

        // Stores the new selection through the setter, which turns it into two-letter codes in
        // _data.SupportedLanguages. This has to come last, because both lookups above read the
        // previous selection through SelectedLanguages.
        SelectedLanguages = langs.Clone();
    }

    /// <summary>
    /// The callback replaces a null LocalizedString with a new one and adds an empty text for lang
    /// when that key is absent. Existing keys keep their text, so calling this again for the same
    /// language changes nothing.
    /// </summary>
    private void AddLanguagesFieldsToTemplate(string lang)
    {
        _data.RecursivePropertySetter<LocalizedString>(str =>
        {
            if (str == null)
            {
                str = new LocalizedString();
            }

            if (!str.Keys.Contains(lang))
            {
                str.Add(lang, string.Empty);
            }

            return str;
        });
    }

    /// <summary>
    /// Counterpart of AddLanguagesFieldsToTemplate: the callback drops the lang entry where present
    /// and returns null strings as they are.
    /// </summary>
    private void RemoveLanguagesFieldsFromTemplate(string lang)
    {
        _data.RecursivePropertySetter<LocalizedString>(str =>
        {
            if (str != null && str.ContainsKey(lang))
            {
                str.Remove(lang);
            }

            return str;
        });
    }

    
    /// <summary>
    /// Validation runs first, and nothing is sent while any input of the form fails it.
    /// </summary>
    private async Task Save()
    {
        await dataForm.Validate();

        if (dataForm.IsValid)
        {
            if (isNewTemplate)
            {
                await CreateTemplate();
            }
            else
            {
                await EditTemplate();
            }
        }
    }

    /// <summary>
    /// The service receives a callback that shows the success message through popupService. The
    /// dialog closes only when the call returns a non-null result; otherwise it stays open with the
    /// entered data.
    /// </summary>
    private async Task CreateTemplate()
    {
        if (await templateService.CreateNotificationTemplate(_data, response =>
                DefaultErrorProvider.ShowDefaultSuccessMessage<NotificationTemplateLanguageModel>(x =>
                    x.Services.SuccessCreateResponse, response, popupService)) != null)
        {
            MudDialog?.Close();
        }
    }


    private async Task EditTemplate()
    {
        // Same flow as CreateTemplate, but the existing template is addressed by _data.EntryId.
        if (await templateService.EditNotificationTemplate(_data.EntryId, _data, response =>
                DefaultErrorProvider.ShowDefaultSuccessMessage<NotificationTemplateLanguageModel>(x =>
                    x.Services.SuccessEditResponse, response, popupService)) != null)
        {
            MudDialog?.Close();
        }
    }
}
