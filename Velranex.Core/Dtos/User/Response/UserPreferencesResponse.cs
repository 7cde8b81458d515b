/*
 * A user's preferred language and notification settings, with small, medium and large screen
 * settings each kept as raw JSON tokens keyed by string.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.User;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Dtos.User.Response;

public class UserPreferencesResponse : ResponseBase
{
    public string? PreferredLanguage { get; set; }
    public NotificationSettings? NotificationPreferences { get; set; }
    public Dictionary<string, JToken>? SmallScreen { get; set; }
    public Dictionary<string, JToken>? MediumScreen { get; set; }
    public Dictionary<string, JToken>? LargeScreen { get; set; }
}
