/*
 * Describes a query condition template: identifier, localized name and description, condition
 * type, a property string and a parameter list.
 */
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Query;

namespace Velranex.Core.Dtos.Query.Request;

public class QueryTemplateRequest
{
    public string Identifier { get; set; } = string.Empty;
    public LocalizedString? Name { get; set; }
    public LocalizedString? Description { get; set; }
    public ConditionType ConditionType { get; set; }
    /// <summary>
    /// PropertyString exists only on the request; QueryTemplateResponse has no such field.
    /// </summary>
    public string PropertyString { get; set; } = string.Empty;
    public List<QueryParameter>? Parameters { get; set; }
}
