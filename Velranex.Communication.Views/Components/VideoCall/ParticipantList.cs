/*
 * Shows the participants of a video call, with an optional per-participant actions template, and
 * reads which user display properties to show from the VideoCall section of the communication UI
 * settings.
 */
using System.Linq.Expressions;
using Velranex.Communication.Models.Language;
using Velranex.Communication.Models.Ui;
using Velranex.Communication.Models.VideoCall;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.User;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;

namespace Velranex.Communication.Views.Components.VideoCall;

public partial class ParticipantList : UiElement
{
#region Injections

    [Inject] private ILocalizationService localization { get; set; } = null!;

#endregion Injections

#region Parameters

    [Parameter] public List<VideoCallParticipant> Participants { get; set; } = new();

    /// <summary>
    /// Optional template rendered per participant.
    /// </summary>
    [Parameter] public RenderFragment<VideoCallParticipant>? Actions { get; set; } = null!;

#endregion Parameters

#region Members

    private List<UserDisplayProperty> participantDisplayProps = null!;

    /// <summary>
    /// Narrows the settings dictionary to the communication model's VideoCall section, which may be
    /// null.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<CommunicationUiSettingsModel>(x => x?.VideoCall);

#endregion Members

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Runs after base initialization; the ?. yields null when the settings lack a VideoCall
        // section.
        participantDisplayProps = GetUiParameter<CommunicationUiSettingsModel, List<UserDisplayProperty>>(x =>
            x.VideoCall?.ParticipantProperties);
    }
}
