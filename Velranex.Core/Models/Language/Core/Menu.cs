/*
 * Holds the navigation menu labels as flat strings. Each defaults to its own property name, so an
 * entry that was never assigned, such as Logout, shows "Logout".
 */
namespace Velranex.Core.Models.Language
{
    /// <summary>
    /// Texts of the navigation menu.
    /// </summary>
    public class CoreMenuLM
    {
        public string Bases { get; set; } = nameof(Bases);
        public string EesztRss { get; set; } = nameof(EesztRss);
        public string EventLog { get; set; } = nameof(EventLog);
        public string LoggedIn { get; set; } = nameof(LoggedIn);
        public string Logout { get; set; } = nameof(Logout);
        public string Logs { get; set; } = nameof(Logs);
        public string Profile { get; set; } = nameof(Profile);
        public string RelationshipTypes { get; set; } = nameof(RelationshipTypes);
        public string Relationships { get; set; } = nameof(Relationships);
        public string UserGuide { get; set; } = nameof(UserGuide);
        public string UserRelationships { get; set; } = nameof(UserRelationships);
        public string Users { get; set; } = nameof(Users);
        /// <summary>
        /// Like its siblings, this is a plain string that defaults to its own name,
        /// "VersionNumber". The class stores no version value of its own.
        /// </summary>
        public string VersionNumber { get; set; } = nameof(VersionNumber);
        public string Welcome { get; set; } = nameof(Welcome);
    }
}
