using System.Linq.Expressions;
using AutoMapper;
using Velranex.Core.Helpers;
using Velranex.Core.Helpers.Logic;
using Velranex.Core.Helpers.Validators;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Clin;
using Velranex.Core.Models.Clin.Results;
using Velranex.Core.Models.Clin.Usernames;
using Velranex.Core.Models.Core.Enums.Predefinidos;
using Velranex.Core.Shared.Enums;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Commons;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid.Internal;
using Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter;
using Velranex.Core.Views.Components.DataGridFilter.Internal;
using Velranex.Core.Views.Components.General.DynamicInput;
using Velranex.Core.Views.Components.General.EnumSelect.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using SmartFormat;
using Syncfusion.Blazor;
using static System.Net.Mime.MediaTypeNames;
using Velranex.Core.Models.FilterDto;
using Velranex.Core.Models.Core.Enums.SearchParameters;
using Velranex.Core.Views.Wheels.Indicators;

namespace Velranex.Core.Views.Components.DataGrid;
public partial class DataGrid<GridModel> : UiElement
{
    /// <summary>
    /// Model instance bound by the caller for the grid.
    /// </summary>
    [Parameter] public GridModel? Model { get; set; }

    [Parameter] public FilterFormModel? Filter { get; set; }
    /// <summary>
    /// Private flag kept separate from the Filter parameter.
    /// </summary>
    private bool Filters = false;
}
