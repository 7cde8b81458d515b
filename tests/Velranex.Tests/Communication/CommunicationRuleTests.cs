/*
 * Checks the rules behind the Communication pages by calling the registered services and the
 * ExternalContactValidator directly. Every test starts a fresh TestApp and signs in, except the
 * validator theory, which needs only the localization service.
 */
using Microsoft.Extensions.DependencyInjection;
using Velranex.Communication.Interfaces.Services;
using Velranex.Communication.Models;
using Velranex.Communication.Models.VideoCall;
using Velranex.Communication.Shared;
using Velranex.Communication.Shared.VideoCall;
using Velranex.Communication.Validators;
using Velranex.Core.Dtos.Query.Request;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Shared.Query;
using Velranex.Reporting.Interfaces;
using Velranex.Reporting.Models.Bulk;

namespace Velranex.Tests.Communication;

/// <summary>
/// The rules the Communication jobs rest on, through the registered services and the stand-in.
/// </summary>
public class CommunicationRuleTests
{
    [Fact]
    public async Task ResendPicksTheUnreadPartsOnTheChosenChannelsOnly()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var service = app.Context.Services.GetRequiredService<INotificationService>();
        // Template 1 is sent to users 1 and 2 with both manual parameters filled in.
        var sent = await service.SendNotificationTemplateToUsers(new SendTemplateNotification
        {
            RecipientIds = new() { 1, 2 },
            TemplateId = 1,
            OverrideCommChannels = true,
            ManualParameters = new() { ["Date"] = "today", ["Place"] = "clinic" }
        });
        // Marking the notification seen as the signed-in user 1 leaves user 2's part as the only
        // unread one.
        Assert.True(await service.NotificationSetSeen(OpenType.Web, sent.EntryId));

        // Resending with the NotRead filter on the email channel alone adds one part: the two
        // original parts plus one resend make three, and the new one goes to user 2 with no SMS.
        Assert.True(await service.ResendNotification(new ResendNotification
        {
            NotificationIds = new[] { sent.EntryId },
            ResendFilters = new[] { ResendFilterType.NotRead },
            NotificationTypes = new[] { NotificationType.Email }
        }));

        var parts = await service.GetSentNotificationPartsForSentNotification(sent.EntryId);
        Assert.Equal(3, parts.Count);
        var resent = parts.Last();
        Assert.Equal(2, resent.UserId);
        Assert.Null(resent.Sms);
        // The manual value clinic is expected to appear as outpatient clinic in the resent email
        // text.
        Assert.Contains("today in the outpatient clinic", resent.Email.TextContent);
    }

    [Fact]
    public async Task MassSendLeavesOutTheOmittedUsers()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var queries = app.Context.Services.GetRequiredService<IAdvancedQueryService>();
        // A single condition that every seeded email address meets, as the count of 2 below
        // confirms.
        var everyone = new QueryOperationRequest
        {
            Type = "OperationDto",
            OperationType = OperationType.And,
            Elements = new() { new QueryConditionRequest { Type = "ConditionDto", Identifier = "User.Email.Contains", Parameters = new() { "@" } } }
        };
        Assert.Equal(2, await queries.GetUserBaseDataCount(new UserBaseDataBulk { Query = everyone }));

        // With user 1 omitted, the single bulk notification is expected to hold one part, for user
        // 2.
        Assert.True(await queries.SendTemplateNotificationBulk(new SendTemplateNotificationBulk
        {
            TargetQuery = everyone,
            UserIdColumnSelector = new() { "FpUser.EntryId" },
            OmitUsers = new() { 1 },
            TemplateId = 2
        }));

        var service = app.Context.Services.GetRequiredService<INotificationService>();
        var sent = (await service.GetSentNotifications()).Single();
        Assert.Equal(2, (await service.GetSentNotificationPartsForSentNotification(sent.EntryId)).Single().UserId);
    }

    [Fact]
    public async Task RoomUpdateKeepsItsParticipantsAndAFullRoomRefusesMore()
    {
        await using var app = new TestApp();
        await app.SignIn();
        var rooms = app.Context.Services.GetRequiredService<IVideoCallRoomService>();
        var room = (await rooms.GetById(1))!;
        var changed = room.Clone();
        // The changed copy lowers the capacity to 1 and drops every participant.
        changed.MaxParticipantCount = 1;
        changed.Participants.Clear();

        // Update takes both the stored room and the changed one; the re-read shows the new
        // capacity but still two participants, so an update does not replace the participants.
        Assert.True(await rooms.Update(room.EntryId, room, changed));

        room = (await rooms.GetById(1))!;
        Assert.Equal(1, room.MaxParticipantCount);
        Assert.Equal(2, room.Participants.Count);
        // With one participant left and a capacity of 1, adding user 2 back is refused.
        Assert.True(await rooms.RemoveParticipant(1, 2));
        Assert.False(await rooms.AddParticipant(new VideoCallParticipant { VideoCallRoomId = 1, UserId = 2, ParticipantType = VideoCallParticipantType.User }));
    }

    /// <summary>
    /// Either an email address or a phone number is enough when it is well formed; 'guest@' and
    /// 'call me' fail.
    /// </summary>
    [Theory]
    [InlineData("guest@example.com", null, true)]
    [InlineData(null, "+361 234 5678", true)]
    [InlineData("guest@", null, false)]
    [InlineData(null, "call me", false)]
    public async Task ExternalContactNeedsAWellFormedAddressOrNumber(string? email, string? phone, bool valid)
    {
        await using var app = new TestApp();
        var validator = new ExternalContactValidator(app.Context.Services.GetRequiredService<ILocalizationService>());

        var result = validator.Validate(new EmailAddressPhoneNumberPair { RecipientEmailAddress = email, RecipientPhoneNumber = phone });

        Assert.Equal(valid, result.IsValid);
    }
}
