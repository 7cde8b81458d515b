/*
 * Drives the rendered app through bunit as the signed-in admin: each test builds its own TestApp,
 * opens one page by route, clicks and types through MudBlazor's markup, then checks the result
 * both on the page and through the registered Communication services. Because the pages render
 * asynchronously, most lookups sit inside WaitForAssertion, which retries after each render until
 * the lookup passes or Wait runs out. Service reads that can lag behind a click go through
 * Eventually instead. The private helpers at the end find rows, dialog buttons, labelled inputs,
 * wizard steps and select items by CSS selector and visible text.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.VideoCall;
using Velranex.Communication.Shared;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Tests.Communication;

/// <summary>
/// The Communication jobs as a signed-in admin does them on the pages, against the seeded
/// templates ("Appointment reminder" with a text and a drop-down manual parameter, "Welcome"),
/// query templates and video call room (seed.communication.json).
/// </summary>
public class CommunicationJobTests
{
    /// <summary>
    /// Upper bound for every WaitForAssertion here; a test that never finds its element fails after
    /// ten seconds instead of hanging.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task TemplateIsCreatedWithItsEmailPart()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("template-manager");
        root.WaitForAssertion(() => Assert.Contains("Welcome", root.Find("tbody").TextContent), Wait);

        root.Find(".px-4.pt-2 button").Click();
        // The name input exists only once the dialog has rendered, so the Change is retried until
        // it finds the input.
        root.WaitForAssertion(() => root.Find(".mud-dialog input[required]").Change("Flu shot reminder"), Wait);
        // Ticks the dialog's first checkbox; the assertions below expect an email part and no SMS
        // part, and the Subject field is looked up only after this change.
        root.Find(".mud-dialog input[type=checkbox]").Change(true);
        root.WaitForAssertion(() => Field(root, "Subject").Change("Flu shots are here"), Wait);
        DialogButton(root, "Save").Click();

        root.WaitForAssertion(() => Assert.Contains("Flu shot reminder", root.Find("tbody").TextContent), Wait);
        // The seed holds two templates, so the new one is read back by id 3; its English subject
        // and its missing SMS part show what the dialog saved.
        var stored = await Templates(app).GetNotificationTemplateById(3);
        Assert.Equal("Flu shots are here", stored.EmailTemplate.Subject["en"]);
        Assert.Null(stored.SmsTemplate);
    }

    [Fact]
    public async Task TemplateIsRenamedAndDeletedAfterConfirmation()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("template-manager");

        // Row matches by substring, so this click lands on the first row containing Welcome; its
        // info-outlined button opens the dialog whose name input is changed next.
        root.WaitForAssertion(() => Row(root, "Welcome").QuerySelector(".mud-button-outlined-info")!.Click(), Wait);
        root.WaitForAssertion(() => root.Find(".mud-dialog input[required]").Change("Welcome aboard"), Wait);
        DialogButton(root, "Save").Click();
        // The renamed row is found by its new name, its error-outlined button asks for deletion,
        // and the Ok in the confirmation dialog deletes it.
        root.WaitForAssertion(() => Row(root, "Welcome aboard").QuerySelector(".mud-button-outlined-error")!.Click(), Wait);
        root.WaitForAssertion(() => DialogButton(root, "Ok").Click(), Wait);

        root.WaitForAssertion(() => Assert.DoesNotContain("Welcome", root.Find("tbody").TextContent), Wait);
        // One of the two seeded templates remains.
        Assert.Single(await Templates(app).GetNotificationTemplates());
    }

    [Fact]
    public async Task TemplateIsViewedReadOnly()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("template-manager");

        // The success-outlined button opens the dialog in view mode, which the test checks through
        // a disabled name input that holds the stored name.
        root.WaitForAssertion(() => Row(root, "Welcome").QuerySelector(".mud-button-outlined-success")!.Click(), Wait);

        root.WaitForAssertion(() => Assert.Equal("Welcome", root.Find(".mud-dialog input[required]").GetAttribute("value")), Wait);
        Assert.True(root.Find(".mud-dialog input[required]").HasAttribute("disabled"));
    }

    [Fact]
    public async Task TemplateIsSentToAUserAndAnExternalContactWithTheManualValues()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("send-notifications");

        // Typing into the autocomplete opens a popover list; the Doctor User item is picked there
        // and then added with the tertiary button beside the autocomplete.
        root.WaitForAssertion(() => root.Find(".mud-autocomplete input").Input("doc"), Wait);
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Contains("Doctor User")).Click(), Wait);
        root.WaitForAssertion(() => root.Find(".mud-autocomplete").ParentElement!.QuerySelector("button.mud-button-filled-tertiary")!.Click(), Wait);
        root.WaitForAssertion(() => Assert.Contains("Doctor User", root.Find("tbody").TextContent), Wait);
        // The last tertiary button on the page adds an external contact, whose address is entered
        // in the dialog that opens.
        root.WaitForAssertion(() => root.FindAll("button.mud-button-filled-tertiary").Last().Click(), Wait);
        root.WaitForAssertion(() => root.Find(".mud-dialog input").Input("guest@example.com"), Wait);
        DialogButton(root, "Ok").Click();
        Next(root);
        root.WaitForAssertion(() => Row(root, "Appointment reminder").Click(), Wait);
        Next(root);
        // Manual parameter fields are found by their full label text; the typed date and the
        // picked place fill the template's two manual parameters.
        root.WaitForAssertion(() => Field(root, "Date - Date and time").Input("2025-03-01 10:00"), Wait);
        Pick(root, "Place - Place", "main building");
        Next(root);
        root.WaitForAssertion(() => root.FindAll("button").Last(x => x.TextContent.Trim() == "Send").Click(), Wait);

        var service = Notifications(app);
        // The notifications may be stored after the click has been handled, so the service is
        // polled until both are there, one for the user and one for the external contact.
        var sent = await Eventually(() => service.GetSentNotifications(), x => x.Count == 2);
        Assert.Equal(2, sent.Count);
        // The target type tells the two notifications apart; the user one is expected to go to
        // user 2, the Doctor User picked above, with the entered date and place in its email text.
        var toUser = (await service.GetSentNotificationPartsForSentNotification(sent.Single(x => x.NotificationTargetType == NotificationTargetType.User).EntryId)).Single();
        Assert.Equal(2, toUser.UserId);
        Assert.Contains("2025-03-01 10:00 in the main building", toUser.Email.TextContent);
        var toGuest = (await service.GetSentNotificationPartsForSentNotification(sent.Single(x => x.NotificationTargetType == NotificationTargetType.External).EntryId)).Single();
        Assert.Equal("guest@example.com", toGuest.Email.RecipientEmailAddress);
        // The external contact was given only an email address, so no SMS part is expected.
        Assert.Null(toGuest.Sms);
    }

    [Fact]
    public async Task MassSendGoesToTheUsersTheQueryMatches()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("mass-notification-send");

        // The first AddFilter button without the disabled attribute is clicked; while none is
        // enabled, First throws and the retry goes on.
        root.WaitForAssertion(() => root.FindAll("button").First(x => x.TextContent.Trim() == "AddFilter" && !x.HasAttribute("disabled")).Click(), Wait);
        // Chooses the Has role filter with the role R_Doctor, so the next step's preview should
        // list Doctor User.
        Pick(root, "Filter", "Has role", "");
        root.WaitForAssertion(() => Field(root, "Value").Change("R_Doctor"), Wait);
        Next(root);
        root.WaitForAssertion(() => Assert.Contains("Doctor User", root.Find("tbody").TextContent), Wait);
        Next(root);
        root.WaitForAssertion(() => Row(root, "Welcome").Click(), Wait);
        Next(root);
        root.WaitForAssertion(() => root.FindAll("button").Last(x => x.TextContent.Trim() == "Send").Click(), Wait);

        var service = Notifications(app);
        // A mass send is stored as one Bulk notification; its only part goes to user 2, which
        // shows that the query matched Doctor User alone.
        var sent = (await Eventually(() => service.GetSentNotifications(), x => x.Count > 0)).Single();
        Assert.Equal(NotificationTargetType.Bulk, sent.NotificationTargetType);
        Assert.Equal(2, (await service.GetSentNotificationPartsForSentNotification(sent.EntryId)).Single().UserId);
    }

    [Fact]
    public async Task SentNotificationShowsItsPartsAndTheEmailPreview()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // The notification is sent through the service before the page opens, so the list shows it
        // on first load.
        await Notifications(app).SendNotificationTemplateToUsers(new SendTemplateNotification { RecipientIds = new() { 2 }, TemplateId = 2 });
        var root = app.Start("sent-notification");

        // Expanding the row shows its parts in a nested table, hence the tbody tbody selectors.
        root.WaitForAssertion(() => root.Find(".velranex-row-details").Click(), Wait);
        root.WaitForAssertion(() => Assert.Contains("Doctor User", root.Find("tbody tbody").TextContent), Wait);
        // The outlined button in the part row opens the email preview dialog, which should hold
        // the template text and the recipient address.
        root.Find("tbody tbody tr button.mud-button-outlined").Click();

        root.WaitForAssertion(() => Assert.Contains("Welcome to Velranex", root.Find(".mud-dialog").TextContent), Wait);
        Assert.Contains("doctor@", root.Find(".mud-dialog").TextContent);
    }

    [Fact]
    public async Task SentNotificationIsResentToItsUnreadRecipients()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var service = Notifications(app);
        var sent = await service.SendNotificationTemplateToUsers(new SendTemplateNotification { RecipientIds = new() { 2 }, TemplateId = 2 });
        var root = app.Start("sent-notification");

        // The info-outlined button opens the resend dialog and its second checkbox is ticked; the
        // extra part counted below shows that the unread recipient, user 2, was sent the
        // notification again.
        root.WaitForAssertion(() => root.Find("tbody button.mud-button-outlined-info").Click(), Wait);
        root.WaitForAssertion(() => root.FindAll(".mud-dialog input[type=checkbox]")[1].Change(true), Wait);
        DialogButton(root, "Send").Click();

        root.WaitForAssertion(() => Assert.Empty(root.FindAll(".mud-dialog")), Wait);
        Assert.Equal(2, (await service.GetSentNotificationPartsForSentNotification(sent.EntryId)).Count);
    }

    [Fact]
    public async Task IncomingNotificationIsSeenWhenOpenedAndAllAreMarkedRead()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var service = Notifications(app);
        // Two notifications go to user 1, the signed-in admin, so opening one of them must leave
        // exactly one of the two parts seen.
        await service.SendNotificationTemplateToUsers(new SendTemplateNotification { RecipientIds = new() { 1 }, TemplateId = 2 });
        await service.SendNotificationTemplateToUsers(new SendTemplateNotification { RecipientIds = new() { 1 }, TemplateId = 2 });
        var root = app.Start("incoming-notification");

        // Opening the last row's details shows the message in tabs and marks that part seen.
        root.WaitForAssertion(() => root.FindAll(".velranex-row-details").Last().Click(), Wait);
        root.WaitForAssertion(() => Assert.Contains("Welcome! Your account is ready.", root.Find(".mud-tabs").TextContent), Wait);
        // The parts are polled until one is seen, then Assert.Single checks that no more than one
        // is.
        Assert.Single(await Eventually(() => OwnParts(service), x => x.Any(p => p.Seen)), x => x.Seen);

        // After MarkAllAsRead, no row may still read UnRead and every own part must be seen.
        root.FindAll("button").First(x => x.TextContent.Trim() == "MarkAllAsRead").Click();
        root.WaitForAssertion(() => Assert.DoesNotContain("UnRead", root.Find("tbody").TextContent), Wait);
        Assert.All(await OwnParts(service), x => Assert.True(x.Seen));
    }

    /// <summary>
    /// The room is created through the service: MudBlazor's masked date inputs take keys only
    /// through JavaScript, which bunit does not run. The form then edits it on the page.
    /// </summary>
    [Fact]
    public async Task VideoCallRoomIsCreatedWithItsCreatorAsHostAndEditedInTheForm()
    {
        await using var app = new TestApp();
        await app.SignIn();
        // The room is created through the service, and its only participant is expected to be the
        // signed-in Admin User.
        var rooms = app.Context.Services.GetRequiredService<IVideoCallRoomService>();
        var created = await rooms.Create(new VideoCallRoom
        {
            Name = new() { ["en"] = "Case review" },
            Description = new() { ["en"] = "" },
            MaxParticipantCount = 2,
            StartTimestamp = new DateTime(2030, 1, 2, 10, 0, 0),
            EndTimestamp = new DateTime(2030, 1, 2, 11, 0, 0)
        });
        Assert.Equal("Admin User", (await rooms.GetById(created!.EntryId, true))!.Participants.Single().UserData.PersonName);
        var root = app.Start("video-call-room-list");

        root.WaitForAssertion(() => Assert.Contains("Case review", root.Find("tbody").TextContent), Wait);
        Row(root, "Case review").QuerySelector(".mud-button-outlined-info")!.Click();
        root.WaitForAssertion(() => root.Find(".mud-dialog input[required]").Change("Case conference"), Wait);
        Field(root, "MaxParticipantCount").Change("5");
        DialogButton(root, "Save").Click();

        root.WaitForAssertion(() => Assert.Contains("Case conference", root.Find("tbody").TextContent), Wait);
        // The re-read room keeps its new capacity, its untouched start time and its single
        // participant, so the form changed only what was edited.
        var room = await rooms.GetById(created.EntryId, false);
        Assert.Equal(5, room!.MaxParticipantCount);
        Assert.Equal(new DateTime(2030, 1, 2, 10, 0, 0), room.StartTimestamp);
        Assert.Single(room.Participants);
    }

    [Fact]
    public async Task ParticipantIsRemovedFromTheRoomDetailsAfterConfirmation()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var root = app.Start("video-call-room-list");

        root.WaitForAssertion(() => root.Find(".velranex-row-details").Click(), Wait);
        root.WaitForAssertion(() => Assert.Contains("Doctor User", root.Find("tbody tbody").TextContent), Wait);
        // The last remove button in the participant table is taken to be Doctor User's; after
        // confirming, only user 1 is expected to be left in room 1.
        root.FindAll("tbody tbody button.mud-button-filled-error").Last().Click();
        root.WaitForAssertion(() => DialogButton(root, "Ok").Click(), Wait);

        root.WaitForAssertion(() => Assert.DoesNotContain("Doctor User", root.Find("tbody tbody").TextContent), Wait);
        var room = await app.Context.Services.GetRequiredService<IVideoCallRoomService>().GetById(1, false);
        Assert.Equal(1, room!.Participants.Single().UserId);
    }

    [Fact]
    public async Task RoomIsDeletedAfterConfirmation()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var rooms = app.Context.Services.GetRequiredService<IVideoCallRoomService>();
        await rooms.Create(new VideoCallRoom { Name = new() { ["en"] = "Case review" }, Description = new() { ["en"] = "" }, MaxParticipantCount = 2, StartTimestamp = new DateTime(2030, 1, 2, 10, 0, 0), EndTimestamp = new DateTime(2030, 1, 2, 11, 0, 0) });
        var root = app.Start("video-call-room-list");

        root.WaitForAssertion(() => Row(root, "Case review").QuerySelector(".mud-button-outlined-error")!.Click(), Wait);
        root.WaitForAssertion(() => DialogButton(root, "Ok").Click(), Wait);

        root.WaitForAssertion(() => Assert.DoesNotContain("Case review", root.Find("tbody").TextContent), Wait);
        // Only the seeded room remains after the new one is deleted.
        Assert.Equal(1L, await rooms.GetCount(QueryObject.CreateNew()));
    }

    [Fact]
    public async Task JoiningARunningCallShowsTheRoomPageInTheFrame()
    {
        await using var app = new TestApp();
        await app.SignIn();

        // RoomId goes in the query string; the page is expected to show the room in an iframe
        // whose src is a data: URL.
        var root = app.Start("video-call?RoomId=1");

        root.WaitForAssertion(() => Assert.StartsWith("data:text/html", root.Find("iframe").GetAttribute("src")), Wait);
        // Unescaping lets the room name be searched as plain text; UnescapeDataString leaves '+'
        // as it is, so the display name is matched as Admin+User, and the trailing '&' checks that
        // the value ends there.
        var src = Uri.UnescapeDataString(root.Find("iframe").GetAttribute("src")!);
        Assert.Contains("Weekly consultation", src);
        Assert.Contains("displayName=Admin+User&", src);
    }

    private static INotificationService Notifications(TestApp app) => app.Context.Services.GetRequiredService<INotificationService>();

    private static INotificationTemplateService Templates(TestApp app) => app.Context.Services.GetRequiredService<INotificationTemplateService>();

    private static Task<List<SentNotificationPart>> OwnParts(INotificationService service)
        => service.GetSentNotificationParts(QueryObject.CreateNew().AddFilter("UserId", 1));

    /// <summary>Reads until the value is done (at most 10 s); the last value read is returned.</summary>
    private static async Task<T> Eventually<T>(Func<Task<T>> read, Func<T, bool> done)
    {
        // The first read is immediate and up to 50 more follow 200 ms apart; a value that never
        // becomes done still reaches the caller, whose assertion then fails on the real data.
        var value = await read();
        for (var i = 0; i < 50 && !done(value); i++)
        {
            await Task.Delay(200);
            value = await read();
        }
        return value;
    }

    /// <summary>
    /// Takes the first row whose text contains the given text anywhere, rows of nested tables
    /// included, so 'Welcome' also matches 'Welcome aboard'.
    /// </summary>
    private static IElement Row(IRenderedComponent<Velranex.App.App> root, string text)
        => root.FindAll("tbody tr").First(x => x.TextContent.Contains(text));

    private static IElement DialogButton(IRenderedComponent<Velranex.App.App> root, string text)
        => root.FindAll(".mud-dialog button").Last(x => x.TextContent.Trim() == text);

    /// <summary>
    /// The label must equal the given text exactly once trimmed; when no control matches yet, First
    /// throws and a surrounding WaitForAssertion retries.
    /// </summary>
    private static IElement Field(IRenderedComponent<Velranex.App.App> root, string label)
        => root.FindAll(".mud-input-control").First(x => x.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input")!;

    /// <summary>Goes to the wizard's next step once its forward button is enabled.</summary>
    private static void Next(IRenderedComponent<Velranex.App.App> root)
        => root.WaitForAssertion(() =>
        {
            // The first ml-1 button in the button group is taken as the forward button; asserting
            // inside the retry that it is enabled keeps the click waiting until the step allows
            // it.
            var forward = root.FindAll(".mud-button-group-root button.ml-1").First();
            Assert.False(forward.HasAttribute("disabled"));
            forward.Click();
        }, Wait);

    /// <summary>Opens the select with the label and clicks the item with the text.</summary>
    private static void Pick(IRenderedComponent<Velranex.App.App> root, string label, string item, string scope = "")
    {
        // Scope is put in front of the selector, so an empty scope searches the whole page; the
        // item is then clicked in the popover that opened.
        root.WaitForAssertion(() => root.FindAll(scope + " .mud-input-control.mud-select").First(x => x.QuerySelector("label")?.TextContent.Trim() == label).Click(), Wait);
        root.WaitForAssertion(() => root.FindAll(".mud-popover-open .mud-list-item").First(x => x.TextContent.Contains(item)).Click(), Wait);
    }
}
