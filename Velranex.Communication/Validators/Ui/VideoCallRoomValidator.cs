/*
 * Validates the video call room form with FluentValidation rules. Each rule is named or worded by
 * a localized text from VideoCallLanguageModel.
 */
using FluentValidation;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.VideoCall;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Validators.Base;

namespace Velranex.Communication.Validators.Ui
{
    /// <summary>
    /// Checks the room form: a name, a start and an end after the start, and room for at least one
    /// participant.
    /// </summary>
    public class VideoCallRoomValidator : ValidatorBase<VideoCallRoom>
    {
        public VideoCallRoomValidator(ILocalizationService localization)
            : base(localization)
        {
            // Passes when at least one of the name's values is not blank. For example, an empty
            // text in one language and "Team" in another passes.
            RuleFor(model => model.Name)
                .Must(name => name != null && name.Values.Any(x => !string.IsNullOrWhiteSpace(x)))
                .WithName(localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.Name));

            RuleFor(model => model.StartTimestamp)
                .NotNull()
                .WithName(localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.StartTimestamp));

            RuleFor(model => model.EndTimestamp)
                .NotNull()
                .WithName(localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.EndTimestamp));

            // Runs only when both times are set, so a missing time yields just the NotNull message
            // above. WithMessage replaces the whole message with the end-before-start text.
            RuleFor(model => model.EndTimestamp)
                .GreaterThan(model => model.StartTimestamp)
                .When(model => model.StartTimestamp != null && model.EndTimestamp != null)
                .WithMessage(localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoomForm.EndBeforeStart));

            // Zero or negative counts fail, so 1 is the smallest accepted value.
            RuleFor(model => model.MaxParticipantCount)
                .GreaterThan(0)
                .WithName(localization.GetString<VideoCallLanguageModel>(x => x.VideoCallRoom.MaxParticipantCount));
        }
    }
}
