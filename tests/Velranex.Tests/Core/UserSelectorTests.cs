/*
 * Renders the user selector on its own, wrapped in a popover provider and a cascaded EventManager,
 * and checks its two-way binding. The preset id 1 must show as the admin's display text. Picking a
 * search hit for doc must then write id 2 back through SelectedUserIdChanged.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Components.User;

namespace Velranex.Tests.Core;

/// <summary>
/// The user selector searching the stand-in's users as a signed-in user.
/// </summary>
public class UserSelectorTests
{
    [Fact]
    public async Task ShowsTheGivenUserAndSelectsAFoundOne()
    {
        await using var app = new TestApp();
        await app.SignIn();
        int? selectedId = 1;

        var selector = app.Context.Render(builder =>
        {
            // MudBlazor renders popover content through MudPopoverProvider, so the dropdown items
            // searched for below need it in the tree.
            builder.OpenComponent<MudPopoverProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<CascadingValue<EventManager>>(1);
            builder.AddAttribute(2, "Value", new EventManager());
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<VelranexUserSelector>(4);
                content.AddAttribute(5, "Label", "User");
                content.AddAttribute(6, "SelectedUserId", selectedId);
                // The callback is the only way the test learns the selection; it overwrites the
                // captured local that the last assertion reads.
                content.AddAttribute(7, "SelectedUserIdChanged", EventCallback.Factory.Create<int?>(this, id => selectedId = id));
                content.AddAttribute(8, "UserSearchDisplayProperties", new List<UserDisplayProperty> { UserDisplayProperty.PersonName, UserDisplayProperty.Username });
                content.CloseComponent();
            }));
            builder.CloseComponent();
        });

        // The display text joins the requested properties in list order with a comma, so
        // PersonName then Username gives "Admin User, admin".
        selector.WaitForAssertion(() => Assert.Equal("Admin User, admin", selector.Find("input").GetAttribute("value")), TimeSpan.FromSeconds(10));

        selector.Find("input").Input("doc");
        // Single both picks the item and asserts there is exactly one match. The click sits inside
        // WaitForAssertion because the search results appear only after the input is processed.
        selector.WaitForAssertion(() => selector.FindAll(".mud-list-item").Single(x => x.TextContent.Contains("Doctor User, doctor")).Click(), TimeSpan.FromSeconds(10));

        selector.WaitForAssertion(() => Assert.Equal(2, selectedId));
    }
}
