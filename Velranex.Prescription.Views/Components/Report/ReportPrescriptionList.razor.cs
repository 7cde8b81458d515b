/*
 * Shows the prescriptions of one finance report as a paged grid, with a collapsible filter panel
 * above it. The panel filters by prescription ID, legal type and financial code. A filter change
 * stores the value in a field and reloads the grid. The grid's data source then calls queryMethod,
 * which turns the stored filters and the grid's paging and sorting into a service request. Each
 * load also fetches the report's total prescription count. That count, together with Disabled,
 * decides whether each row offers an active remove button, and each row can expand into a nested
 * grid of its dispensed products.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases.Neak;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.ViewLogic;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinanceReport;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report;

/// <summary>
/// Builds its whole markup in BuildRenderTree rather than from a Razor template, so every frame and
/// its sequence number is set by hand below.
/// </summary>
public class ReportPrescriptionList : ComponentBase
{
    #region injection
    
    /// <summary>
    /// reportService supplies the prescription rows, the total count and the delete call;
    /// baseService supplies the option lists for the two autocomplete filters.
    /// </summary>
    [Inject] private PopupService popupService { get; set; }
    [Inject] private ILocalizationService localization { get; set; }
    [Inject] private IBaseService baseService { get; set; }
    [Inject] private IFinanceReportService reportService { get; set; }
    
    #endregion
    
    #region fields
    
    /// <summary>
    /// Set by the component reference capture at the end of BuildRenderTree, so it stays null until
    /// the first render has run. RefreshList and RemovePrescriptionFromReport both dereference it.
    /// </summary>
    private IDataGrid<FinanceReportPrescription> financeReportPrescriptionGrid;
    /// <summary>
    /// Total prescriptions in the report as last reported by the count request, lowered by one when
    /// a delete callback runs. While it is 0 or 1, every row shows a disabled remove button instead
    /// of an active one.
    /// </summary>
    private int totalPrescriptionCount;
    
    /// <summary>
    /// Default delegate that returns an empty list, so the field is never null before
    /// OnInitializedAsync assigns the real query. The grid's DataSource lambda reads this field on
    /// each call, so the reassignment takes effect without rebuilding the grid.
    /// </summary>
    private Func<QueryObject, Task<IEnumerable<FinanceReportPrescription>>> queryMethod =
        _ => Task.FromResult(new List<FinanceReportPrescription>().AsEnumerable());

    /// <summary>
    /// Start as empty lists so the autocompletes have items to bind before LoadBaseList finishes.
    /// LoadBaseList replaces them with new instances, and each render passes the current reference.
    /// </summary>
    private List<NeakLegalType> neakLegalList = new List<NeakLegalType>();
    private List<NeakFinancialCode> neakFinancialList = new List<NeakFinancialCode>();
    /// <summary>
    /// Filter state read by GetReportPrescriptionList. A null or empty filterId, or a null code ID,
    /// means that filter is not sent.
    /// </summary>
    private string filterId;
    private int? filterNeakLegal;
    private int? filterNeakFinancial;

    #endregion

    #region parameter

    /// <summary>
    /// Report Id
    /// </summary>
    [Parameter, EditorRequired] public int ReportId { get; set; }
    
    /// <summary>
    /// Full component disabled model
    /// </summary>
    [Parameter] public bool Disabled { get; set; }

    #endregion
    
    #region initialization

    /// <summary>
    /// Component initializer
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Assigned before the first await, so a render that happens while the base lists are still
        // loading already queries real data.
        queryMethod = GetReportPrescriptionList;

        // When this completes, Blazor renders again, which hands the filled lists to the
        // autocompletes.
        await LoadBaseList();
    }
    
    #endregion

    #region rendering

    /// <summary>
    /// Builds the filter panel and the report prescription grid
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor's diff uses to match frames between
        // renders. Keep them constant per call site and increasing in source order, and give new
        // frames unused numbers instead of computed ones.
        builder.OpenComponent<MudExpansionPanel>(0);
        builder.AddAttribute(1, "Class", "pa-0");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddAttribute(4, "Typo", Typo.subtitle2);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(titleText =>
            {
                titleText.AddContent(6, localization.GetString<CoreLanguageModel>(x => x.Filtering.Filter));
            }));
            title.CloseComponent();
        }));
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(panel =>
        {
            panel.OpenComponent<MudGrid>(8);
            panel.AddAttribute(9, "Class", "my-2");
            // Each filter item takes the full width on extra small screens, half on small and a
            // third from medium up, so the three filters share one row there.
            panel.AddAttribute(10, "ChildContent", (RenderFragment)(filterGrid =>
            {
                filterGrid.OpenComponent<MudItem>(11);
                filterGrid.AddAttribute(12, "xs", 12);
                filterGrid.AddAttribute(13, "sm", 6);
                filterGrid.AddAttribute(14, "md", 4);
                filterGrid.AddAttribute(15, "ChildContent", (RenderFragment)(idItem =>
                {
                    idItem.OpenComponent<MudTextField<string>>(16);
                    idItem.AddAttribute(17, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.PrescriptionId));
                    // Value is bound one way; ValueChanged writes it back into filterId. With the
                    // 500 ms debounce, the reload fires half a second after typing stops instead
                    // of on every keystroke.
                    idItem.AddAttribute(18, "Value", filterId);
                    idItem.AddAttribute(19, "DebounceInterval", 500d);
                    idItem.AddAttribute(20, "Variant", Variant.Outlined);
                    idItem.AddAttribute(21, "Margin", Margin.Dense);
                    idItem.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(args =>
                    {
                        filterId = args;
                        // The reload task is discarded, so the callback returns at once and the
                        // grid fetches its page on its own.
                        _ = RefreshList();
                    })));
                    idItem.CloseComponent();
                }));
                filterGrid.CloseComponent();

                filterGrid.OpenComponent<MudItem>(24);
                filterGrid.AddAttribute(25, "xs", 12);
                filterGrid.AddAttribute(26, "sm", 6);
                filterGrid.AddAttribute(27, "md", 4);
                filterGrid.AddAttribute(28, "ChildContent", (RenderFragment)(legalItem =>
                {
                    legalItem.OpenComponent<Autocomplete<int?, NeakLegalType>>(29);
                    legalItem.AddAttribute(30, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.Products.NeakLegalType));
                    // SelectedValue holds an EntryId rather than the item itself;
                    // ValuePropertySelector maps each NeakLegalType to that key. Clearing the box
                    // sets null, which drops the legal-type filter from the next query.
                    legalItem.AddAttribute(31, "SelectedValue", filterNeakLegal);
                    legalItem.AddAttribute(32, "SelectedValueChanged", EventCallback.Factory.Create<int?>(this, new Action<int?>(args =>
                    {
                        filterNeakLegal = args;
                        _ = RefreshList();
                    })));
                    legalItem.AddAttribute(33, "Items", (IEnumerable<NeakLegalType>)neakLegalList);
                    // Name is treated as a localization key and resolved through the localization
                    // service, so the list shows translated text.
                    legalItem.AddAttribute(34, "ToStringFunc", new Func<NeakLegalType, string>(legal => localization.GetString(legal.Name)));
                    legalItem.AddAttribute(35, "Variant", Variant.Outlined);
                    legalItem.AddAttribute(36, "Margin", Margin.Dense);
                    legalItem.AddAttribute(37, "ValuePropertySelector", new Func<NeakLegalType, int?>(legal => legal.EntryId));
                    legalItem.AddAttribute(38, "Clearable", true);
                    legalItem.CloseComponent();
                }));
                filterGrid.CloseComponent();

                filterGrid.OpenComponent<MudItem>(40);
                filterGrid.AddAttribute(41, "xs", 12);
                filterGrid.AddAttribute(42, "sm", 6);
                filterGrid.AddAttribute(43, "md", 4);
                filterGrid.AddAttribute(44, "ChildContent", (RenderFragment)(financialItem =>
                {
                    financialItem.OpenComponent<Autocomplete<int?, NeakFinancialCode>>(45);
                    financialItem.AddAttribute(46, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.Products.NeakFinancialCode));
                    // Works the same way as the legal-type filter: the selected EntryId goes into
                    // filterNeakFinancial, and clearing it to null removes the filter.
                    financialItem.AddAttribute(47, "SelectedValue", filterNeakFinancial);
                    financialItem.AddAttribute(48, "Variant", Variant.Outlined);
                    financialItem.AddAttribute(49, "Margin", Margin.Dense);
                    financialItem.AddAttribute(50, "SelectedValueChanged", EventCallback.Factory.Create<int?>(this, new Action<int?>(args =>
                    {
                        filterNeakFinancial = args;
                        _ = RefreshList();
                    })));
                    financialItem.AddAttribute(51, "Items", (IEnumerable<NeakFinancialCode>)neakFinancialList);
                    financialItem.AddAttribute(52, "ToStringFunc", new Func<NeakFinancialCode, string>(code => localization.GetString(code.Name)));
                    financialItem.AddAttribute(53, "ValuePropertySelector", new Func<NeakFinancialCode, int?>(code => code.EntryId));
                    financialItem.AddAttribute(54, "Clearable", true);
                    financialItem.CloseComponent();
                }));
                filterGrid.CloseComponent();
            }));
            panel.CloseComponent();
        }));
        builder.CloseComponent();

        // Main grid. Its DataSource receives the grid's filter dictionary, a sort tuple, an offset
        // and a limit. QueryObject.FromBasicParts packs these into a query, which is passed to
        // whatever delegate queryMethod holds at that moment.
        builder.OpenComponent<DataGrid<FinanceReportPrescription, FinanceReportPrescription>>(56);
        builder.AddAttribute(57, "DataSource",
            new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<FinanceReportPrescription>>>(
                (f, s, o, l) => queryMethod(QueryObject.FromBasicParts(f, s, o, l))));
        builder.AddAttribute(58, "Elevation", 0);
        builder.AddAttribute(59, "Class", "mt-2");
        builder.AddAttribute(60, "VerticalAlginTop", true);
        // The nested product grid uses a different key, so the two grids keep separate stored
        // preferences.
        builder.AddAttribute(61, "UserPreferenceStorageKey", "ReportPrescriptionListDataGrid");
        builder.AddAttribute(62, "PageSizeOptions", new int[] { 10, 25, 50, 75, 100 });
        builder.AddAttribute(63, "DataGridColumns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<DataGridColumn<FinanceReportPrescription>>(64);
            columns.AddAttribute(65, "ColumnTitle", localization.GetString<ReportLanguageModel>(x => x.Report.PrescriptionId));
            columns.AddAttribute(66, "ModelProperty", (Expression<Func<FinanceReportPrescription, object>>)(x => x.PrescriptionEntryId));
            // DisplayTemplate is a RenderFragment<T>; context is the row's prescription, and cell
            // is the builder for that one cell.
            columns.AddAttribute(67, "DisplayTemplate", (RenderFragment<FinanceReportPrescription>)(context => cell =>
            {
                cell.OpenComponent<MudGrid>(68);
                cell.AddAttribute(69, "ChildContent", (RenderFragment)(cellGrid =>
                {
                    cellGrid.OpenComponent<MudItem>(70);
                    cellGrid.AddAttribute(71, "xs", 12);
                    cellGrid.AddAttribute(72, "ChildContent", (RenderFragment)(cellItem =>
                    {
                        cellItem.OpenComponent<MudStack>(73);
                        cellItem.AddAttribute(74, "Row", true);
                        cellItem.AddAttribute(75, "ChildContent", (RenderFragment)(idStack =>
                        {
                            idStack.OpenComponent<MudText>(76);
                            idStack.AddAttribute(77, "Align", Align.Start);
                            idStack.AddAttribute(78, "Typo", Typo.h6);
                            idStack.AddAttribute(79, "ChildContent", (RenderFragment)(idText =>
                            {
                                idText.OpenElement(80, "b");
                                idText.AddContent(81, context.PrescriptionEntryId);
                                idText.CloseElement();
                            }));
                            idStack.CloseComponent();
                        }));
                        cellItem.CloseComponent();

                        cellItem.OpenComponent<MudStack>(83);
                        // Aligns the icon and the identity text to the start of the row stack.
                        cellItem.AddAttribute(84, "AlignItems", (AlignItems?)AlignItems.Start);
                        cellItem.AddAttribute(85, "Row", true);
                        cellItem.AddAttribute(86, "ChildContent", (RenderFragment)(identityStack =>
                        {
                            identityStack.OpenComponent<MudIcon>(87);
                            identityStack.AddAttribute(88, "Size", Size.Small);
                            // MudIcon takes inline SVG markup as its Icon string, so the path data
                            // is passed straight through; the same holds for the other icons
                            // below.
                            identityStack.AddAttribute(89, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M3.5 18.99l11 .01c.67 0 1.27-.33 1.63-.84L20.5 12l-4.37-6.16c-.36-.51-.96-.84-1.63-.84l-11 .01L8.34 12 3.5 18.99z\"/>");
                            identityStack.AddAttribute(90, "Title", localization.GetString<ReportLanguageModel>(x => x.Report.EesztOrNeakId));
                            identityStack.CloseComponent();
                            identityStack.OpenComponent<MudText>(92);
                            identityStack.AddAttribute(93, "Align", Align.Start);
                            identityStack.AddAttribute(94, "Typo", Typo.body2);
                            identityStack.AddAttribute(95, "ChildContent", (RenderFragment)(identityText =>
                            {
                                identityText.AddContent(96, context.PrescriptionIdentity);
                            }));
                            identityStack.CloseComponent();
                        }));
                        cellItem.CloseComponent();
                    }));
                    cellGrid.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            columns.CloseComponent();

            columns.OpenComponent<DataGridColumn<FinanceReportPrescription>>(98);
            columns.AddAttribute(99, "ColumnTitle", localization.GetString<ReportLanguageModel>(x => x.Report.PrescriptionFinancialBaseData));
            columns.AddAttribute(100, "ModelProperty", (Expression<Func<FinanceReportPrescription, object>>)(x => x.DoctorStampNumber));
            columns.AddAttribute(101, "DisplayTemplate", (RenderFragment<FinanceReportPrescription>)(context => cell =>
            {
                cell.OpenComponent<MudGrid>(102);
                cell.AddAttribute(103, "ChildContent", (RenderFragment)(cellGrid =>
                {
                    cellGrid.OpenComponent<MudItem>(104);
                    cellGrid.AddAttribute(105, "xs", 12);
                    cellGrid.AddAttribute(106, "ChildContent", (RenderFragment)(cellItem =>
                    {
                        cellItem.OpenComponent<MudStack>(107);
                        cellItem.AddAttribute(108, "Row", true);
                        cellItem.AddAttribute(109, "ChildContent", (RenderFragment)(doctorStack =>
                        {
                            doctorStack.OpenComponent<MudIcon>(110);
                            doctorStack.AddAttribute(111, "Size", Size.Small);
                            doctorStack.AddAttribute(112, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20,7h-5V4c0-1.1-0.9-2-2-2h-2C9.9,2,9,2.9,9,4v3H4C2.9,7,2,7.9,2,9v11c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V9 C22,7.9,21.1,7,20,7z M11,4h2v5h-2V4z M11,16H9v2H7v-2H5v-2h2v-2h2v2h2V16z M13,14.5V13h6v1.5H13z M13,17.5V16h4v1.5H13z\"/></g>");
                            doctorStack.AddAttribute(113, "Title", localization.GetString<ReportLanguageModel>(x => x.Report.FinancialData.DoctorStampNumber));
                            doctorStack.CloseComponent();
                            doctorStack.OpenComponent<MudText>(115);
                            doctorStack.AddAttribute(116, "Align", Align.Start);
                            doctorStack.AddAttribute(117, "Typo", Typo.body2);
                            doctorStack.AddAttribute(118, "ChildContent", (RenderFragment)(doctorText =>
                            {
                                doctorText.AddContent(119, context.DoctorStampNumber);
                            }));
                            doctorStack.CloseComponent();
                        }));
                        cellItem.CloseComponent();

                        cellItem.OpenComponent<MudStack>(121);
                        cellItem.AddAttribute(122, "Row", true);
                        cellItem.AddAttribute(123, "ChildContent", (RenderFragment)(patientStack =>
                        {
                            patientStack.OpenComponent<MudIcon>(124);
                            patientStack.AddAttribute(125, "Size", Size.Small);
                            patientStack.AddAttribute(126, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 4c1.93 0 3.5 1.57 3.5 3.5S13.93 13 12 13s-3.5-1.57-3.5-3.5S10.07 6 12 6zm0 14c-2.03 0-4.43-.82-6.14-2.88C7.55 15.8 9.68 15 12 15s4.45.8 6.14 2.12C16.43 19.18 14.03 20 12 20z\"/></g>");
                            patientStack.AddAttribute(127, "Title", localization.GetString<ReportLanguageModel>(x => x.Report.PatientIdBirthDate));
                            patientStack.CloseComponent();
                            patientStack.OpenComponent<MudText>(129);
                            patientStack.AddAttribute(130, "Align", Align.Start);
                            patientStack.AddAttribute(131, "Typo", Typo.body2);
                            patientStack.AddAttribute(132, "ChildContent", (RenderFragment)(patientText =>
                            {
                                // Produces text such as "SSN, (date)". The birth date is converted
                                // with LocalDateTime to the running process's time zone and then
                                // formatted with the current culture's short date pattern, so the
                                // day shown follows that zone.
                                patientText.AddContent(133, context.PatientSsn + ", (" + context.PatientBirthDate.LocalDateTime.ToShortDateString() + ")");
                            }));
                            patientStack.CloseComponent();
                        }));
                        cellItem.CloseComponent();

                        cellItem.OpenComponent<MudStack>(135);
                        cellItem.AddAttribute(136, "Row", true);
                        cellItem.AddAttribute(137, "ChildContent", (RenderFragment)(createStack =>
                        {
                            createStack.OpenComponent<MudIcon>(138);
                            createStack.AddAttribute(139, "Size", Size.Small);
                            createStack.AddAttribute(140, "Icon", "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M12,22H5c-1.11,0-2-0.9-2-2L3.01,6c0-1.1,0.88-2,1.99-2h1V2h2v2h8V2h2v2h1c1.1,0,2,0.9,2,2v6h-2v-2H5v10h7V22z M22.13,16.99 l0.71-0.71c0.39-0.39,0.39-1.02,0-1.41l-0.71-0.71c-0.39-0.39-1.020.39-1.41,0l-0.71,0.71L22.13,16.99z M21.42,17.7l-5.3,5.3H14 v-2.12l5.3-5.3L21.42,17.7z\"/>".Replace("-1.020.39", "-1.02-0.39"));
                            createStack.AddAttribute(141, "Title", localization.GetString<ReportLanguageModel>(x => x.Report.PrescriptionTimestamp));
                            createStack.CloseComponent();
                            createStack.OpenComponent<MudText>(143);
                            createStack.AddAttribute(144, "Align", Align.Start);
                            createStack.AddAttribute(145, "Typo", Typo.body2);
                            createStack.AddAttribute(146, "ChildContent", (RenderFragment)(createText =>
                            {
                                // Like the birth date, the creation timestamp is shifted to local
                                // time and shows only the date part.
                                createText.AddContent(147, context.PrescriptionCreateDate.LocalDateTime.ToShortDateString());
                            }));
                            createStack.CloseComponent();
                        }));
                        cellItem.CloseComponent();

                        cellItem.OpenComponent<MudStack>(149);
                        cellItem.AddAttribute(150, "Row", true);
                        cellItem.AddAttribute(151, "ChildContent", (RenderFragment)(redeemStack =>
                        {
                            redeemStack.OpenComponent<MudIcon>(152);
                            redeemStack.AddAttribute(153, "Size", Size.Small);
                            redeemStack.AddAttribute(154, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M19,4h-1V2h-2v2H8V2H6v2H5C3.89,4,3.01,4.9,3.01,6L3,20c0,1.1,0.89,2,2,2h14c1.1,0,2-0.9,2-2V6C21,4.9,20.1,4,19,4z M19,20 H5V10h14V20z M9,14H7v-2h2V14z M13,14h-2v-2h2V14z M17,14h-2v-2h2V14z M9,18H7v-2h2V18z M13,18h-2v-2h2V18z M17,18h-2v-2h2V18z\"/></g>");
                            redeemStack.AddAttribute(155, "Title", localization.GetString<ReportLanguageModel>(x => x.Report.DispenseTimestamp));
                            redeemStack.CloseComponent();
                            redeemStack.OpenComponent<MudText>(157);
                            redeemStack.AddAttribute(158, "Align", Align.Start);
                            redeemStack.AddAttribute(159, "Typo", Typo.body2);
                            redeemStack.AddAttribute(160, "ChildContent", (RenderFragment)(redeemText =>
                            {
                                // The redeem date goes through the same local-time and short-date
                                // formatting as the creation date.
                                redeemText.AddContent(161, context.PrescriptionRedeemDate.LocalDateTime.ToShortDateString());
                            }));
                            redeemStack.CloseComponent();
                        }));
                        cellItem.CloseComponent();
                    }));
                    cellGrid.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            columns.CloseComponent();

            columns.OpenComponent<DataGridColumn<FinanceReportPrescription>>(163);
            columns.AddAttribute(164, "ColumnTitle", localization.GetString<ReportLanguageModel>(x => x.Report.DispensedProducts));
            // This column lists every product inline; the expandable row details below show the
            // same products with their prices as well.
            columns.AddAttribute(165, "ModelProperty", (Expression<Func<FinanceReportPrescription, object>>)(x => x.Products));
            columns.AddAttribute(166, "DisplayTemplate", (RenderFragment<FinanceReportPrescription>)(context => cell =>
            {
                cell.OpenComponent<MudGrid>(167);
                cell.AddAttribute(168, "ChildContent", (RenderFragment)(cellGrid =>
                {
                    cellGrid.OpenComponent<MudItem>(169);
                    cellGrid.AddAttribute(170, "xs", 12);
                    cellGrid.AddAttribute(171, "ChildContent", (RenderFragment)(cellItem =>
                    {
                        // Without this guard the foreach would throw on a prescription with no
                        // product list; the cell then stays an empty grid item.
                        if (context.Products == null)
                            return;

                        // The loop reuses the same sequence numbers on each pass, which Blazor
                        // allows; without keys, the products are matched to earlier frames by
                        // their position.
                        foreach (FinanceReportProduct product in context.Products)
                        {
                            cellItem.OpenComponent<MudText>(172);
                            cellItem.AddAttribute(173, "Typo", Typo.subtitle2);
                            cellItem.AddAttribute(174, "ChildContent", (RenderFragment)(nameText =>
                            {
                                // A null DispensedTtt yields null content, which renders nothing
                                // rather than throwing.
                                nameText.AddContent(175, product.DispensedTtt?.Name);
                            }));
                            cellItem.CloseComponent();
                            cellItem.OpenComponent<MudText>(177);
                            cellItem.AddAttribute(178, "Typo", Typo.body2);
                            cellItem.AddAttribute(179, "ChildContent", (RenderFragment)(quantityText =>
                            {
                                quantityText.AddContent(180, product.DispensedQuantity);
                                quantityText.AddContent(181, " egységnyi mennyiség");
                            }));
                            cellItem.CloseComponent();
                            cellItem.OpenComponent<MudText>(183);
                            cellItem.AddAttribute(184, "Typo", Typo.body2);
                            cellItem.AddAttribute(185, "ChildContent", (RenderFragment)(codeText =>
                            {
                                // TttCode is a formatted localization entry; the code is passed as
                                // its argument, with an empty string when DispensedTtt is null.
                                codeText.AddContent(186, localization.GetString<ReportLanguageModel>(x => x.Report.TttCode, product.DispensedTtt?.Code ?? string.Empty));
                            }));
                            cellItem.CloseComponent();
                        }
                    }));
                    cellGrid.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            columns.CloseComponent();
        }));
        // Row actions. Disabled hides them all. With a known total of 0 or 1, a disabled remove
        // button with a tooltip stands in for the real one. Example: total 2 gives each row an
        // active button; after one delete the callback drops the total to 1, and the next render
        // disables it.
        builder.AddAttribute(187, "DataGridRowActions", (RenderFragment<FinanceReportPrescription>)(context => actions =>
        {
            if (Disabled)
                return;

            if (totalPrescriptionCount <= 1)
            {
                actions.OpenComponent<MudIconButton>(188);
                actions.AddAttribute(189, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
                actions.AddAttribute(190, "Color", Color.Error);
                actions.AddAttribute(191, "Title", localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.LastElementNotRemoveableTooltip));
                actions.AddAttribute(192, "Disabled", true);
                actions.CloseComponent();
                return;
            }

            actions.OpenComponent<MudIconButton>(193);
            actions.AddAttribute(194, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>");
            actions.AddAttribute(195, "Color", Color.Error);
            // The row's PrescriptionEntryId is captured per row. Using a Func<Task> lets the
            // EventCallback await the removal and then re-render this component.
            actions.AddAttribute(196, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(() => RemovePrescriptionFromReport(context.PrescriptionEntryId))));
            actions.CloseComponent();
        }));
        // Row details. The nested grid's DataSource ignores the filter, sort, offset and limit
        // arguments and returns the expanded prescription's own Products list, already in memory,
        // so expanding a row makes no service call.
        builder.AddAttribute(197, "RowDetailsTemplate", (RenderFragment<FinanceReportPrescription>)(prescription => details =>
        {
            details.OpenComponent<DataGrid<FinanceReportProduct, FinanceReportProduct>>(198);
            details.AddAttribute(199, "DataSource",
                new Func<Dictionary<string, IEnumerable<(string, string)>>, (string, string), int, int, Task<IEnumerable<FinanceReportProduct>>>(
                    (f, s, o, l) => Task.FromResult(prescription.Products?.AsEnumerable())));
            details.AddAttribute(200, "VerticalAlginTop", true);
            details.AddAttribute(201, "UserPreferenceStorageKey", "ReportPrescriptionListFinanceReportProductDataGrid");
            // The page size is fixed at 5 and the footer is hidden, so the user cannot change
            // paging in the nested grid.
            details.AddAttribute(202, "PageSizeOptions", new int[] { 5 });
            details.AddAttribute(203, "Elevation", 0);
            details.AddAttribute(204, "HideFooter", true);
            details.AddAttribute(205, "DataGridColumns", (RenderFragment)(productColumns =>
            {
                productColumns.OpenComponent<DataGridColumn<FinanceReportProduct>>(206);
                productColumns.AddAttribute(207, "ColumnTitle", localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.ProductBaseData));
                productColumns.AddAttribute(208, "ModelProperty", (Expression<Func<FinanceReportProduct, object>>)(x => x.DispensedTtt));
                productColumns.AddAttribute(209, "DisplayTemplate", (RenderFragment<FinanceReportProduct>)(context => cell =>
                {
                    cell.OpenComponent<MudGrid>(210);
                    cell.AddAttribute(211, "ChildContent", (RenderFragment)(cellGrid =>
                    {
                        cellGrid.OpenComponent<MudItem>(212);
                        cellGrid.AddAttribute(213, "xs", 12);
                        cellGrid.AddAttribute(214, "ChildContent", (RenderFragment)(cellItem =>
                        {
                            cellItem.OpenComponent<MudText>(215);
                            cellItem.AddAttribute(216, "Typo", Typo.subtitle2);
                            cellItem.AddAttribute(217, "ChildContent", (RenderFragment)(nameText =>
                            {
                                nameText.AddContent(218, context.DispensedTtt?.Name);
                            }));
                            cellItem.CloseComponent();
                            cellItem.OpenComponent<MudText>(220);
                            cellItem.AddAttribute(221, "Typo", Typo.body2);
                            cellItem.AddAttribute(222, "ChildContent", (RenderFragment)(quantityText =>
                            {
                                quantityText.AddContent(223, context.DispensedQuantity);
                                quantityText.AddContent(224, " egységnyi mennyiség");
                            }));
                            cellItem.CloseComponent();
                            cellItem.OpenComponent<MudText>(226);
                            cellItem.AddAttribute(227, "Typo", Typo.body2);
                            cellItem.AddAttribute(228, "ChildContent", (RenderFragment)(codeText =>
                            {
                                codeText.AddContent(229, localization.GetString<ReportLanguageModel>(x => x.Report.TttCode, context.DispensedTtt?.Code ?? string.Empty));
                            }));
                            cellItem.CloseComponent();
                        }));
                        cellGrid.CloseComponent();
                    }));
                    cell.CloseComponent();
                }));
                productColumns.CloseComponent();

                productColumns.OpenComponent<DataGridColumn<FinanceReportProduct>>(231);
                productColumns.AddAttribute(232, "ColumnTitle", localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.FinancialData));
                productColumns.AddAttribute(233, "ModelProperty", (Expression<Func<FinanceReportProduct, object>>)(x => x.FinancialCode));
                // The financial cell prints two underlined bold headings: first the fee class,
                // financial code and legal type names, then five price lines.
                productColumns.AddAttribute(234, "DisplayTemplate", (RenderFragment<FinanceReportProduct>)(context => cell =>
                {
                    cell.OpenComponent<MudGrid>(235);
                    cell.AddAttribute(236, "ChildContent", (RenderFragment)(cellGrid =>
                    {
                        cellGrid.OpenComponent<MudItem>(237);
                        cellGrid.AddAttribute(238, "xs", 12);
                        cellGrid.AddAttribute(239, "ChildContent", (RenderFragment)(cellItem =>
                        {
                            cellItem.OpenElement(240, "b");
                            cellItem.OpenElement(241, "u");
                            cellItem.AddContent(242, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.Data));
                            cellItem.CloseElement();
                            cellItem.CloseElement();

                            cellItem.OpenElement(244, "div");
                            cellItem.AddContent(245, context.MagistralFeeClass.Name);
                            cellItem.CloseElement();

                            cellItem.OpenElement(247, "div");
                            cellItem.AddContent(248, context.FinancialCode.Name);
                            cellItem.CloseElement();

                            cellItem.OpenElement(250, "div");
                            cellItem.AddContent(251, context.LegalType.Name);
                            cellItem.CloseElement();

                            cellItem.OpenElement(253, "b");
                            cellItem.OpenElement(254, "u");
                            cellItem.AddContent(255, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.Prices));
                            cellItem.CloseElement();
                            cellItem.CloseElement();

                            cellItem.OpenElement(257, "div");
                            cellItem.AddContent(258, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.GrossProductPrice));
                            cellItem.AddContent(259, ": ");
                            cellItem.OpenElement(260, "b");
                            // Each amount is written with its type's default string form, followed
                            // by a literal forint suffix inside the bold element.
                            cellItem.AddContent(261, context.GrossProductPrice);
                            cellItem.AddContent(262, " Ft");
                            cellItem.CloseElement();
                            cellItem.CloseElement();

                            cellItem.OpenElement(264, "div");
                            cellItem.AddContent(265, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.NeakGrossProductPrice));
                            cellItem.AddContent(266, ": ");
                            cellItem.OpenElement(267, "b");
                            cellItem.AddContent(268, context.NeakGrossProductPrice);
                            cellItem.AddContent(269, " Ft");
                            cellItem.CloseElement();
                            cellItem.CloseElement();

                            cellItem.OpenElement(271, "div");
                            cellItem.AddContent(272, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.NeakGrossSubsidization));
                            cellItem.AddContent(273, ": ");
                            cellItem.OpenElement(274, "b");
                            cellItem.AddContent(275, context.NeakGrossSubsidization);
                            cellItem.AddContent(276, " Ft");
                            cellItem.CloseElement();
                            cellItem.CloseElement();

                            cellItem.OpenElement(278, "div");
                            cellItem.AddContent(279, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.PayablePrice));
                            cellItem.AddContent(280, ": ");
                            cellItem.OpenElement(281, "b");
                            cellItem.AddContent(282, context.PayablePrice);
                            cellItem.AddContent(283, " Ft");
                            cellItem.CloseElement();
                            cellItem.CloseElement();

                            cellItem.OpenElement(285, "div");
                            cellItem.AddContent(286, localization.GetString<ReportLanguageModel>(x => x.ReportPrescriptionList.Finance.QuasiPayablePrice));
                            cellItem.AddContent(287, ": ");
                            cellItem.OpenElement(288, "b");
                            cellItem.AddContent(289, context.QuasiPayablePrice);
                            cellItem.AddContent(290, " Ft");
                            cellItem.CloseElement();
                            cellItem.CloseElement();
                        }));
                        cellGrid.CloseComponent();
                    }));
                    cell.CloseComponent();
                }));
                productColumns.CloseComponent();
            }));
            details.CloseComponent();
        }));
        // The captured reference is cast to the concrete DataGrid type and stored in the
        // interface-typed field. This is what makes RefreshList usable after the first render.
        builder.AddComponentReferenceCapture(291, value =>
            financeReportPrescriptionGrid = (DataGrid<FinanceReportPrescription, FinanceReportPrescription>)value);
        builder.CloseComponent();
    }

    #endregion
    
    #region sending query

    /// <summary>
    /// Querying report prescription list
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    private async Task<IEnumerable<FinanceReportPrescription>> GetReportPrescriptionList(QueryObject query)
    {
        // Starts from a fresh QueryObject and copies only limit, sorting and offset from the
        // grid's query. Any column filters the grid placed in query are not forwarded; only the
        // three panel filters below are sent.
        QueryObject filter = new QueryObject();

        // The ID filter is sent as the raw text typed, and an empty box sends no filter at all.
        if (!string.IsNullOrEmpty(filterId))
            filter.AddFilter("PrescriptionEntryId", filterId);
        
        if (filterNeakLegal != null)
            filter.AddFilter("neakLegalTypeId", filterNeakLegal);
        
        if (filterNeakFinancial != null)
            filter.AddFilter("neakFinancialCodeId", filterNeakFinancial);

        // Each part is copied only when the grid supplied it, so a missing limit or offset leaves
        // that part unset in the request.
        if (query.Limit != null)
            filter.AddLimit(query.Limit.LimitValue);
        if (query.Sorting != null)
            filter.Sorting = query.Sorting;
        if (query.Offset != null)
            filter.AddOffset(query.Offset.OffsetValue);

        // productTypeId and neakLegalTypeId are passed as null; the legal-type choice reaches the
        // service only through the filter object.
        FinanceReport report = await reportService.GetReportPrescription(
            reportId: ReportId, 
            productTypeId: null,
            neakLegalTypeId: null,
            filter);

        // An empty result returns early and skips the count request, so totalPrescriptionCount
        // keeps its value from the previous load.
        if (report == null || report.Prescriptions == null)
            return new List<FinanceReportPrescription>();
        
        // The count request carries no filter, so it counts the whole report. Example: with 10
        // prescriptions and an ID filter matching one row, the total stays 10 and that row's
        // remove button remains active.
        int count = await reportService.GetReportPrescriptionCount(
            reportId: ReportId, 
            productTypeId: null,
            neakLegalTypeId: null,
            null);

        // Stored before the rows are returned, so the row action templates rendered for this page
        // read the new total.
        totalPrescriptionCount = count;
        return report.Prescriptions;
    }
    
    /// <summary>
    /// Remove prescription from report
    /// </summary>
    /// <param name="prescriptionId"></param>
    private async Task RemovePrescriptionFromReport(int prescriptionId)
    {
        // Only an explicit OK goes on to delete; a cancel or any other dialog result leaves the
        // report unchanged.
        PopupDialogResult dialogResult = await popupService.ShowMessageDialog(DialogType.RemoveElementFromReport);

        if (dialogResult == PopupDialogResult.OKCancel_Ok)
        {
            // The callback uses a postfix decrement, so the task it returns carries the count
            // before the decrement while the field drops by one. When the callback runs is decided
            // by DeleteReportPrescription.
            await reportService.DeleteReportPrescription(ReportId, prescriptionId, response =>
            {
                return Task.FromResult(totalPrescriptionCount--);
            });

            // Reloading the page also runs the count request again, which replaces the locally
            // decremented total with the service's figure.
            await financeReportPrescriptionGrid.RefreshPageData();
        }
    }

    /// <summary>
    /// Public so a parent holding a reference can force a reload. It needs the grid reference, so
    /// it must not be called before the first render.
    /// </summary>
    public async Task RefreshList()
    {
        await financeReportPrescriptionGrid.RefreshPageData();
    }

    /// <summary>
    /// The two lists are loaded one after the other, legal types first; an exception from the first
    /// call skips the second.
    /// </summary>
    private async Task LoadBaseList()
    {
        neakLegalList = await baseService.GetBase<NeakLegalType>();
        neakFinancialList = await baseService.GetBase<NeakFinancialCode>();
    }

    #endregion
}
