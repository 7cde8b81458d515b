/*
 * UI settings for one scope, listing available scopes and role ids, with per-module settings kept
 * as raw JSON tokens keyed by string.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Shared.UI;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Dtos.UI;

public class UiSettingsResponse : ResponseBase
{
    public UIScopeType Scope { get; set; }
    public string ScopeId { get; set; }
    public List<UIScopeType>? AvailableScopes { get; set; }
    public List<string>? RoleIds { get; set; }
    public Dictionary<string, JToken> ModuleSettings { get; set; }
}
