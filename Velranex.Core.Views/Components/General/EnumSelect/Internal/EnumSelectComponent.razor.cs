/*
 * Select component for values of an enum type T. It takes label, an optional list of strings, and
 * flags for null values, clearing, required, CSS class, read-only and multiple selection, plus a
 * callback for error changes.
 */
using Velranex.Core.Helpers;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;

namespace Velranex.Core.Views.Components.General.EnumSelect.Internal;
public partial class EnumSelectComponent<T> : UiElement where T : Enum
{
    [Parameter] public string? For { get; set; }
    [Parameter] public string? Label { get; set; }
    [Parameter] public IEnumerable<string>? _strings { get; set; }
    [Parameter] public bool CanBeNull { get; set; } = false;
    [Parameter] public bool Clearable { get; set; } = false;
    [Parameter] public bool Required { get; set; } = false;
    [Parameter] public string? RequiredError { get; set; }
    [Parameter] public string? Class { get; set; }
    /// <summary>
    /// When true, the chosen values are kept in multiValue as an array of T.
    /// </summary>
    [Parameter] public bool MultiSelection { get; set; } = false;
    [Parameter] public bool ReadOnly { get; set; } = false;

    [Parameter] public EventCallback<bool> ErrorChanged { get; set; }

    /// <summary>
    /// When we use MultiSelection = true
    /// </summary>
    private T[]? multiValue { get; set; }
}
