#region usings

using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

#endregion

namespace Velranex.Core.Views.Components.General;

/// <summary>
/// Custom control which is for input days and time (hour and minute are shown only)
/// </summary>
public partial class VelranexTimeSpan : ComponentBase
{
    [Inject]
    private ILocalizationService Localization { get; set; }

    [Parameter]
    public EventCallback<TimeSpan> ValueChanged { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public string PopoverClass { get; set; }

    [Parameter]
    public TimeSpan Value { get; set; } = TimeSpan.Zero;

    #region supporting methods and functions

    /// <summary>
    /// sets Value from given values and notifies about the change
    /// </summary>
    /// <param name="dayValue"></param>
    /// <param name="timeValue"></param>
    private async Task SetValue(int? dayValue, TimeSpan? timeValue)
    {
        // Each part keeps the other part of the current Value; seconds and smaller units are
        // always dropped, e.g. 2 days 03:45:30 with a new time of 05:10 becomes 2.05:10:00.
        if (timeValue.HasValue)
        {
            // Only Hours and Minutes of the picked time are used, so its Days part, if any, is
            // ignored.
            Value = new TimeSpan(Value.Days, timeValue.Value.Hours, timeValue.Value.Minutes, 0);
            await ValueChanged.InvokeAsync(Value);
        }

        // Days come from the numeric field limited to 0–9999 in the markup; hours and minutes stay
        // as they were.
        if (dayValue.HasValue)
        {
            Value = new TimeSpan(dayValue.Value, Value.Hours, Value.Minutes, 0);
            await ValueChanged.InvokeAsync(Value);
        }
    }

    #endregion
}
