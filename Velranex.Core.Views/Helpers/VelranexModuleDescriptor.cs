using System.Reflection;
using Velranex.Core.Views.Helpers.Menu;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Helpers;

/// <summary>
///     Descriptor of VELRANEX module
/// </summary>
public class VelranexModuleDescriptor
{
    /// <summary>
    ///     Assembly of module (if provided: used for resource manager stuff, detection etc.)
    /// </summary>
    public Assembly Assembly { get; set; }

    /// <summary>
    ///     Name of module
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    ///     Description of module
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    ///     Major version
    /// </summary>
    public int MajorVersion { get; set; }

    /// <summary>
    ///     Minor version
    /// </summary>
    public int MinorVersion { get; set; }

    /// <summary>
    ///     PatchVersion
    /// </summary>
    public int PatchVersion { get; set; }

    /// <summary>
    ///     Concatinated string with version info
    /// </summary>
    public string Version => $"{MajorVersion}.{MinorVersion}.{PatchVersion}";

    /// <summary>
    ///     List of language models
    /// </summary>
    public List<Type> LanguageModelTypes { get; set; }

    /// <summary>
    ///     Type of ui settings model
    /// </summary>
    public Type UiSettingsModelType { get; set; }

    /// <summary>
    ///     List of menu elements
    /// </summary>
    public List<MenuElement> MenuElements { get; set; }
}
