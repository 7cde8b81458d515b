#region usings

using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

#endregion

namespace Velranex.Core.Views.Components.General;

public partial class VelranexDateTimePicker : ComponentBase
{
    [Inject]
    private ILocalizationService localizationService { get; set; }

    private DateTime? dateTimeValue;

    private MudDatePicker datePickerControl;
    private MudTimePicker timePickerControl;

    private bool firstTimeUpdate = true;

    [Parameter] public VelranexDateTimeType ControlType { get; set; }

    [Parameter] public DateTime? DateValue { get; set; }

    [Parameter] public TimeSpan? TimeValue { get; set; }

    [Parameter] public DateTime? DateTimeValue { get; set; }

    [Parameter] public PickerVariant PickerVariant { get; set; }

    [Parameter] public EventCallback PickerClosed { get; set; }

    [Parameter] public bool ReadOnly { get; set; }

    [Parameter] public bool Disabled { get; set; }

    /// <summary>
    /// If true, field will be required (not valid when empty)
    /// </summary>
    [Parameter] public bool Required { get; set; }

    /// <summary>
    /// If true, field has error and it will not be valid
    /// </summary>
    [Parameter] public bool Error { get; set; }

    /// <summary>
    /// Label text.
    /// </summary>
    [Parameter] public string LabelText { get; set; }

    /// <summary>
    /// Text bottom field
    /// </summary>
    [Parameter] public string HelperText { get; set; }

    /// <summary>
    /// Text bottom field and red color if <see cref="Error"/> is true
    /// </summary>
    [Parameter] public string ErrorText { get; set; }

    /// <summary>
    /// Text bottom field and red color if field is required and not fullfilled
    /// </summary>
    [Parameter] public string RequiredErrorText { get; set; }

    /// <summary>
    /// If true, control has width 100 %.
    /// </summary>
    [Parameter] public bool FullWidth { get; set; }

    /// <summary>
    /// If true, date picker has cross for clear value
    /// </summary>
    [Parameter] public bool Clearable { get; set; } = true;

    /// <summary>
    /// If <see cref="DateValue"/> and <see cref="TimeValue"/> are NULL, set it to the current date and time
    /// </summary>
    [Parameter] public bool DefaultIsNow { get; set; }

    [Parameter] public string Class { get; set; }

    [Parameter] public Expression<Func<DateTime?>> ForDate { get; set; }

    [Parameter] public Expression<Func<TimeSpan?>> ForTime { get; set; }

    #region ParametersDataBinding

    [Parameter] public EventCallback<DateTime?> DateValueChanged { get; set; }

    [Parameter] public EventCallback<TimeSpan?> TimeValueChanged { get; set; }

    [Parameter] public EventCallback<DateTime?> DateTimeValueChanged { get; set; }

    #endregion

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> UserAttributes { get; set; }

    #region overrides

    /// <summary>
    /// Defaults are applied after the first render so the picker references exist and
    /// ValidateControl can validate the rendered controls; StateHasChanged then redraws with the
    /// new values.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            #region Set default value to "DateTime.Now" if desired (defaultValue is DefaultIsNow == true)

            if (DefaultIsNow)
            {
                // In DateTime mode the default date carries the current time of day, which the
                // next step copies into the time picker.
                if (!DateValue.HasValue && ControlType is VelranexDateTimeType.Date or VelranexDateTimeType.DateTime)
                {
                    DateValue = DateTime.Now;
                }

                if (!TimeValue.HasValue && ControlType == VelranexDateTimeType.Time)
                {
                    TimeValue = DateTime.Now.TimeOfDay;
                }
            }

            #endregion

            // Splits a full DateValue into the time picker so both halves show the same moment,
            // e.g. 2023-05-04 14:30 gives TimeValue 14:30; a time already taken from
            // DateTimeValue (whose DateValue holds the date only) is kept.
            if (DateValue.HasValue && ControlType == VelranexDateTimeType.DateTime && TimeValue == null)
            {
                TimeValue = DateValue.Value.TimeOfDay;
            }

            await ValidateControl();

            StateHasChanged();
        }
    }

    protected override void OnParametersSet()
    {
        // Only reacts when the parent passes a different DateTimeValue than last seen, so
        // re-renders with the same value do not overwrite what the user is typing.
        if (DateTimeValue != dateTimeValue)
        {
            SetDateTime();

            // Remembered after SetDateTime so the next OnParametersSet can detect a real external
            // change.
            dateTimeValue = DateTimeValue;
        }
    }

    #endregion

    #region ValueChanged

    /// <summary>
    /// Event which fires after change Date control
    /// </summary>
    /// <param name="newValue"></param>
    private async Task DateChanged(DateTime? newValue)
    {
        DateValue = newValue;

        if (ControlType == VelranexDateTimeType.DateTime)
        {
            // Runs before DateValueChanged so the combined value is published first.
            await DateTimeChanged(newValue, TimeValue);
        }

        // In DateTime mode the date picker yields midnight; the current time is merged in, e.g.
        // date 2023-05-04 with TimeValue 09:15 is reported as 2023-05-04 09:15. A cleared date
        // stays null.
        if (ControlType == VelranexDateTimeType.DateTime && newValue.HasValue)
        {
            newValue = newValue.Value.Date + (TimeValue ?? TimeSpan.Zero);
        }

        await DateValueChanged.InvokeAsync(newValue);

        await ValidateControl();
    }

    /// <summary>
    /// Event which fires after change Time input
    /// </summary>
    /// <param name="newValue"></param>
    private async Task TimeChanged(TimeSpan? newValue)
    {
        TimeValue = newValue;

        if (ControlType == VelranexDateTimeType.DateTime)
        {
            // A cleared time counts as midnight for the combined value, while TimeValueChanged
            // below still receives the original null.
            TimeValue = newValue ?? new TimeSpan();
            await DateTimeChanged(DateValue, newValue);
        }

        if (ControlType == VelranexDateTimeType.DateTime)
        {
            if (DateValue.HasValue)
            {
                // Keeps DateValue carrying the chosen time, so a later DateChanged or parent
                // binding sees the full moment.
                DateValue = DateValue.Value.Date + (TimeValue ?? TimeSpan.Zero);
                await DateValueChanged.InvokeAsync(DateValue);
            }
        }

        await TimeValueChanged.InvokeAsync(newValue);

        await ValidateControl();
    }

    /// <summary>
    /// Event which fires after change value in Date or Time input
    /// </summary>
    /// <param name="date"></param>
    /// <param name="time"></param>
    private async Task DateTimeChanged(DateTime? date, TimeSpan? time)
    {
        // Reduces to date == null: without a date there is no combined value, whatever the time
        // is.
        if (time == null && date == null || date == null)
        {
            DateTimeValue = null;
        }
        else if (date.HasValue)
        {
            // Only the calendar day of the date is kept; a missing time counts as midnight.
            DateTimeValue = date.Value.Date + (time ?? TimeSpan.Zero);
        }

        await DateTimeValueChanged.InvokeAsync(DateTimeValue);
        await ValidateControl();
    }

    #endregion

    #region helpers

    /// <summary>
    /// Sets "Value" of Date and Time pickers after external change
    /// </summary>
    private void SetDateTime()
    {
        // A null external value clears both pickers; otherwise it is split into a midnight date
        // and its time of day.
        if (DateTimeValue == null)
        {
            DateValue = null;
            TimeValue = null;
        }
        else
        {
            DateValue = DateTimeValue.Value.Date;
            TimeValue = DateTimeValue.Value.TimeOfDay;
        }
    }

    /// <summary>
    /// Validates date and time pickers, if any exist
    /// </summary>
    public async Task ValidateControl()
    {
        // Errors from both pickers are gathered so one Error flag and one message cover the whole
        // control.
        var validationErrorMessages = new List<string>();

        if (datePickerControl is not null)
        {
            await datePickerControl.Validate();
            validationErrorMessages = validationErrorMessages.Concat(datePickerControl.ValidationErrors).ToList();
        }

        if (timePickerControl is not null)
        {
            await timePickerControl.Validate();
            validationErrorMessages = validationErrorMessages.Concat(timePickerControl.ValidationErrors).ToList();
        }

        Error = validationErrorMessages.Any();
        // Only the first message is shown; the time picker receives ErrorText only in Time mode,
        // so in DateTime mode it appears under the date picker alone.
        ErrorText = validationErrorMessages.FirstOrDefault() ?? String.Empty;
    }

    #endregion

    #region enums

    /// <summary>
    /// Determines behavior of Date/Time pickers
    /// </summary>
    public enum VelranexDateTimeType
    {
        /// <summary>
        /// Date control will be visible, but not time.
        /// <list type="bullet">
        /// <item>
        /// <see cref="DateValue"/> is free and binds for <see cref="VelranexDateTimePicker"/>
        /// </item>
        /// <item>
        /// <see cref="DateTimeValue"/> is not available and never filled
        /// </item>
        /// </list>
        /// </summary>
        Date,

        /// <summary>
        /// Date and Time controls will be visible side by side.
        /// <list type="bullet">
        /// <item>
        /// <see cref="DateValue"/> is free and binds for <see cref="VelranexDateTimePicker"/>
        /// </item>
        /// <item>
        /// <see cref="DateTimeValue"/> is available for SPECIALISED usage. Could be a bit confusing or weird in usage... USE WITH CARE
        /// </item>
        /// </list>
        /// </summary>
        DateTime,

        /// <summary>
        /// Time control will be visible, but not date.
        /// <list type="bullet">
        /// <item>
        /// <see cref="TimeValue"/> is free and binds for <see cref="VelranexDateTimePicker"/>
        /// </item>
        /// <item>
        /// <see cref="DateTimeValue"/> is not available and never filled
        /// </item>
        /// </list>
        /// </summary>
        Time,
    }

    #endregion
}
