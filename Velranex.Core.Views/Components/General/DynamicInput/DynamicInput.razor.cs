/*
 * General input component driven by DynamicInputSettings. It takes required, read-only, error and
 * helper text parameters, an optional limit on selectable options and an error-changed callback.
 * It also has per-character checks for integer and real typing, and a reference validation that
 * reports any thrown exception as an error notification.
 */
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Microsoft.AspNetCore.Components.Web;
using System;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared;
using Velranex.Core.Views.Components.General.EnumSelect;
using System.Threading.Tasks;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor;

namespace Velranex.Core.Views.Components.General.DynamicInput
{
    public partial class DynamicInput : UiElement
    {
        [Parameter] public int? MaxSelectOptions { get; set; }
        
        [Parameter] public DynamicInputSettings? Settings { get; set; }
        [Parameter] public bool Required { get; set; } = false;
        [Parameter] public bool ReadOnly { get; set; } = false;
        [Parameter] public string? RequiredError { get; set; } = null;
        [Parameter] public string? ErrorText { get; set; } = null;
        [Parameter] public string? class2 { get; set; }
        [Parameter] public string? HelperText { get; set; } = null;

        [Parameter] public string? ReferenceServerField { get; set; } = null;

        [Parameter] public EventCallback<bool> ErrorChanged { get; set; }


        /// <summary>
        /// Accepts single digits only; signs and separators fail.
        /// </summary>
        Func<char, bool> OnlyInteger = (c) =>
        {
            return int.TryParse(c.ToString(), out int i);
        };

        /// <summary>
        /// Only real
        /// </summary>
        Func<char, bool> OnlyReal = (c) =>
        {
            // Example: where the current decimal separator is ",", typing "5" passes the parse and
            // "," passes the separator test; "." passes only when it is the current separator.
            return decimal.TryParse(c.ToString(), out decimal d) || c.ToString() == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        };



        /// <summary>
        /// Checks that the value is a valid URL
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="referenceServerField">Reference server field</param>
        private async Task RefValidation(object? value, string? referenceServerField)
        {
            try
            {
                // A null value gives null here, and null, empty or non-URL text ends the method
                // early.
                var sValue = value?.ToString() ?? null;

                if (string.IsNullOrEmpty(sValue) || !sValue.IsValidUrl())
                    return;
            }
            catch (Exception ex)
            {
                // Any exception is shown as an error notification, with the inner exception's
                // message as the second text when there is one, and is not rethrown.
                await _ALERTService.ShowNotification(ex.Message, ex.InnerException?.Message, NotificationTypes.Error);
            }
        }
    }
}
