/*
 * Drives the task pages as the admin through the rendered app: the own and all-task lists,
 * creating, completing, remarking and deleting a task, the bulk completion page and the dashboard
 * card. Buttons show icons rather than text, so Button finds one by matching every SVG path of a
 * MudBlazor icon. Status reads a task's state back through IUserTaskService to confirm what the
 * page did. Each test waits for a seeded row before clicking, because the lists load after the
 * first render.
 */
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Newtonsoft.Json.Linq;
using Velranex.Backend;
using Velranex.Core.Models.Technical.Query;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Shared;

namespace Velranex.Tests.UserTask;

/// <summary>
/// The UserTask jobs as the signed-in admin does them, against the seeded tasks
/// (seed.usertask.json): admin has tasks 1-4 (1 and 2 open manual tasks, 3 a process task in
/// progress, 4 completed), doctor has 5 and 6.
/// </summary>
public class UserTaskJobTests
{
    /// <summary>
    /// A longer wait than the tag page tests use, applied to every WaitForAssertion in this class.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Any table row, header rows included, whose text contains the title; the first match is
    /// returned.
    /// </summary>
    private static IElement Row(IRenderedComponent<Velranex.App.App> root, string title)
        => root.FindAll("tr").First(x => x.TextContent.Contains(title));

    /// <summary>The button whose icon draws the paths of the given MudBlazor icon.</summary>
    private static IElement Button(IEnumerable<IElement> buttons, string icon)
    {
        // The icon constant is SVG markup, and each d attribute value in it is one path to look
        // for.
        var paths = Regex.Matches(icon, "d=\"([^\"]+)\"").Select(x => x.Groups[1].Value).ToList();
        // A button must contain every one of the icon's paths, so a button sharing only some of
        // them is skipped.
        return buttons.First(b => paths.All(p => b.QuerySelectorAll("path").Any(x => x.GetAttribute("d") == p)));
    }

    /// <summary>
    /// Reads one task by EntryId through the service; Single fails if that id is missing.
    /// </summary>
    private static async Task<UserTaskStatus> Status(TestApp app, int id)
        => (await app.Context.Services.GetRequiredService<IUserTaskService>().Get(new QueryObject().AddFilter("EntryId", id))).Single().Status;

    [Fact]
    public async Task OwnTasksListsMyTasksWithTheirSubject()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("owntask");

        // Once the admin's manual task row appears, the same row must also name the doctor user,
        // and the doctor's own task must not appear anywhere.
        root.WaitForAssertion(() => Assert.Contains("Review lab results", Row(root, "Review lab results").TextContent), Wait);
        Assert.Contains("Doctor User", Row(root, "Review lab results").TextContent);
        Assert.DoesNotContain("Update medication list", root.Markup);
    }

    [Fact]
    public async Task AllTasksListShowsEachTasksAssignee()
    {
        await using var app = new TestApp();
        await app.SignIn();

        var root = app.Start("usertask");

        // The all-tasks list includes the doctor's task, shown with its assignee.
        root.WaitForAssertion(() => Assert.Contains("Doctor User", Row(root, "Update medication list").TextContent), Wait);
        Assert.Contains("Admin User", Row(root, "Sign discharge letters").TextContent);
    }

    [Fact]
    public async Task ANewTaskNeedsATitle()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("owntask");
        root.WaitForAssertion(() => Row(root, "Review lab results"), Wait);

        // The page's Add button opens the new-task dialog.
        Button(root.FindAll("button"), Icons.Material.Filled.Add).Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog"), Wait);
        // Saving with an empty title leaves the dialog open.
        root.FindAll(".mud-dialog button").First(x => x.TextContent.Trim() == "Save").Click();
        Assert.NotNull(root.Find(".mud-dialog"));

        // The dialog's first input is the title field.
        root.Find(".mud-dialog input").Change("Order supplies");
        root.FindAll(".mud-dialog button").First(x => x.TextContent.Trim() == "Save").Click();

        // The new task is listed as Open, and the dialog has closed.
        root.WaitForAssertion(() => Assert.Contains("Open", Row(root, "Order supplies").TextContent), Wait);
        Assert.Empty(root.FindAll(".mud-dialog"));
    }

    [Fact]
    public async Task AManualTaskIsCompletedFromItsRow()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("owntask");
        root.WaitForAssertion(() => Row(root, "Sign discharge letters"), Wait);

        // Completing task 2 swaps its CheckCircle button for Replay, and the service then reports
        // the task as Completed.
        Button(Row(root, "Sign discharge letters").QuerySelectorAll("button"), Icons.Material.Filled.CheckCircle).Click();

        root.WaitForAssertion(() => Button(Row(root, "Sign discharge letters").QuerySelectorAll("button"), Icons.Material.Filled.Replay), Wait);
        Assert.Equal(UserTaskStatus.Completed, await Status(app, 2));
    }

    [Fact]
    public async Task TheRemarkIsEditedFromItsRow()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("owntask");
        root.WaitForAssertion(() => Row(root, "Sign discharge letters"), Wait);

        // The Chat button opens the remark dialog, whose textarea takes the new remark.
        Button(Row(root, "Sign discharge letters").QuerySelectorAll("button"), Icons.Material.Filled.Chat).Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog textarea").Change("Waiting for two"), Wait);
        root.FindAll(".mud-dialog button").First(x => x.TextContent.Trim() == "Save").Click();

        root.WaitForAssertion(() => Assert.Contains("Waiting for two", Row(root, "Sign discharge letters").TextContent), Wait);
    }

    [Fact]
    public async Task ATaskIsDeletedOnlyAfterConfirmation()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("owntask");
        root.WaitForAssertion(() => Row(root, "Review lab results"), Wait);

        // The first delete is cancelled and the task stays. Only the second delete, confirmed with
        // Ok, removes it.
        Button(Row(root, "Review lab results").QuerySelectorAll("button"), Icons.Material.Filled.Delete).Click();
        root.WaitForAssertion(() => root.FindAll(".mud-dialog button").First(x => x.TextContent.Trim() == "Cancel").Click(), Wait);
        root.WaitForAssertion(() => Assert.Empty(root.FindAll(".mud-dialog")), Wait);
        Button(Row(root, "Review lab results").QuerySelectorAll("button"), Icons.Material.Filled.Delete).Click();
        root.WaitForAssertion(() => root.FindAll(".mud-dialog button").First(x => x.TextContent.Trim() == "Ok").Click(), Wait);

        root.WaitForAssertion(() => Assert.DoesNotContain("Review lab results", root.Markup), Wait);
    }

    [Fact]
    public async Task SeveralManualTasksAreCompletedAtOnce()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("bulk-user-task-execution");
        root.WaitForAssertion(() => Row(root, "Sign discharge letters"), Wait);
        // A seeded task that does not belong on the bulk page must be absent.
        Assert.DoesNotContain("Approve care plan", root.Markup);

        // Ticked again until the badge counts both: a late reload of the grid clears the selection.
        root.WaitForAssertion(() =>
        {
            foreach (var box in new[] { "Review lab results", "Sign discharge letters" }.Select(x => Row(root, x).QuerySelector("input[type=checkbox]")!))
                if (!box.HasAttribute("checked")) box.Change(true);
            // The badge shows the number of selected rows, so 2 means both boxes are ticked.
            Assert.Equal("2", root.Find(".mud-badge").TextContent.Trim());
        }, Wait);
        // The page's CheckCircle button completes the selection, after which tasks 1 and 2 report
        // Completed.
        Button(root.FindAll("button"), Icons.Material.Filled.CheckCircle).Click();

        // Completed tasks drop out of the bulk list.
        root.WaitForAssertion(() => Assert.DoesNotContain("Sign discharge letters", root.Markup), Wait);
        Assert.Equal(UserTaskStatus.Completed, await Status(app, 1));
        Assert.Equal(UserTaskStatus.Completed, await Status(app, 2));
    }

    [Fact]
    public async Task DashboardCardCountsMyInProgressTasksAndOpensMyTasks()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // A task of user 12 is not one of admin's (user 1).
        app.Backend.Services.GetRequiredService<Store>().Create("user_task", new JObject { ["Title"] = "Other", ["Status"] = "InProgress", ["UserId"] = 12 }, 12);

        var root = app.Start("index");

        // Only admin's own in-progress task counts, so user 12's task does not raise the number
        // above 1.
        root.WaitForAssertion(() => Assert.Equal("1", root.Find(".mud-card strong").TextContent), Wait);
        Assert.Contains("InProgressTasks", root.Find(".mud-card").TextContent);

        // Clicking the card navigates to the own-task page.
        root.Find(".mud-card").Click();

        root.WaitForAssertion(() => Assert.EndsWith("/owntask", app.Navigation.Uri), Wait);
    }
}
