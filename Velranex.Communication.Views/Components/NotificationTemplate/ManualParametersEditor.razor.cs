/*
 * Edits one manual template parameter, a key paired with a TemplateVariable, inside a MudBlazor
 * dialog and returns the edited pair when the dialog closes. Every input built in BuildRenderTree
 * reads from and writes straight to the _data field. Each change goes through an EventCallback
 * created on this component, so the dialog re-renders after every edit. OnInitialized runs before
 * the first render and records the starting key for the duplicate-key check, and it makes sure the
 * options collection exists. When the input type is DropDown, a table lists the options, and its
 * add and edit buttons open DropDownItemDialog through the popup service and merge the result into
 * the options. Add closes the dialog with the data, and Cancel cancels it.
 */
namespace Velranex.Communication.Views.Components.NotificationTemplate
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Velranex.Communication.Models.Language;
    using Velranex.Communication.Shared;
    using Velranex.Core.Interfaces.Services;
    using Velranex.Core.Models.General;
    using Velranex.Core.Models.General.Popup;
    using Velranex.Core.Models.Language;
    using Velranex.Core.Shared.General;
    using Velranex.Core.Views.Components.General;
    using Velranex.Core.Views.Components.General.EnumSelect;
    using Velranex.Core.Views.Components.Language;
    using Velranex.Core.Views.ViewLogic;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using MudBlazor;
    using InputType = Velranex.Communication.Shared.InputType;

    #endregion Using Directives

    /// <summary>
    /// Represents the manual parameters editor component.
    /// </summary>
    public class ManualParametersEditor : ComponentBase
    {
        #region Fields

        /// <summary>
        /// The best representation of the item being editted. Usually it is the key.
        /// </summary>
        private string edittingElementKey;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Opens DropDownItemDialog for adding and editing options; the tuple it returns tells
        /// whether the user cancelled and carries the edited option.
        /// </summary>
        [Inject]
        private PopupService popupService { get; set; }

        /// <summary>
        /// Supplies every label, header and alert text in the dialog, and the flag image path for
        /// each language of an option name.
        /// </summary>
        [Inject]
        private ILocalizationService localization { get; set; }

        /// <summary>
        /// Gets the parameter keys.
        /// </summary>
        [Parameter]
        public List<string> ParameterKeys { get; set; } = new();

        /// <summary>
        /// Gets the MudDialog reference.
        /// </summary>
        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }

        /// <summary>
        /// Working copy of the parameter being edited. A value tuple is copied on assignment, so
        /// edits to Key stay inside this component until Add hands the tuple back through the
        /// dialog result.
        /// </summary>
        private (string Key, TemplateVariable variable) _data;
        /// <summary>
        /// Gets the data.
        /// </summary>
        [Parameter]
        public (string Key, TemplateVariable variable) Data
        {
            get { return _data; }
            set { _data = value; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds the dialog with the parameter fields, the drop down options and the actions.
        /// </summary>
        /// <param name="builder">The render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The number passed to each Open and Add call is the sequence number Blazor uses to
            // diff one render against the next. Each number must stay tied to its place in this
            // method, and a loop reuses the same numbers on every pass.
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<ContentHeader>(2);
                title.AddAttribute(3, "HeaderText", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.NewParameter));
                title.CloseComponent();
            }));
            builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudGrid>(5);
                content.AddAttribute(6, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(7);
                    grid.AddAttribute(8, "xs", 12);
                    grid.AddAttribute(9, "sm", 6);
                    grid.AddAttribute(10, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudTextField<string>>(11);
                        item.AddAttribute(12, "Label", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterKey));
                        item.AddAttribute(13, "HelperText", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterKeyHelper));
                        // Immediate makes the field push its value on each keystroke instead of on
                        // blur, so the duplicate-key alert and the OK button react while the user
                        // types.
                        item.AddAttribute(14, "Immediate", true);
                        item.AddAttribute(15, "Margin", Margin.Dense);
                        item.AddAttribute(16, "Variant", Variant.Outlined);
                        item.AddAttribute(17, "Value", _data.Key);
                        // Writing the key triggers a re-render of this component, which
                        // re-evaluates the duplicate-key condition used for the alert and for
                        // disabling OK.
                        item.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _data.Key = value));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(20);
                    grid.AddAttribute(21, "xs", 12);
                    grid.AddAttribute(22, "sm", 6);
                    grid.AddAttribute(23, "ChildContent", (RenderFragment)(item =>
                    {
                        // Selects VariableType on the variable; this is a separate setting from
                        // the InputType selected further down.
                        item.OpenComponent<EnumSelect<InputVariableType, NotificationTemplateLanguageModel>>(24);
                        item.AddAttribute(25, "Variant", Variant.Outlined);
                        item.AddAttribute(26, "Label", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterType));
                        item.AddAttribute(27, "SelectedValue", _data.variable.VariableType);
                        item.AddAttribute(28, "SelectedValueChanged", EventCallback.Factory.Create<InputVariableType>(this, value => _data.variable.VariableType = value));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(30);
                    grid.AddAttribute(31, "xs", 12);
                    grid.AddAttribute(32, "sm", 6);
                    grid.AddAttribute(33, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<LocalizedStringInput>(34);
                        item.AddAttribute(35, "Label", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterName));
                        item.AddAttribute(36, "Margin", Margin.Dense);
                        item.AddAttribute(37, "Variant", Variant.Outlined);
                        item.AddAttribute(38, "Value", _data.variable.Name);
                        item.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<LocalizedString>(this, value => _data.variable.Name = value));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(41);
                    grid.AddAttribute(42, "xs", 12);
                    grid.AddAttribute(43, "sm", 6);
                    grid.AddAttribute(44, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<LocalizedStringInput>(45);
                        item.AddAttribute(46, "Label", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterDescription));
                        item.AddAttribute(47, "Margin", Margin.Dense);
                        item.AddAttribute(48, "Variant", Variant.Outlined);
                        item.AddAttribute(49, "Value", _data.variable.Description);
                        item.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<LocalizedString>(this, value => _data.variable.Description = value));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(52);
                    grid.AddAttribute(53, "xs", 12);
                    grid.AddAttribute(54, "sm", 6);
                    grid.AddAttribute(55, "ChildContent", (RenderFragment)(item =>
                    {
                        // Choosing DropDown here re-renders the dialog with the options table
                        // below, and choosing another type hides it again.
                        item.OpenComponent<EnumSelect<InputType, NotificationTemplateLanguageModel>>(56);
                        item.AddAttribute(57, "Variant", Variant.Outlined);
                        item.AddAttribute(58, "Label", localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterType));
                        item.AddAttribute(59, "SelectedValue", _data.variable.Type);
                        item.AddAttribute(60, "SelectedValueChanged", EventCallback.Factory.Create<InputType>(this, value => _data.variable.Type = value));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(62);
                    grid.AddAttribute(63, "xs", 12);
                    grid.AddAttribute(64, "sm", 6);
                    grid.AddAttribute(65, "ChildContent", (RenderFragment)(item =>
                    {
                        // Empty half-width cell that fills out the row of two-column inputs.
                        item.OpenComponent<MudSpacer>(66);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    // Only the table is hidden for other types; any options already entered stay
                    // in _data and are still returned by Add if there is at least one.
                    if (_data.variable.Type == InputType.DropDown)
                    {
                        grid.OpenComponent<MudItem>(67);
                        grid.AddAttribute(68, "xs", 12);
                        grid.AddAttribute(69, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudTable<KeyValuePair<object, LocalizedString>>>(70);
                            // Options is not null here because OnInitialized creates it, and Add
                            // sets it to null only right before closing the dialog.
                            item.AddAttribute(71, "Items", _data.variable.Options);
                            item.AddAttribute(72, "Class", "mb-5");
                            item.AddAttribute(73, "Breakpoint", Breakpoint.Sm);
                            item.AddAttribute(74, "Elevation", 0);
                            item.AddAttribute(75, "Dense", true);
                            item.AddAttribute(76, "Hover", true);
                            item.AddAttribute(77, "ToolBarContent", (RenderFragment)(toolbar =>
                            {
                                toolbar.OpenComponent<MudIconButton>(78);
                                toolbar.AddAttribute(79, "Variant", Variant.Filled);
                                toolbar.AddAttribute(80, "Color", Color.Tertiary);
                                toolbar.AddAttribute(81, "DropShadow", false);
                                toolbar.AddAttribute(82, "Icon", Icons.Material.Filled.Add);
                                // AddDropDownItem is async, and the callback re-renders only after
                                // the awaited item dialog finishes, so a newly added option
                                // appears once the dialog closes.
                                toolbar.AddAttribute(83, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddDropDownItem));
                                toolbar.CloseComponent();
                            }));
                            item.AddAttribute(84, "HeaderContent", (RenderFragment)(header =>
                            {
                                // The first column shows each option's localized names under the
                                // General.Value header, and the second shows the option key under
                                // the ParameterKey header.
                                header.OpenComponent<MudTh>(85);
                                header.AddAttribute(86, "ChildContent", (RenderFragment)(cell =>
                                    cell.AddContent(87, localization.GetString<CoreLanguageModel>(x => x.General.Value))));
                                header.CloseComponent();

                                header.OpenComponent<MudTh>(89);
                                header.AddAttribute(90, "ChildContent", (RenderFragment)(cell =>
                                    cell.AddContent(91, localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.ParameterKey))));
                                header.CloseComponent();

                                header.OpenComponent<MudTh>(93);
                                header.AddAttribute(94, "ChildContent", (RenderFragment)(cell =>
                                    cell.AddContent(95, localization.GetString<CoreLanguageModel>(x => x.General.Actions))));
                                header.CloseComponent();
                            }));
                            item.AddAttribute(96, "RowTemplate", (RenderFragment<KeyValuePair<object, LocalizedString>>)(context => row =>
                            {
                                row.OpenComponent<MudTd>(97);
                                row.AddAttribute(98, "DataLabel", "Name");
                                row.AddAttribute(99, "ChildContent", (RenderFragment)(cell =>
                                {
                                    // A LocalizedString is enumerated as (language, text) pairs
                                    // here, and each pair becomes one row with a flag image and
                                    // the text. An option with no languages shows an empty cell.
                                    foreach ((string lang, string value) in context.Value)
                                    {
                                        cell.OpenComponent<MudStack>(100);
                                        cell.AddAttribute(101, "Row", true);
                                        cell.AddAttribute(102, "ChildContent", (RenderFragment)(stack =>
                                        {
                                            stack.OpenComponent<MudImage>(103);
                                            stack.AddAttribute(104, "Class", "d-inline-flex ml-1 mr-3");
                                            // Each language entry must be a culture name, because
                                            // new CultureInfo throws for a name the runtime does
                                            // not know, and that would fail the render.
                                            stack.AddAttribute(105, "Src", localization.GetLanguageFlagImagePath(new CultureInfo(lang)));
                                            stack.AddAttribute(106, "Width", 20);
                                            stack.AddAttribute(107, "Height", 20);
                                            stack.AddAttribute(108, "Elevation", 0);
                                            stack.CloseComponent();

                                            stack.OpenComponent<MudText>(110);
                                            stack.AddAttribute(111, "Typo", Typo.subtitle2);
                                            stack.AddAttribute(112, "ChildContent", (RenderFragment)(text => text.AddContent(113, value)));
                                            stack.CloseComponent();
                                        }));
                                        cell.CloseComponent();
                                    }
                                }));
                                row.CloseComponent();

                                row.OpenComponent<MudTd>(115);
                                row.AddAttribute(116, "DataLabel", "Value");
                                // The key is an object, so AddContent renders its string form.
                                row.AddAttribute(117, "ChildContent", (RenderFragment)(cell => cell.AddContent(118, context.Key)));
                                row.CloseComponent();

                                row.OpenComponent<MudTd>(120);
                                row.AddAttribute(121, "DataLabel", "Value");
                                row.AddAttribute(122, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenComponent<MudIconButton>(123);
                                    cell.AddAttribute(124, "Icon", Icons.Material.Filled.Edit);
                                    cell.AddAttribute(125, "DropShadow", false);
                                    cell.AddAttribute(126, "Size", Size.Small);
                                    cell.AddAttribute(127, "Color", Color.Info);
                                    cell.AddAttribute(128, "Variant", Variant.Outlined);
                                    // The lambda captures this row's context, so the edit dialog
                                    // opens with exactly the option shown in this row.
                                    cell.AddAttribute(129, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditDropDownItem(context)));
                                    cell.CloseComponent();

                                    cell.OpenComponent<MudIconButton>(131);
                                    cell.AddAttribute(132, "Icon", Icons.Material.Filled.Delete);
                                    cell.AddAttribute(133, "DropShadow", false);
                                    cell.AddAttribute(134, "Size", Size.Small);
                                    cell.AddAttribute(135, "Color", Color.Error);
                                    cell.AddAttribute(136, "Variant", Variant.Outlined);
                                    // Removes the option right away without asking for
                                    // confirmation, and the following re-render drops the row.
                                    cell.AddAttribute(137, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteDropDownItem(context)));
                                    cell.CloseComponent();
                                }));
                                row.CloseComponent();
                            }));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }));
                content.CloseComponent();

                // A key counts as taken when it is in ParameterKeys and is not the key this
                // parameter started with. Example: with ParameterKeys ["name", "date"] and "date"
                // being edited, typing "date" shows no alert, while typing "name" shows it.
                if (ParameterKeys.Contains(_data.Key) && _data.Key != edittingElementKey)
                {
                    content.OpenComponent<MudAlert>(138);
                    content.AddAttribute(139, "Severity", Severity.Error);
                    content.AddAttribute(140, "ChildContent", (RenderFragment)(alert =>
                        alert.AddContent(141, localization.GetString<MassNotificationSendLanguageModel>(x => x.Components.ManualParameter.KeyAlreadyUsed))));
                    content.CloseComponent();
                }
            }));
            builder.AddAttribute(142, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(143);
                // Uses the same condition as the alert, so a taken key can never be returned
                // through OK. The two expressions must be kept identical.
                actions.AddAttribute(144, "Disabled", ParameterKeys.Contains(_data.Key) && _data.Key != edittingElementKey);
                actions.AddAttribute(145, "Variant", Variant.Filled);
                actions.AddAttribute(146, "Color", Color.Primary);
                actions.AddAttribute(147, "DropShadow", false);
                // OK runs Add, which closes the dialog with the current data.
                actions.AddAttribute(148, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Add));
                actions.AddAttribute(149, "ChildContent", (RenderFragment)(button =>
                    button.AddContent(150, localization.GetString<CoreLanguageModel>(x => x.General.Ok))));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(152);
                actions.AddAttribute(153, "Variant", Variant.Filled);
                actions.AddAttribute(154, "Color", Color.Default);
                actions.AddAttribute(155, "DropShadow", false);
                actions.AddAttribute(156, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(157, "ChildContent", (RenderFragment)(button =>
                    button.AddContent(158, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Override of the OnInitialized.
        /// </summary>
        protected override void OnInitialized()
        {
            // Remembers the key the dialog was opened with, so the parameter's own existing key is
            // not reported as already used.
            this.edittingElementKey = this.Data.Key;

            // Guarantees a collection for the options table and for the add, edit and delete
            // handlers. Add undoes this when the collection is still empty.
            if (_data.variable.Options == null)
            {
                _data.variable.Options = new();
            }
        }

        /// <summary>
        /// Declares the add drop down item.
        /// </summary>

        private async Task AddDropDownItem()
        {
            // A default pair, with a null key and a null name, is passed to the item dialog as the
            // blank starting item.
            KeyValuePair<object, LocalizedString> value = new();

            Dictionary<string, object> parameters = new()
            {
                { "OperationType", OperationType.Add },
                { "DropDownItem", value},
            };

            (PopupDialogResult dialogResult, KeyValuePair<object, LocalizedString>? newValue) = await popupService.ShowDialog<DropDownItemDialog, KeyValuePair<object, LocalizedString>>(null, parameters);

            // On cancel the options are left unchanged.
            if (dialogResult == PopupDialogResult.Cancelled)
            {
                return;
            }

            if (_data.variable.Options != null)
            {
                // A key that already exists is ignored without a message and the existing option
                // keeps its name. Example: with options {1: "A"}, adding 1 with name "B" leaves
                // {1: "A"}.
                if (_data.variable.Options.ContainsKey(newValue.Value.Key))
                {
                    return;
                }

                _data.variable.Options?.Add(newValue.Value.Key, newValue.Value.Value);
            }
        }

        /// <summary>
        /// Opens the item dialog in update mode with the chosen option and, unless it is cancelled,
        /// replaces that option with the returned key and name.
        /// </summary>
        private async Task EditDropDownItem(KeyValuePair<object, LocalizedString> value)
        {
            Dictionary<string, object> parameters = new()
            {
                { "OperationType", OperationType.Update },
                { "DropDownItem", value},
            };

            (PopupDialogResult dialogResult, KeyValuePair<object, LocalizedString>? newValue) = await popupService.ShowDialog<DropDownItemDialog, KeyValuePair<object, LocalizedString>>(null, parameters);

            // On cancel the original option stays unchanged.
            if (dialogResult == PopupDialogResult.Cancelled)
            {
                return;
            }

            // The single returned item is wrapped in a dictionary and replaces the option that the
            // dialog was opened with. If the key was changed in the item dialog, the old key is
            // removed and the option is stored under the new key.
            var newItem = new Dictionary<object, LocalizedString> { { newValue.Value.Key, newValue.Value.Value } };

            if (_data.variable.Options != null)
            {
                // The loop body runs exactly once, because newItem always holds the single
                // returned pair.
                foreach (var option in newItem)
                {
                    // Nothing is written when the original key is no longer present. Example: with
                    // {1: "A", 2: "B"}, editing 1 into 3 gives {2, 3}. Editing 1 into 2 removes 1
                    // and then writes the edited name over 2, which leaves a single entry.
                    if (_data.variable.Options.ContainsKey(value.Key))
                    {
                        // This replaces the existing option, with its key and localized name.
                        _data.variable.Options.Remove(value.Key);
                        _data.variable.Options[option.Key] = option.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Declares the delete drop down item.
        /// </summary>
        /// <param name="value">The item.</param>
        private void DeleteDropDownItem(KeyValuePair<object, LocalizedString> value)
        {
            // The ?. operator skips the removal when Options is null.
            _data.variable.Options?.Remove(value.Key);
        }

        private void Cancel()
        {
            // The ?. operator turns this into a no-op when the component is not rendered inside a
            // dialog that cascades its instance.
            MudDialog?.Cancel();
        }

        private void Add()
        {
            // An empty options collection is returned as null rather than as an empty collection.
            // A non-empty one is returned as it is, whatever input type is selected.
            if (_data.variable.Options != null && _data.variable.Options.Count == 0)
            {
                _data.variable.Options = null;
            }

            // The caller receives the whole tuple, the possibly changed key and the edited
            // variable, as the dialog's OK result.
            MudDialog.Close(DialogResult.Ok(_data));
        }
        #endregion Methods
    }
}
