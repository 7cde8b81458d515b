/*
 * Renders one editor, chosen by InputType, for a value held as a plain object. Numbers, text and
 * single characters, dates and date-times, time spans, and booleans (as a switch) are supported.
 * OnParametersSet converts the incoming Value into the one typed backing field that matches
 * InputType, and each render template binds its inner MudBlazor or VelranexDateTimePicker control
 * to that field. When the user edits, the control writes the typed field, an event listener
 * rebuilds Value from it through GetValue, and ValueChanged is raised with the result. SetValue
 * and GetValue must agree on InputType, because each reads and writes only the field for the
 * current type.
 */
using Velranex.Core.Shared.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Velranex.Core.Views.Components.General.DynamicInput;
public class DynamicInput : ComponentBase
{

    #region Params
    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public InputVariableType InputType { get; set; }

    /// <summary>
    /// The runtime type follows InputType: a long for Integer, a decimal for Float, a char for
    /// Character, a DateTime for Date or DateTime, a TimeSpan for Timespan and a bool for Bool. It
    /// is converted on every parameter set and replaced before ValueChanged is raised.
    /// </summary>
    [Parameter]
    public object Value { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string HelperText { get; set; }

    [Parameter]
    public bool Error { get; set; }

    [Parameter]
    public string ErrorText { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public string RequiredErrorText { get; set; }

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public MudBlazor.Variant Variant { get; set; }

    /// <summary>
    /// Passed to the inner field as its Error (MudBlazor 7 fields report no error change back, so
    /// it keeps the value set here).
    /// </summary>
    public bool InvalidValue { get; set; }

    #endregion

    #region Events
    /// <summary>
    /// Receives exactly the object GetValue produced, so a cleared Integer field reports a boxed
    /// long 0 rather than null.
    /// </summary>
    [Parameter]
    public EventCallback<object> ValueChanged { get; set; }

    #endregion

    #region String variables
    /// <summary>
    /// These are typed copies of Value, and each template reads only the one for its type. For Date
    /// and DateTime, SetValue fills timeValue as well as dateValue.
    /// </summary>
    private TimeSpan? timeValue;
    private decimal? decimalValue;
    private long? longValue;
    private string stringValue;
    private bool boolValue;
    private DateTime? dateValue;
    /// <summary>
    /// Passed as MaxLength to Text and multi-line fields, while Character fields get a limit of 1
    /// instead.
    /// </summary>
    private const int MAXLENGTH_OF_TEXT = 524288;
    #endregion
    [Parameter]
    public string AutocompleteAttributeValue { get; set; }

    protected override void OnParametersSet()
    {
        // This runs whenever the parent supplies parameters and overwrites the typed field from
        // Value. A parent that re-renders while still passing an older Value therefore replaces
        // what the user typed with that value.
        SetValue(Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each branch adds its template under its own sequence number, so the render diff treats
        // the controls for different types as distinct frames.
        if (InputType == InputVariableType.Integer || InputType == InputVariableType.Float)
            builder.AddContent(0, numericRenderTemplate);
        else if (InputType == InputVariableType.Character || InputType == InputVariableType.Text || InputType == InputVariableType.StringWithMultiLine)
            builder.AddContent(1, stringOrCharRenderTemplate);
        else if (InputType == InputVariableType.Date || InputType == InputVariableType.DateTime)
            builder.AddContent(2, dateTimeRenderTemplate);
        else if (InputType == InputVariableType.Bool)
            builder.AddContent(3, boolRenderTemplate);
        else if (InputType == InputVariableType.Timespan)
            builder.AddContent(4, timespanRenderTemplate);
        else
        {
            // Any InputType not matched above gets a plain text notice instead of an editor.
            builder.OpenComponent<MudBlazor.MudText>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, "Not supported data type")));
            builder.CloseComponent();
        }
    }

    #region render templates
    private RenderFragment numericRenderTemplate => builder =>
    {
        // Float edits a nullable decimal, and every other numeric type (here Integer) edits a
        // nullable long.
        if (InputType == InputVariableType.Float)
        {
            builder.OpenComponent<MudBlazor.MudNumericField<decimal?>>(0);
            builder.AddAttribute(1, "Margin", MudBlazor.Margin.Dense);
            builder.AddAttribute(2, "HelperText", HelperText);
            builder.AddAttribute(3, "RequiredError", RequiredErrorText);
            builder.AddAttribute(4, "ErrorText", ErrorText);
            builder.AddAttribute(5, "Class", Class);
            builder.AddAttribute(6, "Label", Label);
            builder.AddAttribute(7, "Required", Required);
            builder.AddAttribute(8, "Square", true);
            // TextChanged is how the parent hears of edits to this field, because the ValueChanged
            // handler further down only stores the typed value.
            builder.AddAttribute(9, "TextChanged", EventCallback.Factory.Create<string>(this, TextChanged));
            builder.AddAttribute(10, "Variant", Variant);
            builder.AddAttribute(11, "ReadOnly", ReadOnly);
            builder.AddAttribute(12, "autocomplete", AutocompleteAttributeValue);
            builder.AddAttribute(13, "Error", InvalidValue);
            builder.AddAttribute(15, "Value", decimalValue);
            builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, newValue => decimalValue = newValue));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudBlazor.MudNumericField<long?>>(17);
            builder.AddAttribute(18, "Margin", MudBlazor.Margin.Dense);
            builder.AddAttribute(19, "RequiredError", RequiredErrorText);
            builder.AddAttribute(20, "ErrorText", ErrorText);
            builder.AddAttribute(21, "Class", Class);
            builder.AddAttribute(22, "HelperText", HelperText);
            builder.AddAttribute(23, "Label", Label);
            builder.AddAttribute(24, "Required", Required);
            builder.AddAttribute(25, "Square", true);
            builder.AddAttribute(26, "TextChanged", EventCallback.Factory.Create<string>(this, TextChanged));
            builder.AddAttribute(27, "Variant", Variant);
            builder.AddAttribute(28, "ReadOnly", ReadOnly);
            builder.AddAttribute(29, "autocomplete", AutocompleteAttributeValue);
            builder.AddAttribute(30, "Error", InvalidValue);
            builder.AddAttribute(32, "Value", longValue);
            builder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<long?>(this, newValue => longValue = newValue));
            builder.CloseComponent();
        }
    };
    private RenderFragment stringOrCharRenderTemplate => builder =>
    {
        builder.OpenComponent<MudBlazor.MudTextField<string>>(0);
        builder.AddAttribute(1, "Class", Class);
        builder.AddAttribute(2, "Margin", MudBlazor.Margin.Dense);
        builder.AddAttribute(3, "ErrorText", ErrorText);
        builder.AddAttribute(4, "HelperText", HelperText);
        builder.AddAttribute(5, "Required", Required);
        builder.AddAttribute(6, "RequiredError", RequiredErrorText);
        builder.AddAttribute(7, "Label", Label);
        // Immediate makes the field update its value as the user types instead of waiting for the
        // field to lose focus.
        builder.AddAttribute(8, "Immediate", true);
        builder.AddAttribute(9, "Placeholder", Placeholder);
        builder.AddAttribute(10, "TextChanged", EventCallback.Factory.Create<string>(this, TextChanged));
        builder.AddAttribute(11, "Variant", Variant);
        // A Character input is capped at one character, for example typing "ab" keeps only "a".
        builder.AddAttribute(12, "MaxLength", InputType == InputVariableType.Character ? 1 : MAXLENGTH_OF_TEXT);
        builder.AddAttribute(13, "ReadOnly", ReadOnly);
        builder.AddAttribute(14, "autocomplete", AutocompleteAttributeValue);
        builder.AddAttribute(15, "Value", stringValue);
        builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, newValue => stringValue = newValue));
        builder.AddAttribute(17, "Error", InvalidValue);
        builder.CloseComponent();
    };
    private RenderFragment dateTimeRenderTemplate => builder =>
    {
        // A date in year 1, which is what a default DateTime converts to, is shown as an empty
        // picker rather than as that date.
        if (dateValue != null && dateValue.Value.Year == 1)
        {
            dateValue = null;
        }
        builder.OpenComponent<VelranexDateTimePicker>(0);
        // The same picker serves both types, and only Date limits it to date selection.
        builder.AddAttribute(1, "ControlType", InputType == InputVariableType.Date ? VelranexDateTimePicker.VelranexDateTimeType.Date : VelranexDateTimePicker.VelranexDateTimeType.DateTime);
        builder.AddAttribute(2, "ErrorText", ErrorText);
        builder.AddAttribute(3, "RequiredErrorText", RequiredErrorText);
        builder.AddAttribute(4, "Class", Class);
        builder.AddAttribute(5, "Clearable", true);
        builder.AddAttribute(6, "DateValue", dateValue);
        builder.AddAttribute(7, "HelperText", HelperText);
        builder.AddAttribute(8, "DateValueChanged", EventCallback.Factory.Create<DateTime?>(this, DateValueChanged));
        builder.AddAttribute(9, "LabelText", Label);
        builder.AddAttribute(10, "Required", Required);
        builder.AddAttribute(11, "ReadOnly", ReadOnly);
        builder.AddAttribute(12, "autocomplete", AutocompleteAttributeValue);
        builder.CloseComponent();
    };
    private RenderFragment timespanRenderTemplate => builder =>
    {
        builder.OpenComponent<VelranexDateTimePicker>(0);
        // Time spans reuse the date-time picker in its time mode, bound to timeValue instead of
        // dateValue.
        builder.AddAttribute(1, "ControlType", VelranexDateTimePicker.VelranexDateTimeType.Time);
        builder.AddAttribute(2, "ErrorText", ErrorText);
        builder.AddAttribute(3, "RequiredErrorText", RequiredErrorText);
        builder.AddAttribute(4, "Class", Class);
        builder.AddAttribute(5, "Clearable", true);
        builder.AddAttribute(6, "TimeValue", timeValue);
        builder.AddAttribute(7, "HelperText", HelperText);
        builder.AddAttribute(8, "TimeValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, TimeValueChanged));
        builder.AddAttribute(9, "LabelText", Label);
        builder.AddAttribute(10, "Required", Required);
        builder.AddAttribute(11, "ReadOnly", ReadOnly);
        builder.AddAttribute(12, "autocomplete", AutocompleteAttributeValue);
        builder.CloseComponent();
    };
    private RenderFragment boolRenderTemplate => builder =>
    {
        builder.OpenComponent<MudBlazor.MudSwitch<bool>>(0);
        builder.AddAttribute(1, "Class", Class);
        builder.AddAttribute(2, "Value", boolValue);
        // The switch reports through CheckedChanged, which stores the flag and notifies the parent
        // in one step.
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<bool>(this, CheckedChanged));
        builder.AddAttribute(4, "Color", MudBlazor.Color.Primary);
        builder.AddAttribute(5, "UncheckedColor", MudBlazor.Color.Default);
        builder.AddAttribute(6, "Label", Label);
        builder.AddAttribute(7, "ReadOnly", ReadOnly);
        builder.AddAttribute(8, "autocomplete", AutocompleteAttributeValue);
        builder.CloseComponent();
    };
    #endregion
    #region Event listeners
    /// <summary>
    /// Each listener below follows the same order: store the new typed value, rebuild Value from
    /// it, then raise ValueChanged, so the parent always sees the converted object.
    /// </summary>
    private async Task CheckedChanged(bool checkedValue)
    {
        boolValue = checkedValue;
        Value = GetValue();
        await ValueChanged.InvokeAsync(Value);
    }
    /// <summary>
    /// This takes no argument and relies on the typed field already holding the edited value, since
    /// it rebuilds Value only from those fields.
    /// </summary>
    private async Task TextChanged()
    {
        Value = GetValue();
        await ValueChanged.InvokeAsync(Value);
    }
    private async Task DateValueChanged(DateTime? newValue)
    {
        dateValue = newValue;
        Value = GetValue();
        await ValueChanged.InvokeAsync(Value);

    }
    private async Task TimeValueChanged(TimeSpan? newValue)
    {
        timeValue = newValue;
        Value = GetValue();
        await ValueChanged.InvokeAsync(Value);

    }
    #endregion

    #region Parser functions
    /// <summary>
    /// Converts the typed field for the current InputType back into an object. Empty numeric fields
    /// report 0, not null: a cleared Float yields decimal 0. A Character yields its first char, or
    /// '\0' when the text is null or empty, e.g. "x" gives 'x'.
    /// </summary>
    private object GetValue()
    {
        if (InputType == InputVariableType.Integer)
            return longValue == null ? 0 : longValue.Value;
        else if (InputType == InputVariableType.Float)
            return decimalValue == null ? 0 : decimalValue.Value;
        else if (InputType == InputVariableType.Text || InputType == InputVariableType.StringWithMultiLine)
            return stringValue;
        else if (InputType == InputVariableType.Character)
            return string.IsNullOrEmpty(stringValue) ? '\0' : stringValue[0];
        else if (InputType == InputVariableType.Date)
            return dateValue;
        else if (InputType == InputVariableType.DateTime)
            return dateValue == null ? null : dateValue.Value;
        else if (InputType == InputVariableType.Timespan)
            return timeValue;
        else if (InputType == InputVariableType.Bool)
            return boolValue;
        else
            return null;
    }
    /// <summary>
    /// Converts an arbitrary incoming object into the typed field for InputType using
    /// invariant-culture rules, so "1.5" parses the same whatever the UI culture is.
    /// </summary>
    private void SetValue(object value)
    {
        // A null value becomes 0 for both numeric types. Convert.ToInt64 rounds a double to the
        // nearest even integer, so 2.5 becomes 2 and 3.7 becomes 4, and a non-numeric string such
        // as "abc" throws a FormatException.
        if (InputType == InputVariableType.Integer)
            longValue = value == null ? 0 : Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
        else if (InputType == InputVariableType.Float)
            decimalValue = value == null ? 0 : Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
        else if (InputType == InputVariableType.Text || InputType == InputVariableType.StringWithMultiLine || InputType == InputVariableType.Character)
            stringValue = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        else if (InputType == InputVariableType.Date || InputType == InputVariableType.DateTime)
        {
            // The time of day is copied into timeValue alongside the date, e.g. a value at 14:30
            // gives a TimeSpan of 14:30:00.
            if (value != null)
            {
                dateValue = Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
                timeValue = dateValue.Value.TimeOfDay;
            }
            else
            {
                dateValue = null;
                timeValue = null;
            }
        }
        else if (InputType == InputVariableType.Timespan)
        {
            // A string such as "01:30:00" becomes one hour thirty minutes, while "abc" leaves the
            // field null.
            if (value != null)
            {
                // A Value that cannot be parsed as a time leaves the picker empty.
                timeValue = TimeSpan.TryParse(value.ToString(), out var ts) ? ts : null;
            }
            else
                timeValue = null;
        }
        else if (InputType == InputVariableType.Bool)
        {
            // Null means false, the strings "true" and "false" convert in any letter case, and any
            // other string throws a FormatException.
            boolValue = (value != null) ? Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture) : false;
        }
    }
    #endregion
}
