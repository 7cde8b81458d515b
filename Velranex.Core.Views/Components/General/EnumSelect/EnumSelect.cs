/*
 * Wraps the internal enum select for a single, non-nullable enum value of T, passing the shared
 * settings through and fixing Clearable to false. The selected value travels to the inner
 * component as a name string held in selectedValueString. OnParametersSet refreshes that string
 * from SelectedValue, and OnSelectedValueChanged parses a string coming back into T and raises
 * SelectedValueChanged. Multi-selection lists skip the string form and are forwarded as T
 * sequences through ChangeSelectedValuesList.
 */
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.General.EnumSelect.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velranex.Core.Views.Components.General.EnumSelect
{
    /// <summary>
    /// The non-nullable enum selection component.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <typeparam name="EnumLanguageModel">The language model of enum.</typeparam>
    public class EnumSelect<T, EnumLanguageModel> : EnumSelectBase<T>
        where T : struct, Enum
        where EnumLanguageModel : LanguageModelBase
    {
        #region Result
        /// <summary>
        /// Property <see cref="SelectedValue"/>.
        /// </summary>
        [Parameter]
        public T SelectedValue { get; set; }
        /// <summary>
        /// Property <see cref="SelectedValueChanged"/>.
        /// </summary>
        [Parameter]
        public EventCallback<T> SelectedValueChanged { get; set; }

        #endregion

        #region Style
        /// <summary>
        /// Property <see cref="PopoverClass"/>.
        /// </summary>
        [Parameter]
        public string PopoverClass { get; set; } = string.Empty;
        #endregion

        #region UI state
        /// <summary>
        /// Name string of SelectedValue as exchanged with the inner component, kept in step with
        /// SelectedValue by OnParametersSet and by OnSelectedValueChanged.
        /// </summary>
        private string selectedValueString;
        #endregion

        #region Render
        /// <summary>
        /// <see cref="ComponentBase.BuildRenderTree"/>
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Attribute sequence numbers are fixed literals so the renderer can diff attributes
            // between renders; adding an attribute means renumbering the ones after it. IsInOrder
            // is not passed, so the items use the inner component's default ordering.
            builder.OpenComponent<EnumSelectComponent<T, EnumLanguageModel>>(0);
            builder.AddAttribute(1, "Class", Class);
            // Always false here, since the value is a non-nullable T and an empty choice could
            // only fall back to default(T).
            builder.AddAttribute(2, "Clearable", false);
            builder.AddAttribute(3, "Disabled", Disabled);
            builder.AddAttribute(4, "Style", Style);
            builder.AddAttribute(5, "PopoverClass", PopoverClass);
            builder.AddAttribute(6, "HelperText", HelperText);
            builder.AddAttribute(7, "Label", Label);
            builder.AddAttribute(8, "MultiSelection", MultiSelection);
            builder.AddAttribute(9, "Placeholder", Placeholder);
            builder.AddAttribute(10, "SelectAll", SelectAll);
            builder.AddAttribute(11, "Variant", Variant);
            builder.AddAttribute(12, "Margin", Margin);
            builder.AddAttribute(13, "SelectedValuesList", SelectedValuesList);
            // Multi-selection results come back already as T values and are stored and re-raised
            // by ChangeSelectedValuesList.
            builder.AddAttribute(14, "SelectedValuesListChanged", EventCallback.Factory.Create<IEnumerable<T>>(this, ChangeSelectedValuesList));
            builder.AddAttribute(15, "SelectedValueString", selectedValueString);
            builder.AddAttribute(16, "SelectedValueStringChanged", EventCallback.Factory.Create<string>(this, OnSelectedValueChanged));
            builder.CloseComponent();
        }
        #endregion

        #region Component
        /// <summary>
        /// <see cref="ComponentBase.OnParametersSet"/>
        /// </summary>
        protected override void OnParametersSet()
        {
            // Rewrites the string only when the incoming SelectedValue gives a different ToString
            // result, e.g. when a parent switches the value to another member; ToString yields the
            // member name, or the number for a value without a name.
            if (selectedValueString != SelectedValue.ToString())
            {
                selectedValueString = SelectedValue.ToString();
            }

            base.OnParametersSet();
        }
        #endregion

        #region Selected value
        private async Task OnSelectedValueChanged(string value)
        {
            // Stores the raw string first so the next render hands the same string back to the
            // inner component.
            selectedValueString = value;

            // Empty or null input maps to default(T), the zero value of the enum; any other string
            // goes through Enum.Parse, which throws for text that is neither a name nor a number
            // of T.
            SelectedValue = !string.IsNullOrEmpty(value) ?
                Enum.Parse<T>(value) : default;

            // The parent receives the parsed T, so two-way binding on SelectedValue sees the new
            // value.
            await SelectedValueChanged.InvokeAsync(SelectedValue);
        }

        private async Task ChangeSelectedValuesList(IEnumerable<T> value)
        {
            // Keeps the local parameter in step before notifying the parent, so a render before
            // the parent re-binds still shows the new list.
            SelectedValuesList = value;
            await SelectedValuesListChanged.InvokeAsync(SelectedValuesList);
        }
        #endregion

        #region Base
        /// <summary>
        /// The localization provider.
        /// </summary>
        [Inject]
        private Interfaces.Services.ILocalizationService localization { get; set; }
        #endregion
    }
}
