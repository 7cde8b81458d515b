/*
 * Describes a query condition template: identifier, localized name and description, condition type
 * and parameters, matching QueryTemplateRequest without its PropertyString.
 */
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Query;

namespace Velranex.Core.Dtos.Query.Response;

public class QueryTemplateResponse
{
    public string Identifier { get; set; } = string.Empty;
    public LocalizedString? Name { get; set; }
    public LocalizedString? Description { get; set; }
    public ConditionType ConditionType { get; set; }
    public List<QueryParameter>? Parameters { get; set; }
}
