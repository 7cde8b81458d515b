/*
 * Shows a users section: a header, a user selector with an add button, and a table of
 * SelectedUsers with a delete button on each row. A pick from the selector is held in selectedUser
 * until the add button appends it to SelectedUsers. Adding and removing change the list in place
 * and then pass that same list to SelectedUsersChanged. OnParametersSet swaps a null SelectedUsers
 * for an empty list, so the table and both handlers always have a list to work on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.User;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Views.ViewLogic;
using MudBlazor;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Components.User;
using static MudBlazor.Icons.Material;
using Velranex.Core.Models.UI;

namespace Velranex.Core.Views.Components.CommonWizzardStep;

public class CustomUserList : UiElement
{
    [Parameter]
    public EventCallback<List<UserBaseData>> SelectedUsersChanged { get; set; }
    [Parameter]
    public List<UserBaseData> SelectedUsers { get; set; }
    [Parameter]
    public List<UserDisplayProperty> UserSearchDisplayProperties { get; set; }

    [Inject]
    private PopupService popupService { get; set; }
    [Inject]
    private IUserService userService { get; set; }
    [Inject]
    private ILocalizationService localization { get; set; }

    /// <summary>
    /// The user picked in the selector but not yet added; it is bound back into
    /// VelranexUserSelector and cleared after an add or when the pick is already in the list.
    /// </summary>
    private UserBaseData selectedUser;

    /// <summary>
    /// Reads the Users section of CoreUiSettingsModel; the null-conditional gives null when the
    /// settings are missing.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector => CreateUiSettingsSelector<CoreUiSettingsModel>(x => x?.Users);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Out of scope, nothing is rendered: neither the selector nor the table.
        if (!RenderInCurrentScope)
        {
            return;
        }

        // Blazor diffs by these sequence numbers, so each source position keeps a fixed number:
        // the grid uses 0 to 28, the table 29 to 39, the header 40 to 54 and the rows 60 to 85.
        // New attributes need numbers not already taken.
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(2);
            grid.AddAttribute(3, "xs", 12);
            grid.AddAttribute(4, "ChildContent", (RenderFragment)(headerItem =>
            {
                headerItem.OpenComponent<ContentHeader>(5);
                headerItem.AddAttribute(6, "HeaderText", localization.GetString<CoreLanguageModel>(x => x.Pages.Users.Title));
                headerItem.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(7);
            grid.AddAttribute(8, "xs", 12);
            grid.AddAttribute(9, "sm", 6);
            grid.AddAttribute(10, "md", 4);
            grid.AddAttribute(11, "ChildContent", (RenderFragment)(selectorItem =>
            {
                selectorItem.OpenComponent<MudStack>(12);
                selectorItem.AddAttribute(13, "Row", true);
                selectorItem.AddAttribute(14, "AlignItems", (AlignItems?)AlignItems.Center);
                selectorItem.AddAttribute(15, "ChildContent", (RenderFragment)(stack =>
                {
                    stack.OpenComponent<VelranexUserSelector>(16);
                    stack.AddAttribute(17, "Class", "flex-1 d-flex");
                    stack.AddAttribute(18, "Placeholder", localization.GetString<CoreLanguageModel>(x => x.General.PleaseSelect));
                    stack.AddAttribute(19, "UserSearchDisplayProperties", UserSearchDisplayProperties);
                    stack.AddAttribute(20, "SelectedUser", selectedUser);
                    // Only stores the pick; the list changes when the add button is clicked.
                    stack.AddAttribute(21, "SelectedUserChanged", EventCallback.Factory.Create<UserBaseData>(this, value => selectedUser = value));
                    stack.CloseComponent();

                    stack.OpenComponent<MudIconButton>(22);
                    stack.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddUser));
                    stack.AddAttribute(24, "Color", Color.Tertiary);
                    stack.AddAttribute(25, "Size", Size.Medium);
                    stack.AddAttribute(26, "DropShadow", false);
                    stack.AddAttribute(27, "Variant", Variant.Filled);
                    stack.AddAttribute(28, "Icon", Filled.Add);
                    stack.CloseComponent();
                }));
                selectorItem.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();

        // Five header cells, in the same order as the five cells of rowTemplate.
        RenderFragment headerContent = header =>
        {
            header.OpenComponent<MudTh>(40);
            header.AddAttribute(41, "ChildContent", (RenderFragment)(cell => cell.AddContent(42, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Name))));
            header.CloseComponent();

            header.OpenComponent<MudTh>(43);
            header.AddAttribute(44, "ChildContent", (RenderFragment)(cell => cell.AddContent(45, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email))));
            header.CloseComponent();

            header.OpenComponent<MudTh>(46);
            header.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.BirthDate))));
            header.CloseComponent();

            header.OpenComponent<MudTh>(49);
            header.AddAttribute(50, "ChildContent", (RenderFragment)(cell => cell.AddContent(51, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.SsnNumber))));
            header.CloseComponent();

            header.OpenComponent<MudTh>(52);
            header.AddAttribute(53, "ChildContent", (RenderFragment)(cell => cell.AddContent(54, localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.Actions))));
            header.CloseComponent();
        };

        // Each cell's DataLabel repeats its header text, which MudTable shows beside the value
        // when rows stack below the Sm breakpoint.
        RenderFragment<UserBaseData> rowTemplate = user => row =>
        {
            row.OpenComponent<MudTd>(60);
            row.AddAttribute(61, "DataLabel", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Name));
            row.AddAttribute(62, "ChildContent", (RenderFragment)(cell => cell.AddContent(63, user.PersonName)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(64);
            row.AddAttribute(65, "DataLabel", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.Email));
            // With no Contact the cell stays empty instead of throwing.
            row.AddAttribute(66, "ChildContent", (RenderFragment)(cell => cell.AddContent(67, user.Contact?.Email)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(68);
            row.AddAttribute(69, "DataLabel", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.BirthDate));
            // Boxed so the object overload of AddContent is used, which shows the value's ToString
            // text.
            row.AddAttribute(70, "ChildContent", (RenderFragment)(cell => cell.AddContent(71, (object)user.DateOfBirth)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(72);
            row.AddAttribute(73, "DataLabel", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.SsnNumber));
            row.AddAttribute(74, "ChildContent", (RenderFragment)(cell => cell.AddContent(75, user.Ssn)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(76);
            row.AddAttribute(77, "DataLabel", localization.GetString<CoreLanguageModel>(x => x.Pages.Profile.PersonalProfile.Actions));
            row.AddAttribute(78, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIconButton>(79);
                cell.AddAttribute(80, "Icon", Filled.Delete);
                cell.AddAttribute(81, "Size", Size.Small);
                cell.AddAttribute(82, "Color", Color.Error);
                cell.AddAttribute(83, "Variant", Variant.Outlined);
                cell.AddAttribute(84, "DropShadow", false);
                // The lambda captures this row's user, so the button removes exactly the item of
                // its row.
                cell.AddAttribute(85, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveUser(user)));
                cell.CloseComponent();
            }));
            row.CloseComponent();
        };

        builder.OpenComponent<MudTable<UserBaseData>>(29);
        builder.AddAttribute(30, "Hover", true);
        builder.AddAttribute(31, "Elevation", 0);
        builder.AddAttribute(32, "Dense", true);
        // The table gets the list itself, so adds and removes show on the next render without
        // copying.
        builder.AddAttribute(33, "Items", SelectedUsers);
        builder.AddAttribute(34, "Striped", true);
        builder.AddAttribute(35, "Class", "my-5");
        builder.AddAttribute(36, "Bordered", false);
        builder.AddAttribute(37, "Breakpoint", Breakpoint.Sm);
        builder.AddAttribute(38, "HeaderContent", headerContent);
        builder.AddAttribute(39, "RowTemplate", rowTemplate);
        builder.CloseComponent();
    }

    protected override void OnParametersSet()
    {
        // The empty list is new and is not the parent's; the parent receives it only once an add
        // or remove raises SelectedUsersChanged.
        SelectedUsers ??= new List<UserBaseData>();

        base.OnParametersSet();
    }

    private void AddUser()
    {
        if (SelectedUsers != null)
        {
            //Check if SelectedUser is element in list => UN-select existing user
            if (SelectedUsers.Where(x => x.EntryId == selectedUser?.EntryId).Any())
            {
                // Entries are matched by EntryId, so a pick already listed is dropped instead of
                // added. For example, with EntryId 7 in the list, picking 7 again clears the pick
                // and the list keeps one item.
                selectedUser = null;
            }

            if (selectedUser != null)
            {
                // Appends to the caller's list in place.
                SelectedUsers.Add(selectedUser);
                // Passes the same list instance back, so the parent sees the changed list through
                // its own reference.
                SelectedUsersChanged.InvokeAsync(SelectedUsers);
                // SelectedUser is bound to this field, so the selector shows empty on the next
                // render, ready for another pick.
                selectedUser = null;
            }
        }

    }

    private void RemoveUser(UserBaseData user)
    {
        if (SelectedUsers != null)
        {
            // Removes the first element equal to user, which is found because the row template
            // took user from this list. SelectedUsersChanged is raised either way.
            SelectedUsers.Remove(user);
            SelectedUsersChanged.InvokeAsync(SelectedUsers);
        }
    }
}
