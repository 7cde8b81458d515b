/*
 * Code-behind for a Blazor component that edits an optional statement and its optional preliminary
 * approval, and reports every change to the parent through the `DataChanged` callback. Adding or
 * removing a part changes `Data` first and then raises the callback. The approval's validity dates
 * are shown to pickers as nullable `DateTime` values, with the default `DateTimeOffset` standing
 * for "no date".
 */
using System;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Prescription.Models.Mdp;
using Microsoft.AspNetCore.Components;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Language;

namespace Velranex.Prescription.Views.Components.Prescription;

public partial class StateChange
{
    private const string fieldInputElementClass = "d-flex align-content-center align-center mt-2";
    private const string headerStyleClass = "mud-theme-primary py-2 px-5";
    private const string mudCardHeader = "d-flex pa-2 align-items-center mud-theme-primary";

    [Parameter]
    public EventCallback<Statement> DataChanged { get; set; }

    [Parameter]
    public Statement Data { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Inject]
    private ILocalizationService localizationService { get; set; }

    private void AddStateChange()
    {
        if (Data == null)
        {
            Data = new Statement();
        }
        // The callback is raised even when a statement already existed, so the parent gets back
        // the same instance unchanged.
        DataChanged.InvokeAsync(Data);
    }

    private void RemoveStateChange()
    {
        // Dropping the whole statement also discards any preliminary approval attached to it.
        Data = null;
        DataChanged.InvokeAsync(Data);
    }

    private void AddPreliminaryApproval()
    {
        // Without a statement there is nothing to attach an approval to, so the call does nothing
        // and no change is reported.
        if (Data == null)
        {
            return;
        }
        Data.PreliminaryApproval = new PreliminaryApproval();
        DataChanged.InvokeAsync(Data);
    }

    private void RemovePreliminaryApproval()
    {
        if (Data == null)
        {
            return;
        }
        Data.PreliminaryApproval = null;
        DataChanged.InvokeAsync(Data);
    }

    private DateTime? PreliminaryApprovalValidFrom
    {
        get
        {
            // The `?? true` case covers a missing statement or approval, which is shown as an
            // empty date, as is a stored default.
            if (Data?.PreliminaryApproval?.ValidFrom.Equals(default(DateTimeOffset)) ?? true)
            {
                return null;
            }
            // Reads the stored clock time directly; the offset is dropped and the clock time
            // kept, e.g. "2024-03-01 00:00 +01:00" comes back as midnight local.
            return Data.PreliminaryApproval.ValidFrom.DateTime;
        }
        set
        {
            if (Data?.PreliminaryApproval == null)
            {
                return;
            }
            if (!value.HasValue)
            {
                // Clearing the picker stores the default value, which the getter turns back into
                // null.
                Data.PreliminaryApproval.ValidFrom = default;
                return;
            }
            // The offset comes from the value's `Kind`: UTC values get zero, while local or
            // unspecified values get the machine's local offset.
            Data.PreliminaryApproval.ValidFrom = new DateTimeOffset(value.Value);
        }
    }

    private DateTime? PreliminaryApprovalValidTo
    {
        get
        {
            if (Data?.PreliminaryApproval?.ValidTo.Equals(default(DateTimeOffset)) ?? true)
            {
                return null;
            }
            return Data.PreliminaryApproval.ValidTo.DateTime;
        }
        set
        {
            if (Data?.PreliminaryApproval == null)
            {
                return;
            }
            if (!value.HasValue)
            {
                Data.PreliminaryApproval.ValidTo = default;
                return;
            }
            // This conversion follows the same `Kind` rule as `ValidFrom`, so both dates are
            // stored the same way.
            Data.PreliminaryApproval.ValidTo = new DateTimeOffset(value.Value);
        }
    }
}
