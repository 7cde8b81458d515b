/*
 * Summary list of selected users; its only code here receives a UserRegistrationService cascaded
 * from an ancestor.
 */
using Velranex.Core.Views.Components.Base;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using SmartFormat;

namespace Velranex.Core.Views.Components.CommonWizzardStep.SummarySelectedUsersList;
public partial class SummarySelectedUsersList : UiElement
{
    [CascadingParameter] public UserRegistrationService? UserService { get; set; }
}
