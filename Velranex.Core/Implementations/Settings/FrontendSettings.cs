namespace Velranex.Core.Implementations.Settings
{
    /// <summary>
    /// The "Frontend" section: the environment name (Development, Staging or Production).
    /// </summary>
    public class FrontendSettings
    {
        public string Environment { get; set; }
    }
}
