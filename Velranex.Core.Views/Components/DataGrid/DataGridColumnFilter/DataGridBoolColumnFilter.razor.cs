/*
 * Renders one boolean filter row with three parts: a label showing the operand name, the operator
 * select inherited from the base class, and a switch. Each change to the switch is written as text
 * into the shared Filters dictionary. OnInitialized parses any incoming FilterValue, then
 * publishes the row's entry so that it exists before the user touches anything. The UpdateFilter
 * override turns the bool into a string before the base class stores the tuple.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter
{
    public class DataGridBoolColumnFilter : DataGridColumnFilterBase
    {
        private bool boolFilterValue;

        /// <summary>
        /// Goes through a setter rather than the field so that each toggle from the switch's
        /// ValueChanged callback pushes the new value into Filters at once. OnInitialized assigns
        /// the field directly and calls UpdateFilter itself afterwards.
        /// </summary>
        private bool BoolFilterValue
        {
            get => boolFilterValue;
            set
            {
                boolFilterValue = value;
                UpdateFilter();
            }
        }

        /// <summary>
        /// Three MudItem columns with xs 3 + 4 + 5 = 12, which fill exactly one grid row.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Justify", Justify.Center);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<MudItem>(3);
                gridBuilder.AddAttribute(4, "xs", 3);
                gridBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudText>(6);
                    itemBuilder.AddAttribute(7, "Align", Align.End);
                    itemBuilder.AddAttribute(8, "Typo", Typo.subtitle2);
                    itemBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(10, OperandName)));
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<MudItem>(12);
                gridBuilder.AddAttribute(13, "xs", 4);
                gridBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(15, FilterSelect)));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<MudItem>(17);
                gridBuilder.AddAttribute(18, "xs", 5);
                gridBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudSwitch<bool>>(20);
                    itemBuilder.AddAttribute(21, "Class", "mt-2 pt-2");
                    itemBuilder.AddAttribute(22, "Color", Color.Primary);
                    itemBuilder.AddAttribute(23, "UncheckedColor", Color.Default);
                    itemBuilder.AddAttribute(24, "Value", BoolFilterValue);
                    // The callback assigns through the property, so each toggle updates Filters
                    // through UpdateFilter.
                    itemBuilder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { BoolFilterValue = value; }));
                    itemBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // An empty FilterValue leaves the default false. Otherwise bool.Parse accepts "True"
            // or "false" in any casing and throws FormatException on any other text.
            if (!String.IsNullOrEmpty(FilterValue))
            {
                boolFilterValue = bool.Parse(FilterValue);
            }

            // Runs even when no value came in, so a new row stores "False" rather than an empty
            // string.
            UpdateFilter();
            base.OnInitialized();
        }

        protected override void UpdateFilter()
        {
            // bool.ToString gives "True" or "False", the form bool.Parse reads back in
            // OnInitialized, so the value survives a round trip through the dialog.
            FilterValue = boolFilterValue.ToString();
            base.UpdateFilter();
        }
    }
}
