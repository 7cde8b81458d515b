using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.General
{
    /// <summary>
    /// Base of the form dialogs that PopupService.ShowDialog opens with DialogSettings; each
    /// dialog declares its own typed Value parameter.
    /// </summary>
    public abstract class DynamicFormDialogBase<E> : ComponentBase where E : Delegate?
    {
        [Parameter] public string? Title { get; set; }

        [Parameter] public bool Disabled { get; set; }

        [Parameter] public bool ReadOnly { get; set; }

        [Parameter] public E? OnEventCallback { get; set; }
    }

    /// <summary>
    /// A form dialog without an event callback.
    /// </summary>
    public abstract class DynamicFormDialogBase : DynamicFormDialogBase<Delegate?>
    {
    }
}
