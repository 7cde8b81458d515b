/*
 * Maps each type name string to the query response class that stands for it, and hands this map to
 * the shared converter base through the overridden property.
 */
using Velranex.Core.Dtos.Query.Response;
using Velranex.Core.Shared.Helpers;

namespace Velranex.Core.Dtos.Helpers;

public class TypeDecidingJsonConverter : JsonConverterBase
{
    /// <summary>
    /// A new dictionary is built on each read of this property, and keys are matched
    /// case-sensitively because the default comparer is used.
    /// </summary>
    protected override Dictionary<string, Type> PropertyTypeValueToObject =>
        new()
        {
            {
                "NoFilterDto",
                typeof(QueryElementResponse)
            },
            {
                "OperationDto",
                typeof(QueryOperationResponse)
            },
            {
                "ConditionDto",
                typeof(QueryConditionResponse)
            }
        };
}
