/*
 * Loads prescription headers for the selected user over the last two years and shows them in a
 * multi-select, paged table. PrescriptionList stays null until the load in OnInitializedAsync
 * finishes, and while it is null a progress spinner renders instead of the table. Row selection is
 * written back into SelectedItems through the table's change callback. A custom pager drives the
 * table through a captured component reference, translating its 1-based page numbers into the
 * table's 0-based page index.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Profile.EesztElements;
using Velranex.Core.Shared.Base;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Mdp.Eeszt;

namespace Velranex.Prescription.Views.Components.Prescription.Dialogs;

public class EesztPrescriptionList : FendaRaComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Null and empty lead to different views here. Null means the load has not finished and
        // shows the spinner, while an empty list shows the table with no rows.
        if (this.PrescriptionList != null)
        {
            __builder.OpenComponent<global::MudBlazor.MudTable<Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescriptionHeader>>(0);
            __builder.AddAttribute(1, "FixedHeader", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // This value is also the divisor the pager uses to compute its page count.
            __builder.AddAttribute(2, "RowsPerPage", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(50));
            __builder.AddAttribute(3, "Height", (object)"25vh");
            __builder.AddAttribute(4, "Items", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.IEnumerable<Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescriptionHeader>>(this.PrescriptionList));
            __builder.AddAttribute(5, "MultiSelection", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(6, "Hover", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(7, "Elevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(0));
            __builder.AddAttribute(8, "Striped", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // Below the small breakpoint the table switches to a stacked layout, where each cell
            // shows its DataLabel as a caption.
            __builder.AddAttribute(9, "Breakpoint", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Breakpoint>(global::MudBlazor.Breakpoint.Sm));
            __builder.AddAttribute(10, "Dense", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(11, "SelectedItems", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.HashSet<Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescriptionHeader>>(SelectedItems));
            // The callback only assigns the local property, and no change callback is raised to
            // the parent here. A later parent render that passes SelectedItems again replaces
            // whatever the table selected.
            __builder.AddAttribute(12, "SelectedItemsChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::System.Collections.Generic.HashSet<Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescriptionHeader>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Collections.Generic.HashSet<Velranex.Prescription.Models.Mdp.Eeszt.EesztPrescriptionHeader>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedItems = __value, SelectedItems))));
            __builder.AddAttribute(13, "HeaderContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::MudBlazor.MudTh>(14);
                __builder2.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(16, "\r\n\r\n                EESZT\r\n\r\n            ");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(17, "\r\n\r\n            ");
                __builder2.OpenComponent<global::MudBlazor.MudTh>(18);
                __builder2.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(20, "\r\n\r\n                NEAK\r\n\r\n            ");
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.AddAttribute(21, "RowTemplate", (Microsoft.AspNetCore.Components.RenderFragment<EesztPrescriptionHeader>)((context) => (__builder2) => {
                __builder2.OpenComponent<global::MudBlazor.MudTd>(22);
                // Used as the caption for this cell when rows are stacked on narrow screens; the
                // second column does the same with its own label.
                __builder2.AddAttribute(23, "DataLabel", (object)"EESZT");
                __builder2.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(25, context.EesztId);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(26, "\r\n\r\n            ");
                __builder2.OpenComponent<global::MudBlazor.MudTd>(27);
                __builder2.AddAttribute(28, "DataLabel", (object)"NEAK");
                __builder2.AddAttribute(29, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(30, context.NeakId);
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.AddAttribute(31, "PagerContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::MudBlazor.MudGrid>(32);
                __builder2.AddAttribute(33, "Class", (object)"flex-1 d-flex");
                __builder2.AddAttribute(34, "Justify", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Justify>(global::MudBlazor.Justify.FlexEnd));
                __builder2.AddAttribute(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The table reference is captured only after the table has rendered, so on the
                    // first render it is null and no pager appears. The pager shows up on a later
                    // render, once the reference is set.
                    if (prescriptionTable != null)
                    {
                        __builder3.OpenComponent<global::MudBlazor.MudPagination>(36);
                        __builder3.AddAttribute(37, "SelectedChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<int>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, 
                                                     PageChanged
                        )));
                        // Ceiling division of the filtered row count by the page size. For
                        // example, 120 rows at 50 per page gives (120 + 49) / 50 = 3 pages, and 0
                        // rows gives 0 pages.
                        __builder3.AddAttribute(38, "Count", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(((prescriptionTable.GetFilteredItemsCount() + prescriptionTable.RowsPerPage - 1) / prescriptionTable.RowsPerPage)));
                        __builder3.AddAttribute(39, "Class", (object)"pa-2 mt-2");
                        __builder3.CloseComponent();
                    }
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Stores the rendered table so the pager can read its filtered count and page size and
            // ask it to change pages.
            __builder.AddComponentReferenceCapture(40, (__value) => {
                                              prescriptionTable = (global::MudBlazor.MudTable<EesztPrescriptionHeader>)__value;
            }
            );
            __builder.CloseComponent();
        }
        else
        {
            // Centered spinner shown while PrescriptionList is null, that is, until
            // GetEesztPrescriptionList assigns a list.
            __builder.OpenComponent<global::MudBlazor.MudGrid>(41);
            __builder.AddAttribute(42, "Class", (object)"mt-2");
            __builder.AddAttribute(43, "Justify", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Justify>(global::MudBlazor.Justify.Center));
            __builder.AddAttribute(44, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::MudBlazor.MudProgressCircular>(45);
                __builder2.AddAttribute(46, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Default));
                __builder2.AddAttribute(47, "Indeterminate", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
    }
#pragma warning restore 1998

    /// <summary>
    /// EditorRequired only produces a design-time warning, so this can still be null at run time.
    /// The load handles null by producing an empty list.
    /// </summary>
    [Parameter][EditorRequired] public UserBaseData? SelectedUser { get; set; }

    /// <summary>
    /// Its Nickname is read directly whenever SelectedUser is set, so it must be non-null in that
    /// case.
    /// </summary>
    [Parameter][EditorRequired] public EesztOrganizationAndUnit? OrganizationAndUnit { get; set; }

    [Inject] private IEesztPrescriptionService eesztPrescriptionService { get; set; }
    
    [Inject] private ILocalizationService localization { get; set; }
    
    [Inject] private PopupService popupService { get; set; }
    
    /// <summary>
    /// Kept in sync with the table's checked rows through the SelectedItemsChanged callback in the
    /// table setup.
    /// </summary>
    [Parameter] public HashSet<EesztPrescriptionHeader>? SelectedItems { get; set; }
    
    /// <summary>
    /// Loaded by this component during initialization, and that value replaces whatever the parent
    /// passed in. A later parent render that passes the parameter again would replace it in turn.
    /// </summary>
    [Parameter] public IEnumerable<EesztPrescriptionHeader>? PrescriptionList { get; set; }
    
    /// <summary>
    /// Null until the table has rendered and the reference capture has run; null-checked by every
    /// reader.
    /// </summary>
    private MudTable<EesztPrescriptionHeader>? prescriptionTable;

    private void PageChanged(int i)
    {
        // MudPagination reports pages starting at 1 while the table's page index starts at 0, so
        // page 3 selects index 2. The null-conditional skips the call if the table is not captured
        // yet.
        prescriptionTable?.NavigateTo(i - 1);
    }
    
    /// <summary>
    /// The component renders while this await is pending, and PrescriptionList is still null then,
    /// so the spinner shows until the list arrives.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetEesztPrescriptionList();
        
        
    }

    private void OnSelectedItemsChanged(HashSet<EesztPrescriptionHeader>? selectedItems)
    {
        SelectedItems = selectedItems;
    }
    
    private async Task GetEesztPrescriptionList()
    {
        // Without a selected user there is nothing to query, so an empty list is assigned instead.
        // This moves the view from the spinner to an empty table.
        if (SelectedUser != null)
        {
            // Queries a window from exactly two years before the current local time up to now, for
            // the user's EntryId and the organization's Nickname, with status passed as false.
            PrescriptionList =
                await eesztPrescriptionService.EesztPrescriptionList(SelectedUser.EntryId,
                    DateTime.Now.AddYears(-2), DateTime.Now, OrganizationAndUnit.Nickname,
                    status: false);
        }
        else
        {
            PrescriptionList = new List<EesztPrescriptionHeader>();
        }
    }
}
