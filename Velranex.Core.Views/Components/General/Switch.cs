using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Velranex.Core.Views.Components.General;

public partial class Switch<T> : MudSwitch<bool>
{
    /// <summary>
    /// This is the last Value taken in or produced here, used to tell outside changes apart from
    /// our own.
    /// </summary>
    private T? _tempValue;
    
    /// <summary>
    /// The chosen value; the inherited bool Value is the switch's own on/off state.
    /// </summary>
    [Parameter]
    public T SelectedValue { get; set; } = default!;

    [Parameter]
    public EventCallback<T> SelectedValueChanged { get; set; }
    
    /// <summary>
    /// Just in case some choices are not boolean and cannot use to map to check value
    /// </summary>
    [Parameter]
    public T TrueValue { get; set; } = default!;
    
    /// <summary>
    /// Just in case some choices are not boolean and cannot use to map to check value. Must set together with TrueValue
    /// </summary>
    [Parameter]
    public T FalseValue { get; set; } = default!;
    
    /// <summary>
    /// When switch is on, show this value as label at end or right
    /// </summary>
    [Parameter]
    public string TrueValueText { get; set; } = null!;
    
    /// <summary>
    /// When switch is off, show this value as label at start or left
    /// </summary>
    [Parameter]
    public string FalseValueText { get; set; } = null!;
    
    /// <summary>
    /// End text after the switch, show either TrueValueText or FalseValueText
    /// </summary>
    [Parameter]
    public string EndText { get; set; } = null!;

    /// <summary>
    /// ShowDescription
    /// </summary>
    [Parameter]
    public string Description { get; set; } = null!;

    /// <summary>
    /// Sequence numbers are fixed per position so Blazor can diff renders. Gaps between them are
    /// allowed.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // label above the switch
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(2, Label)));
        builder.CloseComponent();

        // off text, switch and end text in one row
        builder.OpenComponent<MudStack>(4);
        builder.AddAttribute(5, "Row", true);
        builder.AddAttribute(6, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddAttribute(7, "Class", "ps-1");
        // The row holds the off text, the switch and the end text.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildSwitchRow);
        builder.CloseComponent();

        // description below the switch
        builder.OpenComponent<MudText>(39);
        builder.AddAttribute(40, "Typo", Typo.caption);
        builder.AddAttribute(41, "ChildContent", (RenderFragment)(descriptionBuilder => descriptionBuilder.AddContent(42, Description)));
        builder.CloseComponent();
    }

    private void BuildSwitchRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(9);
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(11, FalseValueText)));
        builder.CloseComponent();

        // The inherited MudSwitch parameters are forwarded to the inner switch, which does the
        // actual rendering.
        builder.OpenComponent<MudSwitch<bool>>(13);
        builder.AddAttribute(14, "Value", Value);
        builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<bool>(this, SwitchChanged));
        builder.AddAttribute(16, "Label", GetEndText());
        builder.AddAttribute(17, "LabelPosition", LabelPosition.End);
        builder.AddAttribute(18, "For", For);
        builder.AddAttribute(19, "Validation", Validation);
        builder.AddAttribute(20, "Error", Error);
        builder.AddAttribute(21, "ErrorId", ErrorId);
        builder.AddAttribute(22, "ErrorText", ErrorText);
        builder.AddAttribute(23, "Required", Required);
        builder.AddAttribute(24, "RequiredError", RequiredError);
        builder.AddAttribute(25, "Disabled", Disabled);
        builder.AddAttribute(26, "ReadOnly", ReadOnly);
        builder.AddAttribute(27, "StopClickPropagation", StopClickPropagation);
        builder.AddAttribute(28, "Color", Color);
        builder.AddAttribute(29, "UncheckedColor", UncheckedColor);
        builder.AddAttribute(30, "Ripple", Ripple);
        builder.AddAttribute(31, "Size", Size);
        builder.AddAttribute(32, "ThumbIcon", ThumbIcon);
        builder.AddAttribute(33, "ThumbIconColor", ThumbIconColor);
        builder.AddAttribute(34, "Class", Class);
        builder.AddAttribute(35, "Style", Style);
        builder.AddAttribute(36, "Tag", Tag);
        builder.AddAttribute(37, "UserAttributes", UserAttributes);
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The mapping values must be loaded before LoadValue compares Value against them.
        LoadTrueFalseValues();
        
        LoadValue();
    }
    
    /// <summary>
    /// Runs on every parent render. Only a Value that differs from _tempValue counts as a change
    /// made from outside, so values this component set itself are not reloaded.
    /// </summary>
    protected override void OnParametersSet()
    {
        // handle changes whether from outside, changed value id different to _tempValue
        if ((_tempValue == null && SelectedValue == null) 
            || (_tempValue != null && _tempValue.Equals(SelectedValue) ))
        {
            return;
        }
        
        // After reloading, both callbacks fire so the parent sees the normalised value. For
        // example, a null Value comes back as FalseValue.
        LoadValue();
        
        SelectedValueChanged.InvokeAsync(SelectedValue);
        
        ValueChanged.InvokeAsync(Value);
    }

    private void LoadValue()
    {
        // A null Value is replaced by FalseValue and shows the switch as off.
        if (SelectedValue == null)
        {
            SelectedValue = FalseValue;
            Value = false;
        }
        else if (SelectedValue.Equals(TrueValue))
        {
            Value = true;
        }
        else if (SelectedValue.Equals(FalseValue))
        {
            Value = false;
        }
        
        // This is recorded last so the next OnParametersSet compares against the value actually
        // held.
        _tempValue = SelectedValue;
    }

    /// <summary>
    /// Runs when the user toggles the inner switch. The bool is mapped back to TrueValue or
    /// FalseValue before the parent is told.
    /// </summary>
    private void SwitchChanged(bool value)
    {
        Value = value;
        
        SelectedValue = value ? TrueValue : FalseValue;
        
        SelectedValueChanged.InvokeAsync(SelectedValue);

        ValueChanged.InvokeAsync(Value);
        _tempValue = SelectedValue;
    }

    /// <summary>
    /// A bool switch needs no mapping: unless TrueValue and FalseValue are given, true is on and
    /// false is off.
    /// </summary>
    private void LoadTrueFalseValues()
    {
        if ((typeof(T) == typeof(bool) || typeof(T) == typeof(bool?)) && EqualityComparer<T>.Default.Equals(TrueValue, FalseValue))
        {
            TrueValue = (T)(object)true;
            FalseValue = (T)(object)false;
        }
    }

    private string GetEndText()
    {
        // If neither side text is set, EndText is shown. Otherwise TrueValueText is shown in both
        // states.
        return string.IsNullOrEmpty(TrueValueText) && string.IsNullOrEmpty(FalseValueText)
            ? EndText
            : TrueValueText;
    }
}
