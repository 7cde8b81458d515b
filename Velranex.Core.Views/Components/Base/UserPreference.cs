namespace Velranex.Core.Views.Components.Base
{
    /// <summary>
    /// Base class for aggregating all user preferences in an application.
    /// </summary>
    public abstract class UserPreference
    {
        /// <summary>
        /// Raise this when the preference layout changes, so persisted data with an older
        /// PersistedVersion can be detected.
        /// </summary>
        public static int CurrentVersion { get; } = 1;

        /// <summary>
        /// New instances take the current version; deserialized instances overwrite it with the
        /// stored value.
        /// </summary>
        public int PersistedVersion { get; set; } = CurrentVersion;
    }
}
