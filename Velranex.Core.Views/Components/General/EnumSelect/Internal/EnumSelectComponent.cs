/*
 * Renders a MudBlazor select whose options are the members of enum T, each keyed by its name
 * string and labelled with text from the localization service. LoadListItems builds the
 * value-to-label dictionary on initialization and again whenever the language's two-letter ISO
 * code changes, sorting by label when IsInOrder is true. A single choice is exchanged as a string
 * through SelectedValueString and its change callback. Multiple choices are translated between
 * strings and T values by SelectedValuesStringList. In multi-selection mode SelectedValueString is
 * overwritten with a summary text built by GetMultiSelectionText.
 */
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components.General.EnumSelect.Internal
{
    /// <summary>
    /// The enum selection component.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <typeparam name="EnumLanguageModel">The language model of enum.</typeparam>
    public class EnumSelectComponent<T, EnumLanguageModel> : EnumSelectBase<T>
        where T : struct, Enum
        where EnumLanguageModel : LanguageModelBase
    {
        #region Parameters
        /// <summary>
        /// Property <see cref="IsInOrder"/>.
        /// </summary>
        [Parameter]
        public bool IsInOrder { get; set; } = true;
        /// <summary>
        /// Property <see cref="Clearable"/>.
        /// </summary>
        [Parameter]
        public bool Clearable { get; set; }
        /// <summary>
        /// Property <see cref="SelectedValueString"/>.
        /// </summary>
        [Parameter]
        public string SelectedValueString { get; set; }
        /// <summary>
        /// Property <see cref="SelectedValueStringChanged"/>.
        /// </summary>
        [Parameter]
        public EventCallback<string> SelectedValueStringChanged { get; set; }
        /// <summary>
        /// Property <see cref="PopoverClass"/>.
        /// </summary>
        [Parameter]
        public string PopoverClass { get; set; } = string.Empty;
        /// <summary>
        /// Property <see cref="SelectedValuesStringList"/>.
        /// </summary>
        private IEnumerable<string> SelectedValuesStringList
        {
            // Returns null when no list is set; otherwise a lazy projection of each value to its
            // name.
            get
            {
                return SelectedValuesList?.Select(e => e.ToString());
            }

            set
            {
                // Null or empty input sets the list to null; otherwise the names are mapped
                // lazily, so Enum.Parse runs each time the resulting sequence is enumerated and
                // throws there for a name that is not in T.
                SelectedValuesList = value != null && value.Any() ?
                    value.Select(e => Enum.Parse<T>(e)) : null;
            }
        }
        #endregion

        /// <summary>
        /// Maps each enum value to its localized label; the enumeration order of this dictionary is
        /// the order in which the options are rendered.
        /// </summary>
        private Dictionary<T, string> enumLabelPairItems = new Dictionary<T, string>();
        /// <summary>
        /// Two-letter ISO code of the language the labels were last loaded for, compared in
        /// OnParametersSet to detect a language switch.
        /// </summary>
        private string SelectedLanguageISO;

        #region Render
        /// <summary>
        /// <see cref="ComponentBase.BuildRenderTree"/>
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Gives the select SelectedValueString as its bound field.
            Expression<Func<string>> forExpression = () => SelectedValueString;

            builder.OpenComponent<MudSelect<string>>(0);
            builder.AddAttribute(1, "Label", Label);
            builder.AddAttribute(2, "Placeholder", Placeholder);
            builder.AddAttribute(3, "HelperText", HelperText);
            // Disabled is rendered as ReadOnly and also hides the clear button.
            builder.AddAttribute(4, "ReadOnly", Disabled);
            builder.AddAttribute(5, "Class", Class);
            builder.AddAttribute(6, "Style", Style);
            builder.AddAttribute(7, "PopoverClass", PopoverClass);
            builder.AddAttribute(8, "Value", SelectedValueString);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSelectedValueChanged));
            builder.AddAttribute(10, "For", forExpression);
            builder.AddAttribute(11, "MultiSelection", MultiSelection);
            builder.AddAttribute(12, "SelectAll", SelectAll);
            builder.AddAttribute(13, "SelectAllText", localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.SelectAll));
            // The select asks GetMultiSelectionText for its display text in multi-selection mode,
            // passing the currently selected names.
            builder.AddAttribute(14, "MultiSelectionTextFunc", new Func<List<string>, string>(GetMultiSelectionText));
            builder.AddAttribute(15, "SelectedValues", SelectedValuesStringList);
            builder.AddAttribute(16, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, OnSelectedValuesStringList));
            builder.AddAttribute(17, "Clearable", Clearable && !Disabled);
            builder.AddAttribute(18, "Margin", Margin.Dense);
            builder.AddAttribute(19, "Variant", Variant);
            builder.AddAttribute(20, "ChildContent", new RenderFragment(itemsBuilder =>
            {
                // One item per dictionary entry. The item value is the member name, matching what
                // SelectedValueString and SelectedValuesStringList carry, and the content is the
                // localized label. The literal sequence numbers 21 to 24 repeat for every item, as
                // the renderer expects inside a loop.
                foreach (var keyValue in enumLabelPairItems)
                {
                    itemsBuilder.OpenComponent<MudSelectItem<string>>(21);
                    itemsBuilder.AddAttribute(22, "Value", keyValue.Key.ToString());
                    itemsBuilder.AddAttribute(23, "ChildContent", new RenderFragment(contentBuilder => contentBuilder.AddContent(24, keyValue.Value)));
                    itemsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Component
        /// <summary>
        /// <see cref="ComponentBase.OnParametersSet"/>
        /// </summary>
        protected override void OnParametersSet()
        {
            var localizationISO = localization.ChoseLanguage().TwoLetterISOLanguageName;
            // Reloads when nothing has been loaded or the language has changed. An enum with no
            // members leaves the dictionary empty, so it is reloaded on every parameter update,
            // while a change of IsInOrder alone does not trigger a reload.
            if (enumLabelPairItems.Count == 0 || localizationISO != SelectedLanguageISO)
            {
                SelectedLanguageISO = localizationISO;
                LoadListItems();
            }

            if (MultiSelection)
            {
                // In multi-selection mode the single-value string is replaced by the summary text.
                // With no list set, an empty list is passed, which yields the empty or
                // not-selected text.
                SelectedValueString = GetMultiSelectionText(SelectedValuesStringList?.ToList() ?? new List<string>());
            }

            base.OnParametersSet();
        }

        /// <summary>
        /// <see cref="ComponentBase.OnInitialized"/>.
        /// </summary>
        protected override void OnInitialized()
        {
            // Records the language before the first load, so the check in OnParametersSet that
            // runs next does not load the items a second time.
            SelectedLanguageISO = localization.ChoseLanguage().TwoLetterISOLanguageName;

            LoadListItems();

            base.OnInitialized();
        }

        private void LoadListItems()
        {
            var pairValue = new Dictionary<T, string>();

            // Every value returned by Enum.GetValues, which lists values in order of their
            // underlying number, gets its label from the localization service for
            // EnumLanguageModel.
            foreach (T value in Enum.GetValues<T>())
            {
                pairValue.Add(value, localization.GetEnumAsString<EnumLanguageModel>(typeof(T), value));
            }

            // With IsInOrder the entries are sorted ascending by label text and copied into a new
            // dictionary in that order; otherwise they keep the Enum.GetValues order.
            enumLabelPairItems = IsInOrder ? pairValue.OrderBy(x => x.Value).ToDictionary(x => x.Key, x => x.Value) : pairValue;
        }
        #endregion

        #region Selected value
        /// <summary>
        /// Sets the selected value.
        /// </summary>
        /// <param name="value">The selected value.</param>
        /// <returns>The processing task.</returns>
        protected virtual async Task OnSelectedValueChanged(string value)
        {
            // Local copy first, so the next render shows the pick even before the parent updates
            // the parameter.
            SelectedValueString = value;

            await SelectedValueStringChanged.InvokeAsync(value);
        }

        /// <summary>
        /// Sets list of selected values.
        /// </summary>
        /// <param name="value">The event argument.</param>
        /// <returns>The processing task.</returns>
        private async Task OnSelectedValuesStringList(IEnumerable<string> value)
        {
            SelectedValuesStringList = value;
            // Raised with the T sequence produced by the setter, which is null when the user has
            // deselected everything.
            await SelectedValuesListChanged.InvokeAsync(SelectedValuesList);
        }

        /// <summary>
        /// Gets the selected multi selection.
        /// </summary>
        /// <param name="selectedValues">The selected values.</param>
        /// <returns>The multi selection text.</returns>
        private string GetMultiSelectionText(List<string> selectedValues)
        {
            // Example: three selected names yield the first member's label followed by the
            // SelectedElementsCount text formatted with 2.
            if (selectedValues.Count > 0 && MultiSelection)
            {
                // Only the first name is parsed and shown by its label; the rest are summarized by
                // count.
                var enumType = Enum.Parse<T>(selectedValues.First());
                var selectedValueDisplayString = localization.GetEnumAsString<EnumLanguageModel>(typeof(T), enumType);

                if (selectedValues.Count > 1)
                {
                    selectedValueDisplayString += localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.SelectedElementsCount, selectedValues.Count - 1);
                }

                return selectedValueDisplayString;
            }

            // With no selection, or when MultiSelection is off, a set Placeholder yields an empty
            // string; otherwise the localized NotSelected text is returned.
            return !string.IsNullOrEmpty(Placeholder) ? string.Empty : localization.GetString<Models.Language.CoreLanguageModel>(x => x.General.NotSelected);
        }

        /// <summary>
        /// The localization provider.
        /// </summary>
        [Inject]
        private Interfaces.Services.ILocalizationService localization { get; set; }
        #endregion
    }
}
