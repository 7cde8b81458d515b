/*
 * Shows a finance report header in a MudBlazor form and lets the user change its description and
 * date range, then send the changes to the report service. On initialization the incoming
 * ReportHead parameter is cloned into a private working copy. The inputs write only to that copy,
 * while the state and transaction rows read the parameter itself. The editable flag drives a
 * two-step flow: while it is true the fields are read-only and an Edit button is shown, and
 * clicking it sets the flag to false, which reveals the period selector and the Save and Cancel
 * buttons. Save passes the copy to the service and, on success, returns to read mode and makes the
 * copy the new ReportHead, while Cancel re-clones ReportHead and returns to read mode.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.Helpers;
using Velranex.Prescription.Interfaces.Services;
using Velranex.Prescription.Models.Language;
using Velranex.Prescription.Models.MdpFinanceReport;
using Velranex.Prescription.Shared.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report
{
    /// <summary>
    /// ##### ViewReportDataForm
    ///
    /// ###### En:
    /// The component is intended for view and update the report.
    ///
    /// ###### Ru:
    /// Компонент предназначен для просмотра и обновления  отчета.
    /// </summary>
    public class ViewReportDataForm : ComponentBase
    {
        #region ' Variables '

        #region ' Injected '
        /// <summary>
        /// Supplies every label, the localized text of the report state enum, and the culture used
        /// by the date pickers.
        /// </summary>
        [Inject]
        private ILocalizationService localization { get; set; } = null!;
        /// <summary>
        /// Used only by Save to persist the edited working copy.
        /// </summary>
        [Inject]
        private IFinanceReportService reportService { get; set; } = null!;

        #endregion

        /// <summary>
        /// True means read mode, not edit mode: the value goes straight into the description
        /// field's ReadOnly attribute and selects the Edit button, while false shows the period
        /// selectors and Save/Cancel. It starts true, so the form opens read-only.
        /// </summary>
        private bool editable = true;
        #endregion
        #region ' Privates '
        /// <summary>
        /// ###### En:
        /// Working copy of the report
        /// 
        /// ###### Ru:
        /// Рабочая копия отчета 
        /// </summary>
        private FinanceReportHeader reportHead = null!;

        /// <summary>
        /// ###### En:
        /// Flag for activating the start and end date of the reporting period.
        /// 
        /// ###### Ru:
        /// Флаг активации выбора даты начала и конца отчетного периода.
        /// </summary>
        private bool isSelectedDecadeInterval = false;

        #endregion
        #region ' Parameters '

        /// <summary>
        /// ###### En:
        /// The basic model of the report
        /// 
        /// ###### Ru:
        /// Базовая модель отчета  
        /// </summary>
        [Parameter]
        public FinanceReportHeader ReportHead { get; set; } = null!;

        /// <summary>
        /// ###### En:
        /// Flag of activity in the form input
        /// 
        /// ###### Ru:
        /// Флаг активности в форме ввода
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; } = false;

        #endregion

        #region ' Protected '

        #region ' Overrides '

        /// <inheritdoc />
        protected override void OnInitialized()
        {
            // Cloning keeps the parent's object untouched until Save succeeds. OnInitialized runs
            // once per component instance, so a different ReportHead passed later by the parent is
            // not copied here and reaches the working copy only through Clear.
            reportHead = ReportHead.Clone();
            base.OnInitialized();
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, unique across this component, because the
            // renderer diffs frames by sequence. Reusing a number in two branches or computing it
            // at run time would make the diff match the wrong frames, so new elements need new
            // unused numbers.
            builder.OpenComponent<MudForm>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(form =>
            {
                form.OpenComponent<MudGrid>(2);
                form.AddAttribute(3, "Class", "mt-2");
                // BuildGridContent runs again on every render, so the rows always reflect the
                // current flags and the current working copy.
                form.AddAttribute(4, "ChildContent", (RenderFragment)BuildGridContent);
                form.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion

        #endregion

        #region ' Render '

        /// <summary>
        /// Emits the grid rows in a fixed order: period header, description, period selectors in
        /// edit mode, action buttons, then state and transaction. Which rows appear depends on
        /// Disabled, editable and isSelectedDecadeInterval, all read fresh on each render.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder grid)
        {
            grid.OpenComponent<MudItem>(5);
            grid.AddAttribute(6, "xs", 12);
            grid.AddAttribute(7, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudStack>(8);
                item.AddAttribute(9, "Spacing", 2);
                item.AddAttribute(10, "Row", true);
                item.AddAttribute(11, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<MudIcon>(12);
                    stack.AddAttribute(13, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M19,4h-1V2h-2v2H8V2H6v2H5C3.89,4,3.01,4.9,3.01,6L3,20c0,1.1,0.89,2,2,2h14c1.1,0,2-0.9,2-2V6C21,4.9,20.1,4,19,4z M19,20 H5V10h14V20z M9,14H7v-2h2V14z M13,14h-2v-2h2V14z M17,14h-2v-2h2V14z M9,18H7v-2h2V18z M13,18h-2v-2h2V18z M17,18h-2v-2h2V18z\"/></g>");
                    stack.AddAttribute(14, "Size", Size.Medium);
                    stack.AddAttribute(15, "Title", localization.GetString<ReportLanguageModel>(x => x.Report.DateRange));
                    stack.CloseComponent();
                    stack.AddMarkupContent(16, "\r\n                ");
                    stack.OpenComponent<MudText>(17);
                    stack.AddAttribute(18, "Typo", Typo.h6);
                    stack.AddAttribute(19, "ChildContent", (RenderFragment)(text =>
                    {
                        // Shows the working copy's dates converted with LocalDateTime and
                        // formatted with the current culture's short date pattern, so the header
                        // changes as soon as SelectDecade updates the copy, before anything is
                        // saved. The pickers below use UtcDateTime instead, so the two can show
                        // different calendar days when the offset crosses midnight.
                        text.AddContent(20, localization.GetString<ReportLanguageModel>(x => x.Report.DateRange) + ": " + reportHead.StartDate.LocalDateTime.ToShortDateString());
                        text.AddMarkupContent(21, " -\r\n                    ");
                        text.AddContent(22, reportHead.EndDate.LocalDateTime.ToShortDateString());
                    }));
                    stack.CloseComponent();
                }));
                item.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(23, "\r\n        ");

            grid.OpenComponent<MudItem>(24);
            grid.AddAttribute(25, "xs", 12);
            grid.AddAttribute(26, "ChildContent", (RenderFragment)(item =>
            {
                // When not disabled, an outlined field whose read-only state follows editable, so
                // it accepts typing only in edit mode. ValueChanged writes only into the working
                // copy, and the return skips the disabled variant below.
                if (!Disabled)
                {
                    item.OpenComponent<MudTextField<string>>(27);
                    item.AddAttribute(28, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.Description));
                    item.AddAttribute(29, "Variant", Variant.Outlined);
                    item.AddAttribute(30, "Margin", Margin.Dense);
                    item.AddAttribute(31, "Lines", 2);
                    item.AddAttribute(32, "ReadOnly", editable);
                    item.AddAttribute(33, "Value", reportHead.Description);
                    item.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { reportHead.Description = value; }));
                    item.CloseComponent();
                    return;
                }
                // Disabled variant: filled style, always read-only and without a change handler.
                item.OpenComponent<MudTextField<string>>(35);
                item.AddAttribute(36, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.Description));
                item.AddAttribute(37, "Variant", Variant.Filled);
                item.AddAttribute(38, "Margin", Margin.Dense);
                item.AddAttribute(39, "Lines", 2);
                item.AddAttribute(40, "Value", reportHead.Description);
                item.AddAttribute(41, "ReadOnly", true);
                item.CloseComponent();
            }));
            grid.CloseComponent();

            // Period selection renders only in edit mode, that is while editable is false, and
            // this check does not look at Disabled.
            if (!editable)
            {
                grid.OpenComponent<MudItem>(42);
                grid.AddAttribute(43, "xs", 12);
                grid.AddAttribute(44, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<DecadeSelect>(45);
                    item.AddAttribute(46, "StartDate", (DateTimeOffset?)reportHead.StartDate);
                    item.AddAttribute(47, "EndDate", (DateTimeOffset?)reportHead.EndDate);
                    // SelectDecade receives the chosen start and end as one tuple. Because the
                    // callback is created with this component as receiver, the component
                    // re-renders after it runs, which lets the header and the manual pickers
                    // update.
                    item.AddAttribute(48, "DecadeChanged", EventCallback.Factory.Create<(DateTimeOffset, DateTimeOffset)>(this, SelectDecade));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                // The two manual pickers appear only after DecadeSelect has reported a start date
                // outside year 1.
                if (isSelectedDecadeInterval)
                {
                    grid.OpenComponent<MudItem>(49);
                    grid.AddAttribute(50, "xs", 12);
                    grid.AddAttribute(51, "sm", 6);
                    grid.AddAttribute(52, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudDatePicker>(53);
                        item.AddAttribute(54, "Margin", Margin.Dense);
                        // The culture comes from the localization service, so the picker's date
                        // formatting follows the chosen language.
                        item.AddAttribute(55, "Culture", localization.ChoseLanguage());
                        item.AddAttribute(56, "Variant", Variant.Outlined);
                        item.AddAttribute(57, "AutoClose", true);
                        item.AddAttribute(58, "Color", Color.Default);
                        // The picker is given the working copy's start as a UTC DateTime, dropping
                        // the offset.
                        item.AddAttribute(59, "Date", (DateTime?)reportHead.StartDate.UtcDateTime);
                        item.AddAttribute(60, "Label", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.StartDate));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(61);
                    grid.AddAttribute(62, "xs", 12);
                    grid.AddAttribute(63, "sm", 6);
                    grid.AddAttribute(64, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudDatePicker>(65);
                        item.AddAttribute(66, "Margin", Margin.Dense);
                        item.AddAttribute(67, "Culture", localization.ChoseLanguage());
                        item.AddAttribute(68, "Color", Color.Default);
                        item.AddAttribute(69, "Variant", Variant.Outlined);
                        item.AddAttribute(70, "AutoClose", true);
                        item.AddAttribute(71, "Date", (DateTime?)reportHead.EndDate.UtcDateTime);
                        item.AddAttribute(72, "Label", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.EndDate));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }
            }

            // Buttons are rendered only when not disabled, and editable chooses between the single
            // Edit button in read mode and Save/Cancel in edit mode.
            if (!Disabled)
            {
                if (editable)
                {
                    grid.OpenComponent<MudItem>(73);
                    grid.AddAttribute(74, "xs", 12);
                    grid.AddAttribute(75, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudStack>(76);
                        item.AddAttribute(77, "AlignItems", (AlignItems?)AlignItems.Start);
                        item.AddAttribute(78, "ChildContent", (RenderFragment)(stack =>
                        {
                            stack.OpenComponent<MudButton>(79);
                            stack.AddAttribute(80, "DropShadow", false);
                            stack.AddAttribute(81, "Variant", Variant.Filled);
                            // Entering edit mode only flips the flag. The automatic re-render
                            // after the event callback swaps in the period selectors and the
                            // Save/Cancel pair.
                            stack.AddAttribute(82, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { editable = false; }));
                            stack.AddAttribute(83, "Color", Color.Primary);
                            stack.AddAttribute(84, "ChildContent", (RenderFragment)(button =>
                                button.AddContent(85, localization.GetString<CoreLanguageModel>(x => x.General.Edit))));
                            stack.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }
                else
                {
                    grid.OpenComponent<MudItem>(86);
                    grid.AddAttribute(87, "xs", 12);
                    grid.AddAttribute(88, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudStack>(89);
                        item.AddAttribute(90, "Spacing", 2);
                        item.AddAttribute(91, "Row", true);
                        item.AddAttribute(92, "AlignItems", (AlignItems?)AlignItems.End);
                        item.AddAttribute(93, "ChildContent", (RenderFragment)(stack =>
                        {
                            stack.OpenComponent<MudButton>(94);
                            stack.AddAttribute(95, "DropShadow", false);
                            stack.AddAttribute(96, "Variant", Variant.Filled);
                            stack.AddAttribute(97, "Color", Color.Primary);
                            // Save returns a Task, which the event callback awaits before
                            // re-rendering, so the mode change made on success shows without an
                            // explicit StateHasChanged.
                            stack.AddAttribute(98, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
                            stack.AddAttribute(99, "ChildContent", (RenderFragment)(button =>
                                button.AddContent(100, localization.GetString<CoreLanguageModel>(x => x.General.Save))));
                            stack.CloseComponent();
                            stack.AddMarkupContent(101, "\r\n                        ");
                            stack.OpenComponent<MudButton>(102);
                            stack.AddAttribute(103, "DropShadow", false);
                            stack.AddAttribute(104, "Variant", Variant.Filled);
                            stack.AddAttribute(105, "Color", Color.Default);
                            // Cancel discards unsaved edits through Clear.
                            stack.AddAttribute(106, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                            stack.AddAttribute(107, "ChildContent", (RenderFragment)(button =>
                                button.AddContent(108, localization.GetString<CoreLanguageModel>(x => x.General.Cancel))));
                            stack.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }
            }

            grid.OpenComponent<MudItem>(109);
            grid.AddAttribute(110, "xs", 12);
            grid.AddAttribute(111, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudTextField<string>>(112);
                item.AddAttribute(113, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.State));
                item.AddAttribute(114, "Variant", Variant.Filled);
                item.AddAttribute(115, "ReadOnly", true);
                item.AddAttribute(116, "Margin", Margin.Dense);
                // State and transaction are read from ReportHead, not from the working copy, so
                // they show the last saved values. The state enum is turned into localized text
                // with its type passed explicitly.
                item.AddAttribute(117, "Value", localization.GetEnumAsString<ReportLanguageModel>(typeof(FinanceReportSubMissionState), ReportHead.State));
                item.CloseComponent();
                item.AddMarkupContent(118, "\r\n            ");
                item.OpenComponent<MudTextField<string>>(119);
                item.AddAttribute(120, "Label", localization.GetString<ReportLanguageModel>(x => x.Report.Transaction));
                item.AddAttribute(121, "Variant", Variant.Filled);
                item.AddAttribute(122, "ReadOnly", true);
                item.AddAttribute(123, "Margin", Margin.Dense);
                item.AddAttribute(124, "Value", ReportHead.TransactionId);
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }

        #endregion

        #region ' Privates '

        /// <summary>
        /// Restores the working copy from ReportHead and returns to read mode. After a successful
        /// Save, ReportHead already holds the saved copy, so Cancel then restores the saved values
        /// rather than the first parameter value. isSelectedDecadeInterval is left as it was, so on
        /// the next Edit the manual pickers appear again if they were shown before.
        /// </summary>
        private void Clear()
        {
            reportHead = ReportHead.Clone();
            editable = true;
        }

        /// <summary>
        /// The flag is true only when the start year is not 1. Year 1 is the year of
        /// default(DateTimeOffset) and DateTimeOffset.MinValue, so an empty pick hides the pickers,
        /// while a start in any later year shows them. Both dates are copied into the working copy
        /// in either case.
        /// </summary>
        private void SelectDecade((DateTimeOffset startDate, DateTimeOffset endDate) decade)
        {
            isSelectedDecadeInterval = decade.startDate.Date.Year != 1;
            reportHead.StartDate = decade.startDate;
            reportHead.EndDate = decade.endDate;
        }

        /// <summary>
        /// Sends the EntryId of the parameter together with the edited copy, so the id never comes
        /// from the copy. Only a true result leaves edit mode. On false, the copy and edit mode
        /// stay as they are, so the user can retry or cancel. An exception from the service is not
        /// caught here.
        /// </summary>
        private async Task Save()
        {
            var result = await reportService.EditReport(ReportHead.EntryId, reportHead);
            if (result)
            {
                editable = true;
                // A fresh clone becomes ReportHead, so the form keeps editing its own object while
                // Cancel and the state/transaction rows now use the saved data.
                ReportHead = reportHead.Clone();
            }
        }

        #endregion
    }
}
