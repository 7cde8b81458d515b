using Velranex.Core.Models.Clin;
using Velranex.Core.Shared.Enums;
using Velranex.Core.Views.Commons;
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Velranex.Core.Views.Modals;
using Velranex.Core.Views.Components.DataGridFilter;
using SmartFormat;
using Velranex.Core.Views.Wheels.Indicators;
using Velranex.Core.Views.Components.DataGridFilter.Internal;

namespace Velranex.Core.Views.Components.CommonWizzardStep.SummarySelectedUsersList;
public partial class SummarySelectedUsersList : UiElement
{
    /// <summary>
    /// Shared registration service cascaded from the wizard; may be null outside it.
    /// </summary>
    [CascadingParameter] public UserRegistrationService? UserService { get; set; }
}
