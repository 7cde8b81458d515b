/*
 * Shows a read-only summary of a given user list: a header, a search box once the list has more
 * than five entries, and a MudTable with sortable columns, row filtering and a pager. All sorting,
 * filtering and paging happen in memory on the Users list; nothing is queried. The searchString
 * field is the shared state. The text box writes it on every keystroke, and FilterFunc reads it
 * for each row when the table renders, so typing narrows the visible rows immediately. Users must
 * be set, because rendering reads Users.Count directly.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Core.Views.Components.CommonWizzardStep
{
    public class SummarySelectedUsersList : ComponentBase
    {
        /// <summary>
        /// Inline SVG path markup passed to the text field as its start adornment icon.
        /// </summary>
        private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

        [Inject]
        private ILocalizationService localization { get; set; }

        [Parameter]
        public string SummaryText { get; set; }

        /// <summary>
        /// Required and must be non-null: the search cell reads Users.Count, and the table takes
        /// the list as its Items.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public List<UserBaseData> Users { get; set; }


        /// <summary>
        /// Current search text. While it is null or empty, FilterFunc lets every row through.
        /// </summary>
        string searchString = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<MudItem>(2);
                gridBuilder.AddAttribute(3, "xs", 12);
                gridBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    // Without SummaryText, a localized ContentHeader is shown. Otherwise the
                    // caller's text appears as an h6 MudText.
                    if (SummaryText == null)
                    {
                        headerBuilder.OpenComponent<ContentHeader>(5);
                        headerBuilder.AddAttribute(6, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectedUsers));
                        headerBuilder.CloseComponent();
                    }
                    else
                    {
                        headerBuilder.OpenComponent<MudText>(7);
                        headerBuilder.AddAttribute(8, "Typo", Typo.h6);
                        headerBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(10, SummaryText)));
                        headerBuilder.CloseComponent();
                    }
                }));
                gridBuilder.CloseComponent();

                // MudBlazor's 12-column grid: full width on extra-small screens, half width from
                // sm and a third from md upward.
                gridBuilder.OpenComponent<MudItem>(12);
                gridBuilder.AddAttribute(13, "xs", 12);
                gridBuilder.AddAttribute(14, "sm", 6);
                gridBuilder.AddAttribute(15, "md", 4);
                gridBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(searchBuilder =>
                {
                    // The search box appears only above five users. For example, 5 users show no
                    // box, while 6 do.
                    if (Users.Count > 5)
                    {
                        searchBuilder.OpenComponent<MudTextField<string>>(17);
                        searchBuilder.AddAttribute(18, "Placeholder", "Search");
                        searchBuilder.AddAttribute(19, "Variant", Variant.Outlined);
                        searchBuilder.AddAttribute(20, "Margin", Margin.Dense);
                        searchBuilder.AddAttribute(21, "Adornment", Adornment.Start);
                        searchBuilder.AddAttribute(22, "AdornmentIcon", SearchIcon);
                        searchBuilder.AddAttribute(23, "IconSize", Size.Medium);
                        searchBuilder.AddAttribute(24, "Class", "mt-0");
                        searchBuilder.AddAttribute(25, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { }));
                        // Immediate makes the field raise ValueChanged on each keystroke rather
                        // than on blur.
                        searchBuilder.AddAttribute(26, "Immediate", true);
                        searchBuilder.AddAttribute(27, "Value", searchString);
                        // The callback is created with this as receiver, so after searchString is
                        // assigned, the component re-renders and the table re-applies FilterFunc.
                        searchBuilder.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString = value));
                        searchBuilder.CloseComponent();
                    }
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTable<UserBaseData>>(30);
            builder.AddAttribute(31, "Items", Users);
            builder.AddAttribute(32, "Hover", true);
            builder.AddAttribute(33, "Dense", true);
            builder.AddAttribute(34, "Elevation", 0);
            // MudTable calls FilterFunc once per item in Users to decide which rows take part in
            // sorting and paging.
            builder.AddAttribute(35, "Filter", new Func<UserBaseData, bool>(FilterFunc));
            builder.AddAttribute(36, "HeaderContent", (RenderFragment)(headBuilder =>
            {
                headBuilder.OpenComponent<MudTh>(37);
                headBuilder.AddAttribute(38, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<UserBaseData>>(39);
                    // Each SortBy selector lets MudTable sort the in-memory rows by that key when
                    // its header label is clicked.
                    thBuilder.AddAttribute(40, "SortBy", new Func<UserBaseData, object>(x => x.EntryId));
                    thBuilder.AddAttribute(41, "ChildContent", (RenderFragment)(labelBuilder =>
                        labelBuilder.AddContent(42, localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserId))));
                    thBuilder.CloseComponent();
                }));
                headBuilder.CloseComponent();

                headBuilder.OpenComponent<MudTh>(44);
                headBuilder.AddAttribute(45, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<UserBaseData>>(46);
                    thBuilder.AddAttribute(47, "SortBy", new Func<UserBaseData, object>(x => x.PersonName));
                    thBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(labelBuilder =>
                        labelBuilder.AddContent(49, localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserName))));
                    thBuilder.CloseComponent();
                }));
                headBuilder.CloseComponent();

                headBuilder.OpenComponent<MudTh>(51);
                headBuilder.AddAttribute(52, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<UserBaseData>>(53);
                    // A null Contact yields a null sort key instead of throwing.
                    thBuilder.AddAttribute(54, "SortBy", new Func<UserBaseData, object>(x => x.Contact?.Email));
                    thBuilder.AddAttribute(55, "ChildContent", (RenderFragment)(labelBuilder =>
                        labelBuilder.AddContent(56, localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserMailAddress))));
                    thBuilder.CloseComponent();
                }));
                headBuilder.CloseComponent();

                headBuilder.OpenComponent<MudTh>(58);
                headBuilder.AddAttribute(59, "ChildContent", (RenderFragment)(thBuilder =>
                {
                    thBuilder.OpenComponent<MudTableSortLabel<UserBaseData>>(60);
                    // GetValueOrDefault turns a missing birth date into DateTime's default value,
                    // the earliest possible date, so users without one sort first in ascending
                    // order.
                    thBuilder.AddAttribute(61, "SortBy", new Func<UserBaseData, object>(x => x.DateOfBirth.GetValueOrDefault()));
                    thBuilder.AddAttribute(62, "ChildContent", (RenderFragment)(labelBuilder =>
                        labelBuilder.AddContent(63, localization.GetString<CoreLanguageModel>(x => x.CommonWizardStep.SelectUserListData.UserBirthOfDate))));
                    thBuilder.CloseComponent();
                }));
                headBuilder.CloseComponent();
            }));
            builder.AddAttribute(64, "RowTemplate", (RenderFragment<UserBaseData>)(user => rowBuilder =>
            {
                rowBuilder.OpenComponent<MudTd>(65);
                // DataLabel is the caption MudTable shows beside each cell when it stacks rows on
                // narrow screens.
                rowBuilder.AddAttribute(66, "DataLabel", "Id");
                rowBuilder.AddAttribute(67, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(68, user.EntryId)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(70);
                rowBuilder.AddAttribute(71, "DataLabel", "Name");
                rowBuilder.AddAttribute(72, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(73, user.PersonName)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(75);
                rowBuilder.AddAttribute(76, "DataLabel", "Email");
                rowBuilder.AddAttribute(77, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(78, user.Contact?.Email)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<MudTd>(80);
                rowBuilder.AddAttribute(81, "DataLabel", "BirthDate");
                // ToShortDateString formats the date with the current culture, and a missing date
                // leaves the cell empty.
                rowBuilder.AddAttribute(82, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(83, user.DateOfBirth?.ToShortDateString())));
                rowBuilder.CloseComponent();
            }));
            builder.AddAttribute(84, "PagerContent", (RenderFragment)(pagerBuilder =>
            {
                pagerBuilder.OpenComponent<MudTablePager>(85);
                // The pager fills in the placeholders. For example, the second page of 35 rows at
                // 10 per page reads "11-20 / 35". With the rows-per-page selector hidden, the
                // table's default page size is used.
                pagerBuilder.AddAttribute(86, "InfoFormat", "{first_item}-{last_item} / {all_items}");
                pagerBuilder.AddAttribute(87, "HideRowsPerPage", true);
                pagerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Matches case-insensitively against one string that joins EntryId, PersonName and email
        /// with spaces. For example, EntryId 42, name "Ann Lee" and no contact give "42 ann lee ",
        /// so a search for "LEE" matches. Because the fields are joined, a search such as "2 ann"
        /// can also match across field boundaries.
        /// </summary>
        private bool FilterFunc(UserBaseData user)
        {
            if (string.IsNullOrEmpty(searchString))
            {
                return true;
            }

            // ToLower uses the current culture on both sides, so the comparison follows that
            // culture's casing rules.
            if ($"{user.EntryId} {user.PersonName} {user.Contact?.Email}".ToLower().Contains(searchString.ToLower()))
            {
                return true;
            }

            return false;
        }
    }
}
