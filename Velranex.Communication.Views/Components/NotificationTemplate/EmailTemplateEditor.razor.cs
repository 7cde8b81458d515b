namespace Velranex.Communication.Views.Components.NotificationTemplate;

using Velranex.Communication.Models;
using Velranex.Communication.Models.Language;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.General.RichText;
using Microsoft.AspNetCore.Components;

public partial class EmailTemplateEditor
{
    #region PROPERTIES
    /// <summary>
    /// Selected language
    /// </summary>
    [Parameter, EditorRequired] public string SelectedLanguage { get; set; } = default!;

    /// <summary>
    /// Email template data
    /// </summary>
    [Parameter, EditorRequired] public EmailTemplateModel EmailTemplateData { get; set; } = default!;

    /// <summary>
    /// Disable editing when true
    /// </summary>
    [Parameter] public bool Disabled { get; set; } = default!;
    #endregion
}
