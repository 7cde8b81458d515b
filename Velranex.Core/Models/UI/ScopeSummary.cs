using Velranex.Core.Shared.General;
using Velranex.Core.Shared.UI;

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// A working scope the user may switch to; its UI settings decide which pages and operations
    /// are enabled.
    /// </summary>
    public class ScopeSummary
    {
        public UIScopeType ScopeType { get; set; }

        public string? ScopeId { get; set; }

        public string RoleId { get; set; }

        public LocalizedString? ScopeName { get; set; }
    }
}
