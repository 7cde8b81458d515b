/*
 * Defines wizard step components that register with a cascading Wizard parent when initialized and
 * render their content only while they are the parent's active step. The plain step remembers
 * Description and ResetSeverity between parameter sets. It asks the parent to refresh when the
 * description changes and resets severity to Normal when the reset flag flips. The validating
 * variant wraps its content in a MudForm and captures a reference to it. It validates once after
 * the form first renders, and again on each field change or Refresh. Each validation recomputes
 * CanGoForward, refreshes the parent and raises Updated.
 */
using System;
using System.Threading.Tasks;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Interfaces;
using MudBlazor.Utilities;

namespace Velranex.Core.Views.Components.Wizard;

public class WizardStep : FendaRaComponentBase
{
    private bool resetSeverity;

    [CascadingParameter, EditorRequired] protected internal Wizard Parent { get; set; } = new();

    [Parameter, EditorRequired] public RenderFragment ChildContent { get; set; } = default!;

    [Parameter] public string Description { get; set; } = string.Empty;

    [Parameter] public bool CanGoForward { get; set; } = true;

    public Severity Severity { get; private set; } = Severity.Normal;

    [Parameter] public string Icon { get; set; }

    [Parameter] public bool ResetSeverity { get; set; }

    [Parameter] public bool SkipWhen { get; set; }

    private string description = string.Empty;

    protected override void OnParametersSet()
    {
        // The stored copy starts empty, so a non-empty Description on the first parameter set
        // already triggers a parent refresh.
        if (description != Description)
        {
            Parent.Refresh();
        }

        // Any change of the flag counts, so going false to true resets severity and going back to
        // false resets it again.
        if (resetSeverity != ResetSeverity)
        {
            SetSeverity(Severity.Normal);
        }

        resetSeverity = ResetSeverity;
        description = Description;

        base.OnParametersSet();
    }

    protected override void OnInitialized()
    {
        // Runs once per instance, before the first render, so the parent knows every step before
        // choosing an active one.
        Parent.AddStep(this);
    }

    public void SetSeverity(Severity severity)
    {
        Severity = severity;
        Parent.Refresh();
    }

    public virtual void Refresh()
    {
        Parent.Refresh();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A step that is not active renders nothing at all, so its child content is torn down
        // rather than hidden.
        if (Parent?.ActiveStep == this)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.AddContent(3, ChildContent);
            }));
            builder.CloseComponent();
        }
    }
}

public class WizardStepWithValidation : WizardStep
{
    private MudForm mudForm = default!;
    private bool validated;

    [Parameter] public EventCallback<string[]> ErrorsChanged { get; set; }

    [Parameter] public string[] Errors { get; set; } = Array.Empty<string>();

    [Parameter] public object? Model { get; set; }

    [Parameter] public Predicate<object>? GoForwardCondition { get; set; } = default!;

    [Parameter] public object? Validation { get; set; } = new();

    [Parameter] public int ValidationDelay { get; set; }

    [Parameter] public EventCallback Updated { get; set; }

    public override void Refresh()
    {
        base.Refresh();
        // The task is discarded, so Refresh returns before validation finishes and CanGoForward
        // changes later.
        _ = OnFieldChanged(new());
    }

    private async Task OnFieldChanged(FormFieldChangedEventArgs eventArgs)
    {
        if (mudForm is not null && Model is not null)
        {
            await mudForm.Validate();
            // The predicate runs only when the form is valid, because of the short-circuit. For
            // example, an invalid form gives false without calling GoForwardCondition.
            CanGoForward = mudForm.IsValid && (GoForwardCondition is null || GoForwardCondition(Model));
            Parent.Refresh();
            await Updated.InvokeAsync();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        // The form reference is null until this step is active and has rendered. The first
        // validation therefore waits for that render, and the flag keeps it to once.
        if (!validated && mudForm is not null)
        {
            validated = true;
            if (Model is not null)
            {
                await OnFieldChanged(new());
            }
            else
            {
                // Without a model, only the form's own validation runs, and CanGoForward keeps its
                // current value.
                await mudForm.Validate();
            }
        }
    }

    private async Task OnErrorsChanged(string[] errors)
    {
        // Keeping the latest errors means the next render passes them back into the form instead
        // of the parameter's older value.
        Errors = errors;
        await ErrorsChanged.InvokeAsync(errors);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Parent?.ActiveStep == this)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(paperBuilder =>
            {
                paperBuilder.OpenComponent<MudForm>(3);
                paperBuilder.AddAttribute(4, "Errors", Errors);
                paperBuilder.AddAttribute(5, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, OnErrorsChanged));
                paperBuilder.AddAttribute(6, "Model", Model);
                paperBuilder.AddAttribute(7, "Validation", Validation);
                paperBuilder.AddAttribute(8, "ValidationDelay", ValidationDelay);
                paperBuilder.AddAttribute(9, "ChildContent", ChildContent);
                paperBuilder.AddAttribute(10, "FieldChanged", EventCallback.Factory.Create<FormFieldChangedEventArgs>(this, OnFieldChanged));
                // The captured reference is what OnFieldChanged and OnAfterRenderAsync validate.
                paperBuilder.AddComponentReferenceCapture(11, value => mudForm = (MudForm)value);
                paperBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
