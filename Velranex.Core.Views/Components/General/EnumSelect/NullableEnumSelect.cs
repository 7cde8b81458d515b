/*
 * Wraps the internal enum select for an optional enum value, with null standing for no selection
 * and the clear button always enabled. The selection is handed to the inner component as a name
 * string. OnParametersSet derives that string from SelectedValue, or sets it to null when there is
 * no value, and OnSelectedValueChanged turns a returned string back into T? before raising
 * SelectedValueChanged. Multi-selection lists are forwarded as T sequences. Margin is not passed
 * on, so the inner component keeps its own default.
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
    /// The nullable enum selection component.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    /// <typeparam name="EnumLanguageModel">The language model of enum.</typeparam>
    public class NullableEnumSelect<T, EnumLanguageModel> : EnumSelectBase<T>
        where T : struct, Enum
        where EnumLanguageModel : LanguageModelBase
    {
        #region Result
        /// <summary>
        /// Property <see cref="SelectedValue"/>.
        /// </summary>
        [Parameter]
        public T? SelectedValue { get; set; }
        /// <summary>
        /// Property <see cref="PopoverClass"/>.
        /// </summary>
        [Parameter]
        public string PopoverClass { get; set; }
        /// <summary>
        /// Property <see cref="SelectedValueChanged"/>.
        /// </summary>
        [Parameter]
        public EventCallback<T?> SelectedValueChanged { get; set; }
        #endregion

        #region UI state
        /// <summary>
        /// Name of the selected member, or null while SelectedValue is null.
        /// </summary>
        private string selectedValueString;
        #endregion

        #region Render
        /// <summary>
        /// <see cref="ComponentBase.BuildRenderTree"/>
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Attribute sequence numbers are fixed literals for render diffing; IsInOrder is not
            // passed, so the inner default ordering applies.
            builder.OpenComponent<EnumSelectComponent<T, EnumLanguageModel>>(0);
            builder.AddAttribute(1, "HelperText", HelperText);
            builder.AddAttribute(2, "PopoverClass", PopoverClass);
            builder.AddAttribute(3, "Class", Class);
            // Clearing is allowed because an empty choice maps back to null in
            // OnSelectedValueChanged.
            builder.AddAttribute(4, "Clearable", true);
            builder.AddAttribute(5, "Disabled", Disabled);
            builder.AddAttribute(6, "Label", Label);
            builder.AddAttribute(7, "MultiSelection", MultiSelection);
            builder.AddAttribute(8, "Placeholder", Placeholder);
            builder.AddAttribute(9, "SelectAll", SelectAll);
            builder.AddAttribute(10, "Variant", Variant);
            builder.AddAttribute(11, "SelectedValuesList", SelectedValuesList);
            builder.AddAttribute(12, "SelectedValuesListChanged", EventCallback.Factory.Create<IEnumerable<T>>(this, ChangeSelectedValuesList));
            builder.AddAttribute(13, "SelectedValueString", selectedValueString);
            builder.AddAttribute(14, "SelectedValueStringChanged", EventCallback.Factory.Create<string>(this, OnSelectedValueChanged));
            builder.CloseComponent();
        }
        #endregion

        #region Component

        /// <summary>
        /// <see cref="ComponentBase.OnParametersSet"/>
        /// </summary>
        protected override void OnParametersSet()
        {
            // A null SelectedValue clears the string, so a parent resetting the value empties the
            // select; otherwise the string is replaced only when the member name differs.
            if (!SelectedValue.HasValue)
            {
                selectedValueString = null;
            }
            else if (selectedValueString != SelectedValue.ToString())
            {
                selectedValueString = SelectedValue.ToString();
            }

            base.OnParametersSet();
        }
        #endregion

        #region OnSelectedValueChanged
        private async Task OnSelectedValueChanged(string value)
        {
            selectedValueString = value;

            // Null or empty input becomes null rather than default(T), unlike the non-nullable
            // select; other strings are parsed with Enum.Parse, which throws for text that is not
            // a name or number of T.
            SelectedValue = !string.IsNullOrEmpty(value) ?
                Enum.Parse<T>(value) : null;

            // The parent receives the new T? value, which is null after a clear.
            await SelectedValueChanged.InvokeAsync(SelectedValue);
        }

        private async Task ChangeSelectedValuesList(IEnumerable<T> list)
        {
            // Stores the list so that a render before the parent re-binds keeps it, then passes
            // the same sequence on to the parent.
            SelectedValuesList = list;
            await SelectedValuesListChanged.InvokeAsync(list);
        }
        #endregion
    }
}
