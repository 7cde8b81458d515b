namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Settings node of a page that has nothing to set beyond being enabled.
    /// </summary>
    public class PageUiSettings
    {
    }
}
