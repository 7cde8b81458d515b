/*
 * A Blazor component that lets the user pick a report period as a year, a month, a split of the
 * month into one, two or four parts, and one part of that split, and sends the first and last day
 * of that period to the parent through DecadeChanged. BuildRenderTree draws the fields from
 * private state. Choosing a split runs SelectDecadeType, and choosing a part runs
 * SelectDecadeInterval, which turns the state into day numbers through GenerateDecade. In the
 * other direction, StartDate and EndDate from the parent pass through SetDecade and
 * DatesConverteDecade, which set the year, month and part back from a range. A pair of default
 * DateTimeOffset values is reported whenever no complete range can be built, and year or month
 * edits only change state until the next split or part choice.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Prescription.Implementations.Settings;
using Velranex.Prescription.Models.Language;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using MudBlazor;

namespace Velranex.Prescription.Views.Components.Report
{
    /// <summary>
    /// The markup is built by hand, so each builder call carries a fixed literal sequence number
    /// that Blazor uses to match frames between renders; the conditional fourth field keeps its own
    /// numbers whether or not it is drawn.
    /// </summary>
    public class DecadeSelect : ComponentBase
    {
        /// <summary>
        /// Read by SetDecade at initialization and on every parameter update; if either date is
        /// null, the component's own state is left as it is.
        /// </summary>
        [Parameter]
        public DateTimeOffset? StartDate { get; set; }

        [Parameter]
        public DateTimeOffset? EndDate { get; set; }

        /// <summary>
        /// Receives the first and last day at midnight with a zero offset, so the end value is the
        /// start of the last day; both values are default when no range is complete.
        /// </summary>
        [Parameter]
        public EventCallback<(DateTimeOffset, DateTimeOffset)> DecadeChanged { get; set; }

        /// <summary>
        /// Copies of the last parent range that was applied; SetDecade compares against them so
        /// that a re-render with the same range does not overwrite the user's choices. They start
        /// as default, so a default pair from the parent matches them and is not converted.
        /// </summary>
        private DateTimeOffset startDate, endDate;
        /// <summary>
        /// Every range that is reported is built from these two fields together with the chosen day
        /// numbers.
        /// </summary>
        private int reportDateMonth = DateTimeOffset.Now.Month;
        private int reportDateYear = DateTimeOffset.Now.Year;
        /// <summary>
        /// Holds a ReportDecadeType as an int; its starting value comes from configuration in
        /// OnInitialized.
        /// </summary>
        private int decadeType;
        /// <summary>
        /// Holds a ReportDecadeIntervalType as an int; 0 is the placeholder item and makes
        /// GenerateDecade return (0, 0).
        /// </summary>
        private int decadeInterval;
        /// <summary>
        /// True whenever decadeType is not MonthlyCount, and then the part select is drawn.
        /// </summary>
        bool isSelectedDecadeType = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(2);
                grid.AddAttribute(3, "xs", 12);
                grid.AddAttribute(4, "sm", 6);
                grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudNumericField<int>>(6);
                    item.AddAttribute(7, "Margin", Margin.Dense);
                    item.AddAttribute(8, "Label", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.ReportYear));
                    item.AddAttribute(9, "Variant", Variant.Outlined);
                    // If the current year is Y, the field offers Y-4 through Y, which is five
                    // years.
                    item.AddAttribute(10, "Min", DateTime.Today.Year - 4);
                    item.AddAttribute(11, "Max", DateTime.Today.Year);
                    item.AddAttribute(12, "Value", reportDateYear);
                    // This only stores the year. No new range is reported until a split or part is
                    // chosen again.
                    item.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { reportDateYear = value; }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(14);
                grid.AddAttribute(15, "xs", 12);
                grid.AddAttribute(16, "sm", 6);
                grid.AddAttribute(17, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudSelect<int>>(18);
                    item.AddAttribute(19, "Margin", Margin.Dense);
                    item.AddAttribute(20, "Label", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.ReportMonth));
                    item.AddAttribute(21, "Variant", Variant.Outlined);
                    item.AddAttribute(22, "Value", reportDateMonth);
                    item.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<int>(this, value => { reportDateMonth = value; }));
                    item.AddAttribute(24, "ChildContent", (RenderFragment)(select =>
                    {
                        // One item per Month member, whose integer value is stored. Values must be
                        // 1 to 12, because DateTime.DaysInMonth and the DateTimeOffset constructor
                        // throw for any other month.
                        foreach (Month month in Enum.GetValues(typeof(Month)))
                        {
                            select.OpenComponent<MudSelectItem<int>>(25);
                            select.AddAttribute(26, "Value", (int)month);
                            select.AddAttribute(27, "ChildContent", (RenderFragment)(content =>
                            {
                                content.AddContent(28, localization.GetEnumAsString<CoreLanguageModel, Month>(month));
                            }));
                            select.CloseComponent();
                        }
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(29);
                grid.AddAttribute(30, "xs", 12);
                grid.AddAttribute(31, "sm", 6);
                grid.AddAttribute(32, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudSelect<int>>(33);
                    item.AddAttribute(34, "Margin", Margin.Dense);
                    item.AddAttribute(35, "Label", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.SelectDecadeType));
                    item.AddAttribute(36, "Variant", Variant.Outlined);
                    item.AddAttribute(37, "Value", decadeType);
                    // A split change goes through SelectDecadeType, which reports a range at once
                    // rather than only storing the value.
                    item.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<int>(this, SelectDecadeType));
                    item.AddAttribute(39, "ChildContent", (RenderFragment)(select =>
                    {
                        select.OpenComponent<MudSelectItem<int>>(40);
                        // The placeholder value 0 also goes through SelectDecadeType when it is
                        // picked.
                        select.AddAttribute(41, "Value", 0);
                        select.AddAttribute(42, "ChildContent", (RenderFragment)(content =>
                        {
                            content.AddContent(43, localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                        }));
                        select.CloseComponent();

                        select.OpenComponent<MudSelectItem<int>>(44);
                        select.AddAttribute(45, "Value", (int)ReportDecadeType.MonthlyCount);
                        select.AddAttribute(46, "ChildContent", (RenderFragment)(content =>
                        {
                            content.AddContent(47, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Decade, "1"));
                        }));
                        select.CloseComponent();

                        select.OpenComponent<MudSelectItem<int>>(48);
                        select.AddAttribute(49, "Value", (int)ReportDecadeType.TwoPartsPerMonth);
                        select.AddAttribute(50, "ChildContent", (RenderFragment)(content =>
                        {
                            content.AddContent(51, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Decade, "2"));
                        }));
                        select.CloseComponent();

                        select.OpenComponent<MudSelectItem<int>>(52);
                        select.AddAttribute(53, "Value", (int)ReportDecadeType.FourPartsPerMonth);
                        select.AddAttribute(54, "ChildContent", (RenderFragment)(content =>
                        {
                            content.AddContent(55, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Decade, "4"));
                        }));
                        select.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                // A monthly split needs no part, because the whole month is already the range.
                if (isSelectedDecadeType)
                {
                    grid.OpenComponent<MudItem>(56);
                    grid.AddAttribute(57, "xs", 12);
                    grid.AddAttribute(58, "sm", 6);
                    grid.AddAttribute(59, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudSelect<int>>(60);
                        item.AddAttribute(61, "Margin", Margin.Dense);
                        item.AddAttribute(62, "Label", localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.SelectDecade));
                        item.AddAttribute(63, "Variant", Variant.Outlined);
                        item.AddAttribute(64, "Value", decadeInterval);
                        item.AddAttribute(65, "ValueChanged", EventCallback.Factory.Create<int>(this, SelectDecadeInterval));
                        item.AddAttribute(66, "ChildContent", (RenderFragment)(select =>
                        {
                            select.OpenComponent<MudSelectItem<int>>(67);
                            select.AddAttribute(68, "Value", 0);
                            select.AddAttribute(69, "ChildContent", (RenderFragment)(content =>
                            {
                                content.AddContent(70, localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                            }));
                            select.CloseComponent();

                            // Quarters offer all four parts, while halves offer only Two and Four.
                            // These are the values GenerateDecade accepts for halves, mapping to
                            // 1–15 and 16 to the month end.
                            if (decadeType == (int)ReportDecadeType.FourPartsPerMonth)
                            {
                                select.OpenComponent<MudSelectItem<int>>(71);
                                select.AddAttribute(72, "Value", (int)ReportDecadeIntervalType.One);
                                select.AddAttribute(73, "ChildContent", (RenderFragment)(content =>
                                {
                                    content.AddContent(74, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Interval, "1."));
                                }));
                                select.CloseComponent();
                            }

                            select.OpenComponent<MudSelectItem<int>>(75);
                            select.AddAttribute(76, "Value", (int)ReportDecadeIntervalType.Two);
                            select.AddAttribute(77, "ChildContent", (RenderFragment)(content =>
                            {
                                content.AddContent(78, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Interval, "2."));
                            }));
                            select.CloseComponent();

                            if (decadeType == (int)ReportDecadeType.FourPartsPerMonth)
                            {
                                select.OpenComponent<MudSelectItem<int>>(79);
                                select.AddAttribute(80, "Value", (int)ReportDecadeIntervalType.Three);
                                select.AddAttribute(81, "ChildContent", (RenderFragment)(content =>
                                {
                                    content.AddContent(82, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Interval, "3."));
                                }));
                                select.CloseComponent();
                            }

                            select.OpenComponent<MudSelectItem<int>>(83);
                            select.AddAttribute(84, "Value", (int)ReportDecadeIntervalType.Four);
                            select.AddAttribute(85, "ChildContent", (RenderFragment)(content =>
                            {
                                content.AddContent(86, localization.GetString<ReportLanguageModel>(x => x.DecadeSelect.Interval, "4."));
                            }));
                            select.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // The settings section is read once; its DecadeNumberPerMonth gives the starting
            // split, and 1 is used when the section or value is missing.
            var reportConfig = config.GetSection(ReportSettings.CONFIG_MDPREPORT_SECTION_NAME).Get<ReportSettings>();
            decadeType = reportConfig?.DecadeNumberPerMonth ?? 1;
            // Without both dates from the parent, SelectDecadeType reports a range from the
            // configured type and today's year and month. A range the parent has passed is kept
            // and not reported back: SetDecade only shows its year, month and part.
            if (StartDate == null || EndDate == null) SelectDecadeType(decadeType);
            else isSelectedDecadeType = decadeType != (int)ReportDecadeType.MonthlyCount;
            // This has to run after decadeType is set, because DatesConverteDecade chooses its day
            // table from decadeType.
            SetDecade();
            base.OnInitialized();
        }


        protected override void OnParametersSet()
        {
            // Because this also runs right after OnInitialized, SetDecade runs twice on the first
            // render; the second call changes nothing, because the cached dates already match.
            SetDecade();
        }

        private void SetDecade()
        {
            if (EndDate == null || StartDate == null)
            {
                return;
            }
            // DateTimeOffset.CompareTo compares UTC instants, so the same moment passed with a
            // different offset counts as unchanged.
            if (EndDate.Value.CompareTo(endDate) != 0 || StartDate.Value.CompareTo(startDate) != 0)
            {
                endDate = EndDate.Value;
                startDate = StartDate.Value;
                DatesConverteDecade(StartDate.Value, EndDate.Value);
            }
        }

        private void DatesConverteDecade(DateTimeOffset start, DateTimeOffset end)
        {

            // Month and year are taken from the start date, also when the range spans two months
            // or years. The day checks below still measure the month length from the start date. Example: 16–29 Feb 2024 in
            // halves gives Four, and 24–29 Feb 2024 in quarters also gives Four.
            reportDateMonth = start.Month;
            reportDateYear = start.Year;
            // This is the end day of the last part, for example 30 for April or 29 for a leap-year
            // February.
            int currentMonthNumberDays = DateTime.DaysInMonth(start.Year, start.Month);
            int startDay = start.Day;
            int endDay = end.Day;
            // For MonthlyCount only the year and month are set. If no pattern matches, for example
            // 1–14 in halves, decadeInterval keeps its previous value.
            if (decadeType == (int)ReportDecadeType.TwoPartsPerMonth)
            {
                if (startDay == 1 && endDay == 15)
                {
                    decadeInterval = (int)ReportDecadeIntervalType.Two;
                    return;
                }
                if (startDay == 16 && endDay == currentMonthNumberDays)
                {
                    decadeInterval = (int)ReportDecadeIntervalType.Four;
                    return;
                }
            }
            else if (decadeType == (int)ReportDecadeType.FourPartsPerMonth)
            {
                if (startDay == 1 && endDay == 7)
                {
                    decadeInterval = (int)ReportDecadeIntervalType.One;
                    return;
                }
                if (startDay == 8 && endDay == 15)
                {
                    decadeInterval = (int)ReportDecadeIntervalType.Two;
                    return;
                }
                if (startDay == 16 && endDay == 23)
                {
                    decadeInterval = (int)ReportDecadeIntervalType.Three;
                    return;
                }
                if (startDay == 24 && endDay == currentMonthNumberDays)
                {
                    decadeInterval = (int)ReportDecadeIntervalType.Four;
                    return;
                }
            }
        }

        private void SelectDecadeType(int type)
        {
            decadeType = type;
            // Any split other than monthly shows the part select, including the placeholder value
            // 0.
            isSelectedDecadeType = type != (int)ReportDecadeType.MonthlyCount;
            if (type == (int)ReportDecadeType.MonthlyCount)
            {
                // For February 2024 this gives 29, so the reported range is 1 Feb to 29 Feb.
                var decadeNumberDaysInMonth = DateTime.DaysInMonth(reportDateYear, reportDateMonth);
                var startDay = 1;
                DecadeChanged.InvokeAsync((new DateTimeOffset(reportDateYear, reportDateMonth, startDay, 0, 0, 0, TimeSpan.Zero),
                    new DateTimeOffset(reportDateYear, reportDateMonth, decadeNumberDaysInMonth, 0, 0, 0, TimeSpan.Zero)));
            }
            else
            {
                // The part is reset so the part select shows its placeholder, and the default pair
                // tells the parent that no range exists until a part is picked.
                decadeInterval = 0;
                DecadeChanged.InvokeAsync((new DateTimeOffset(), new DateTimeOffset()));
            }
        }

        private void SelectDecadeInterval(int interval)
        {
            decadeInterval = interval;
            (int start, int end) = GenerateDecade();
            // Zero comes back for the placeholder or for a part that the current split does not
            // use, such as One while in halves.
            if (start == 0 || end == 0)
            {
                DecadeChanged.InvokeAsync((new DateTimeOffset(), new DateTimeOffset()));
                return;
            }
            // Example: quarters, part Three, March of year Y gives 16 March to 23 March at 00:00
            // +00:00.
            DecadeChanged.InvokeAsync((new DateTimeOffset(reportDateYear, reportDateMonth, start, 0, 0, 0, TimeSpan.Zero),
                      new DateTimeOffset(reportDateYear, reportDateMonth, end, 0, 0, 0, TimeSpan.Zero)));
        }

        /// <summary>
        /// ucitava dekadu na osnovu odabranog tipa dekade (1/2 ili 1/4) i na osnovu odabranog intervala od moguca 4 u mjesecu
        /// </summary>
        private (int start, int end) GenerateDecade()
        {
            // Halves use only Two and Four, while quarters cover 1–7, 8–15, 16–23 and 24 to the
            // month end; for example, April in quarters with part Four gives (24, 30).
            if (decadeType == (int)ReportDecadeType.TwoPartsPerMonth)
            {
                switch (decadeInterval)
                {
                    case (int)ReportDecadeIntervalType.Two:
                        return (1, 15);
                    case (int)ReportDecadeIntervalType.Four:
                        return (16, DateTime.DaysInMonth(reportDateYear, reportDateMonth));
                    default: break;
                }
            }
            else if (decadeType == (int)ReportDecadeType.FourPartsPerMonth)
            {
                switch (decadeInterval)
                {
                    case (int)ReportDecadeIntervalType.One:
                        return (1, 7);
                    case (int)ReportDecadeIntervalType.Two:
                        return (8, 15);
                    case (int)ReportDecadeIntervalType.Three:
                        return (16, 23);
                    case (int)ReportDecadeIntervalType.Four:
                        return (24, DateTime.DaysInMonth(reportDateYear, reportDateMonth));
                }
            }
            // Reached for the placeholder, for a part outside the split, or for the monthly split,
            // which SelectDecadeType handles without this method.
            return (0, 0);
        }
        /// <summary>
        /// Supplies every label, including the month names through GetEnumAsString, each time the
        /// component renders.
        /// </summary>
        [Inject] private ILocalizationService localization { get; set; }
        [Inject] private IConfiguration config { get; set; }
    }
}
