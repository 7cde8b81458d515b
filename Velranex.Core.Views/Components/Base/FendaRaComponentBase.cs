using Velranex.Core.Interfaces.Services;
using Microsoft.AspNetCore.Components;

// ReSharper disable RedundantExtendsListEntry

namespace Velranex.Core.Views.Components.Base;

/// <summary>
/// Preferences are kept in browser local storage, one entry per key.
/// </summary>
public abstract class FendaRaComponentBase : ComponentBase, IDisposable
{
    [Inject] private IStorageServiceFactory StorageFactory { get; set; } = null!;
    [Parameter] public string? UserPreferenceStorageKey { get; set; }
    private IStorageService userPreferenceStorage = null!;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Storage is only resolved here, so loading or saving before this initialization completes
        // would hit a null service.
        userPreferenceStorage = StorageFactory.GetStorageService(StorageType.Local);
    }

    protected async Task<TPreference?> LoadUserPreference<TPreference>() where TPreference : UserPreference, new()
    {
        // Without a storage key, loading always yields null and saving does nothing, so
        // preferences are optional per component.
        if (UserPreferenceStorageKey != null)
        {
            var preference = await userPreferenceStorage.GetItem<TPreference>(UserPreferenceStorageKey);

            // A stored preference from another version is discarded rather than migrated, so
            // callers get null and fall back to their defaults.
            if (preference is null || preference.PersistedVersion != UserPreference.CurrentVersion)
            {
                return default;
            }

            return preference;
        }

        return default;
    }

    protected async Task SaveUserPreference<TPreference>(TPreference value) where TPreference : UserPreference, new()
    {
        if (UserPreferenceStorageKey != null)
        {
            await userPreferenceStorage.SetItem(UserPreferenceStorageKey, value);
        }
    }

    /// <summary>
    ///     This is used to pass a value from the shared layout component to this component.
    ///     It is define behavior according to language change.
    ///     So, this should be used in feature specific components.
    /// </summary>
    [CascadingParameter(Name = "ToggleShouldRenderWhenLanguageChanged")]
    protected bool ToggleShouldRenderWhenLanguageChanged { get; set; }

    /// <summary>
    /// Virtual, so derived classes can override this method.
    /// </summary>
    public virtual void Dispose()
    {
    }
}
