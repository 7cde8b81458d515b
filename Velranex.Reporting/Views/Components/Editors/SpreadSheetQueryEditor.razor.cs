using Microsoft.AspNetCore.Components;
using Velranex.Core.Dtos.Query.Request;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.Query;
using Velranex.Reporting.Models.Bulk;
using Velranex.Reporting.Models.Query;
using Velranex.Reporting.Models.Reporting;

namespace Velranex.Reporting.Views.Components.Editors;

/// <summary>
/// Builds a query over the first required output type (for example FpUser): conditions picked
/// from the backend's query templates, each with its values, joined by And or Or. Every change
/// raises QueryChanged with the query and the required output columns ("Type.Column").
/// </summary>
public partial class SpreadSheetQueryEditor
{
    private const string OPERATION_TYPE = "OperationDto";
    private const string CONDITION_TYPE = "ConditionDto";
    private const int DATASET_PREVIEW_SIZE = 10;

    /// <summary>
    /// The output types the query has to return; the templates are those of the first one.
    /// </summary>
    [Parameter] public List<RequiredOutputTypeAndColumns> RequiredOutputTypeAndColumns { get; set; } = new();

    /// <summary>
    /// Lists the first rows the query matches under the editor.
    /// </summary>
    [Parameter] public bool ShowDataset { get; set; } = true;

    [Parameter] public EventCallback<SpreadsheetQuery> QueryChanged { get; set; }

    private List<QueryTemplate> templates = new();
    private readonly List<Condition> conditions = new();
    private OperationType operation = OperationType.And;
    private IEnumerable<UserBaseData>? dataset;

    protected override async Task OnInitializedAsync()
    {
        var typeName = RequiredOutputTypeAndColumns?.FirstOrDefault()?.RequiredTypeName;
        if (typeName != null)
            templates = await queryService.GetQueryTemplates(typeName);
    }

    /// <summary>
    /// Whether the query can run: at least one condition, each with a template and all its values.
    /// </summary>
    public bool ValidateQuery()
        => conditions.Count > 0 && conditions.All(x => x.Template != null && x.Values.All(v => v != null));

    private SpreadsheetQuery BuildQuery() => new()
    {
        Target = new QueryOperationRequest
        {
            Type = OPERATION_TYPE,
            OperationType = operation,
            Elements = conditions.Select(x => (QueryElementRequest)new QueryConditionRequest
            {
                Type = CONDITION_TYPE,
                Identifier = x.Template?.Identifier ?? string.Empty,
                Parameters = x.Values.ToList()
            }).ToList()
        },
        Columns = (RequiredOutputTypeAndColumns ?? new())
            .SelectMany(x => x.RequiredColumnNames.Select(column => $"{x.RequiredTypeName}.{column}"))
            .ToList()
    };

    private async Task Changed()
    {
        var query = BuildQuery();
        await QueryChanged.InvokeAsync(query);
        if (ShowDataset)
        {
            dataset = ValidateQuery()
                ? await queryService.GetUserBaseDataBulk(new UserBaseDataBulk { Query = query.Target, UserIdColumnSelector = query.Columns },
                    QueryObject.CreateNew().AddLimit(DATASET_PREVIEW_SIZE))
                : null;
        }
    }

    private Task OperationChanged(OperationType value)
    {
        operation = value;
        return Changed();
    }

    private Task AddCondition()
    {
        conditions.Add(new Condition());
        return Changed();
    }

    private Task RemoveCondition(Condition condition)
    {
        conditions.Remove(condition);
        return Changed();
    }

    /// <summary>
    /// A new template starts with empty values (false for a yes/no value).
    /// </summary>
    private Task TemplateChanged(Condition condition, string identifier)
    {
        condition.Template = templates.FirstOrDefault(x => x.Identifier == identifier);
        condition.Values = condition.Template?.Parameters?.Select(x => x == QueryParameter.Bool ? (object?)false : null).ToList() ?? new();
        return Changed();
    }

    private Task ValueChanged(Condition condition, int index, object? value)
    {
        condition.Values[index] = value;
        return Changed();
    }

    /// <summary>
    /// One condition row: the chosen template and a value per template parameter.
    /// </summary>
    private class Condition
    {
        public QueryTemplate? Template { get; set; }
        public List<object?> Values { get; set; } = new();
    }
}
