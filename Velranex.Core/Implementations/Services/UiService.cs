/*
 * Loads the scope types and scopes the user can pick from, and, when a scope is set, the
 * per-module settings of that scope. The settings stay in Models until another scope is set or
 * ClearCurrentScope empties them. None of the calls take callbacks, so results go to the error
 * service's default processors.
 */
using Velranex.Core.Dtos.UI;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Reads the scopes and the UI settings of a scope from "ui_settings". The settings answer
    /// holds one JSON node per module, keyed by the short name of its settings type.
    /// </summary>
    public class UiService : IUiService
    {
        private const string UI_SETTINGS_PATH = "ui_settings";
        private const string SCOPE_TYPES_PATH = "scope_types";
        private const string SCOPES_PATH = "scopes";

        private readonly IAuthenticatedApiClientServiceV2 apiClient;
        private readonly IErrorService errorService;
        /// <summary>
        /// Replaced as a whole rather than changed in place, so a caller holding the previous
        /// dictionary keeps a consistent set.
        /// </summary>
        private Dictionary<string, UiSettingsModel> models = new();

        public IReadOnlyDictionary<string, UiSettingsModel> Models => models;

        public UiService(IAuthenticatedApiClientServiceV2 apiClient, IErrorService errorService)
        {
            this.apiClient = apiClient;
            this.errorService = errorService;
        }

        public async Task<List<UIScopeType>?> GetAvailableScopeTypes()
        {
            var result = await apiClient.SendAuthenticatedRequest<List<UIScopeType>, List<UIScopeType>>(HttpMethod.Get, new List<string> { UI_SETTINGS_PATH, SCOPE_TYPES_PATH });
            await errorService.ProcessCallbacks(result);
            // Data is returned as the client left it, with no success check; GetAvailableScopes
            // does the same.
            return result.Data;
        }

        public async Task<List<ScopeSummary>?> GetAvailableScopes()
        {
            var result = await apiClient.SendAuthenticatedRequest<List<ScopeSummaryResponse>, List<ScopeSummary>>(HttpMethod.Get, new List<string> { UI_SETTINGS_PATH, SCOPES_PATH });
            await errorService.ProcessCallbacks(result);
            return result.Data;
        }

        public async Task SetCurrentScope(ScopeSummary scope)
        {
            // The scope type goes by its enum name; scopeId is added only when the scope has one.
            var query = new Dictionary<string, string> { { "scopeType", scope.ScopeType.ToString() } };
            if (scope.ScopeId != null)
                query["scopeId"] = scope.ScopeId;

            var result = await apiClient.SendAuthenticatedRequest<UiSettingsResponse, UiSettingsResponse>(HttpMethod.Get, new List<string> { UI_SETTINGS_PATH }, null, query);
            await errorService.ProcessCallbacks(result);

            var newModels = new Dictionary<string, UiSettingsModel>();
            foreach (var type in IUiService.UiModelTypes)
            {
                // Only types listed in IUiService.UiModelTypes are read, each under its short type
                // name. A module missing from the answer, or with a null node, is left out. Each
                // node is turned into that type by Newtonsoft's ToObject and cast to
                // UiSettingsModel.
                if (result.Data?.ModuleSettings != null && result.Data.ModuleSettings.TryGetValue(type.Name, out var settings) && settings != null)
                    newModels[type.Name] = (UiSettingsModel)settings.ToObject(type);
            }

            // A failed call leaves no data, so Models becomes empty.
            models = newModels;
        }

        public void ClearCurrentScope() => models = new();
    }
}
