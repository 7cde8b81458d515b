/*
 * Holds a user's stored preferences as an entity: a language, notification settings and one layout
 * map for each of three screen sizes.
 */
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Shared.User;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Models.User.Preferences
{
    /// <summary>
    /// A user's language, notification and screen layout preferences.
    /// </summary>
    public class UserPreferences : EntityBase
    {
        public string PreferredLanguage { get; set; }

        public NotificationSettings NotificationPreferences { get; set; }

        /// <summary>
        /// This and the next two dictionaries keep layout values by key as raw JSON tokens, so a
        /// value can have any JSON shape.
        /// </summary>
        public Dictionary<string, JToken> SmallScreen { get; set; }

        public Dictionary<string, JToken> MediumScreen { get; set; }

        public Dictionary<string, JToken> LargeScreen { get; set; }
    }
}
