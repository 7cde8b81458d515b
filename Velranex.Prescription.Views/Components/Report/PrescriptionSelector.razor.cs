/*
 * Holds the state behind a selector with reported and unreported prescription lists. Each list
 * reports selection changes back through its own two-way bound parameter. The error flag is true
 * if either list flags an error, and a list not yet created counts as no error. Filters hold a
 * dispense-date range covering the last three months up to today, plus three text fields.
 * Switching panels sets a loading flag, and the load callback clears it.
 */
using System;
using System.Collections.Generic;
using Velranex.Core.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinance;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report;

public partial class PrescriptionSelector : ComponentBase
{
    [Inject] private ILocalizationService localization { get; set; } = default!;
    [Parameter] public bool ShowOnlyReportedList { get; set; } = false;

    /// <summary>
    /// Igaz, ha van nem megengedett recept a kiválasztás(ok)ban
    /// </summary>
    public bool IsErrorPrescriptionSelected
        => (reportedPrescriptionList?.IsErrorPrescriptionSelected ?? false) ||
           (unreportedPrescriptionList?.IsErrorPrescriptionSelected ?? false);

    [Parameter] public List<FinancedProductIds>? SelectedReportedPrescriptionIds { get; set; } = default!;
    [Parameter] public EventCallback<List<FinancedProductIds>?> SelectedReportedPrescriptionIdsChanged { get; set; }
    private void SelectedReportedChanged(List<FinancedProductIds>? selection)
    {
        // Skips notifying only when both the stored and the new selection are null, so repeated
        // clears raise no event. Any non-null list is stored and passed on, even if its contents
        // are unchanged.
        if (SelectedReportedPrescriptionIds is null && selection is null) return;

        SelectedReportedPrescriptionIds = selection;
        SelectedReportedPrescriptionIdsChanged.InvokeAsync(SelectedReportedPrescriptionIds);
    }

    [Parameter] public List<FinancedProductIds>? SelectedUnreportedPrescriptionIds { get; set; } = default!;
    [Parameter] public EventCallback<List<FinancedProductIds>?> SelectedUnreportedPrescriptionIdsChanged { get; set; }
    private void SelectedUnreportedChanged(List<FinancedProductIds>? selection)
    {
        // Same null guard as the reported list, applied to the unreported selection.
        if (SelectedUnreportedPrescriptionIds is null && selection is null) return;

        SelectedUnreportedPrescriptionIds = selection;
        SelectedUnreportedPrescriptionIdsChanged.InvokeAsync(SelectedUnreportedPrescriptionIds);
    }

    private bool isLoading;

    private void OnComponentLoaded()
    {
        isLoading = false;
    }

    private void OnActivePanelIndexChanged(int index)
    {
        // Only panels 0 and 1 set the loading flag. Any other index leaves it unchanged until
        // OnComponentLoaded resets it.
        if (index.Equals(0) || index.Equals(1))
        {
            isLoading = true;
        }
    }

    private ReportValidPrescriptionList? reportedPrescriptionList;
    private ReportValidPrescriptionList? unreportedPrescriptionList;

    private DateRange filterDispenseDateRange { get; set; } = new DateRange(DateTime.Today.AddMonths(-3), DateTime.Today);
    private void UpdateDateFilters(DateTime? value, bool start)
    {
        if (start)
        {
            filterDispenseDateRange.Start = value;
        }
        else
        {
            filterDispenseDateRange.End = value;
        }

        // After editing one end in place, the range is rebuilt from both ends, so the property
        // holds a new object after every edit.
        filterDispenseDateRange = new DateRange(filterDispenseDateRange.Start, filterDispenseDateRange.End);
    }

    private string? filterId;
    private string? filterEeszt;
    private string? filterNeak;
}
