/*
 * Checks the task service's rules against the seeded tasks: process tasks cannot be completed, a
 * batch completion that includes a disallowed task leaves the allowed one open, only completed
 * tasks reopen, and an update keeps another user's earlier change. Each test starts its own app,
 * signs in, resolves the service from the app's container and disposes the app when the test ends.
 */
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.General;
using Velranex.UserTask.Interfaces;
using Velranex.UserTask.Shared;

namespace Velranex.Tests.UserTask;

/// <summary>
/// The rules the task jobs rest on, through the registered task service and the stand-in.
/// Seeded: task 2 is admin's open manual task, 3 admin's process task in progress, 4 admin's
/// completed manual task.
/// </summary>
public class UserTaskRuleTests
{
    private static async Task<(TestApp App, IUserTaskService Tasks)> SignedIn()
    {
        var app = new TestApp();
        await app.SignIn();
        return (app, app.Context.Services.GetRequiredService<IUserTaskService>());
    }

    /// <summary>
    /// Reads a task back by its EntryId filter; Single throws unless exactly one task matches.
    /// </summary>
    private static async Task<Velranex.UserTask.Models.UserTask> Task(IUserTaskService tasks, int id)
        => (await tasks.Get(new QueryObject().AddFilter("EntryId", id))).Single();

    [Fact]
    public async Task OnlyAManualTaskCanBeCompleted()
    {
        var (app, tasks) = await SignedIn();
        await using var _ = app;
        BackendResult? refusal = null;

        // Task 3 is a process task, so completion is refused; the handler records the refusal and
        // returns a finished task so the call can return false.
        Assert.False(await tasks.ManualUserTaskComplete(3, onLogicError: r => { refusal = r; return System.Threading.Tasks.Task.CompletedTask; }));

        Assert.Equal(ApiResultType.LogicConflict, refusal?.Type);
        Assert.Equal(UserTaskStatus.InProgress, (await Task(tasks, 3)).Status);
    }

    [Fact]
    public async Task CompletingSeveralCompletesNoneWhenOneIsNotAllowed()
    {
        var (app, tasks) = await SignedIn();
        await using var _ = app;

        // Task 4 is already completed, so task 2 in the same batch must stay open.
        Assert.False(await tasks.ManualUserTaskCompleteMultiple(new List<int> { 2, 4 }, onLogicError: _ => System.Threading.Tasks.Task.CompletedTask));

        Assert.Equal(UserTaskStatus.Open, (await Task(tasks, 2)).Status);
    }

    [Fact]
    public async Task OnlyACompletedTaskCanBeReopened()
    {
        var (app, tasks) = await SignedIn();
        await using var _ = app;

        // Task 2 is open, so reopening it is refused; task 4 is completed and reopens.
        Assert.False(await tasks.UserTaskUncomplete(2, onLogicError: _ => System.Threading.Tasks.Task.CompletedTask));
        Assert.True(await tasks.UserTaskUncomplete(4));

        Assert.Equal(UserTaskStatus.Open, (await Task(tasks, 4)).Status);
    }

    [Fact]
    public async Task AnEditSendsOnlyTheFieldsTheUserChanged()
    {
        var (app, tasks) = await SignedIn();
        await using var _ = app;
        var original = await Task(tasks, 2);
        var other = await Task(tasks, 2);
        var mine = await Task(tasks, 2);
        other.Description = "Changed by someone else";
        mine.Title = "Sign two letters";

        // Both edits share the same baseline, so the second update must keep the first's
        // Description and add only its changed Title.
        await tasks.Update(2, original, other);
        var saved = await tasks.Update(2, original, mine);

        Assert.Equal("Sign two letters", saved?.Title);
        Assert.Equal("Changed by someone else", saved?.Description);
    }
}
