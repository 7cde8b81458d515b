namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Base of every module's UI settings model. A node that is not null is enabled in the
    /// current scope; the backend sends one model per module, keyed by its short type name.
    /// </summary>
    public abstract class UiSettingsModel
    {
    }
}
