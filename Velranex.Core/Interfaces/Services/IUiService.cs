using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// The UI settings of the current scope, one model per registered UI settings type.
    /// </summary>
    public interface IUiService
    {
        private static readonly List<Type> uiModelTypes = new();

        static IReadOnlyList<Type> UiModelTypes => uiModelTypes;

        static void AddUiModel(Type uiModelType)
        {
            if (!uiModelTypes.Contains(uiModelType))
                uiModelTypes.Add(uiModelType);
        }

        IReadOnlyDictionary<string, UiSettingsModel> Models { get; }

        Task<List<UIScopeType>?> GetAvailableScopeTypes();

        Task<List<ScopeSummary>?> GetAvailableScopes();

        Task SetCurrentScope(ScopeSummary scope);

        void ClearCurrentScope();
    }
}
