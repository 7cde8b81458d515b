/*
 * Generic grid component over GridModel. It accepts an optional model and an optional
 * FilterFormModel from its parent, and it keeps a private Filters flag that starts false.
 */
using System.Linq.Expressions;
using AutoMapper;
using Velranex.Core.Helpers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DataGrid.DataGridColumnFilter;
using Velranex.Core.Views.Components.General.DynamicInput;
using Velranex.Core.Views.Components.General.EnumSelect.Internal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using SmartFormat;
using Syncfusion.Blazor;
using static System.Net.Mime.MediaTypeNames;

namespace Velranex.Core.Views.Components.DataGrid;
public partial class DataGrid<GridModel> : UiElement
{
    [Parameter] public GridModel? Model { get; set; }

    /// <summary>
    /// Null when the parent passes no filter form.
    /// </summary>
    [Parameter] public FilterFormModel? Filter { get; set; }
    private bool Filters = false;
}
