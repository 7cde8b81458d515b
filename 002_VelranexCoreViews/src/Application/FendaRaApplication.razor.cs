using Velranex.Core.Helpers;
using Velranex.Core.Helpers.Logic;
using Velranex.Core.Interfaces.Models;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Interfaces.Services.SmartForms;
using Velranex.Core.Models.Core;
using Velranex.Core.Models.Core.FormElements;
using Velranex.Core.Models.Core.FormElements.Documentos.Formularios;
using Velranex.Core.Models.Core.FormElements.Requests;
using Velranex.Core.Models.Predefinidos;
using Velranex.Core.Shared.Enums;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Commons;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.Compositives;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter;
using Velranex.Core.Views.Components.DataGridFilter.Internal;
using Velranex.Core.Views.Components.General.DynamicInput;
using Velranex.Core.Views.Components.General.EnumSelect.Internal;
using Velranex.Core.Views.Modals;
using Velranex.Core.Views.Services;
using Velranex.Core.Views.Wheels.Indicators;
using Velranex.Core.Views.Wheels.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Syncfusion.Blazor.Popups;

namespace Velranex.Core.Views.Application;
public partial class FendaRaApplication : UiElement
{
}
