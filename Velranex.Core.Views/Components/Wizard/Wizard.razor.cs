using Velranex.Core.Views.Components;
using Velranex.Core.Views.Components.Wizard;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.General;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Core.Views.Components.Wizard
{
    public partial class Wizard : FendaRaComponentBase
    {
    }
}
