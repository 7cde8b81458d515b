/*
 * Sums up one UI scope: its type, an optional scope id, the role id and a localized scope name.
 */
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.UI;

namespace Velranex.Core.Dtos.UI;

public class ScopeSummaryResponse
{
    public UIScopeType ScopeType { get; set; }
    
    public string? ScopeId { get; set; }
    
    public string RoleId { get; set; }
    
    public LocalizedString ScopeName { get; set; }
}
