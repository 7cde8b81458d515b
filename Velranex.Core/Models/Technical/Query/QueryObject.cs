using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velranex.Core.Models.Technical.Query
{
    /// <summary>
    /// Filters, sorting and paging of a list request. GetQueryParams writes them as the URL
    /// parameters the backend reads: "filter" (a JSON array of {Property, Type, Value}),
    /// "orderBy" and "orderDirection", "offset" and "limit".
    /// </summary>
    public class QueryObject
    {
        public const string FILTER_PARAM = "filter";
        public const string ORDER_BY_PARAM = "orderBy";
        public const string ORDER_DIRECTION_PARAM = "orderDirection";
        public const string OFFSET_PARAM = "offset";
        public const string LIMIT_PARAM = "limit";

        public List<QueryFilter> Filters { get; set; } = new();

        public QuerySorting? Sorting { get; set; }

        public QueryOffset? Offset { get; set; }

        public QueryLimit? Limit { get; set; }

        public static QueryObject CreateNew() => new();

        /// <summary>
        /// Builds a query from the data grid's parts: per property a list of (grid filter type,
        /// value) pairs, the sorted field with its direction, the offset and the page size.
        /// </summary>
        public static QueryObject FromBasicParts(
            Dictionary<string, IEnumerable<(string, string)>>? filters,
            (string, string)? sorting,
            int? offset,
            int? limit)
        {
            var query = new QueryObject();

            foreach (var filter in filters ?? new())
            {
                foreach (var (type, value) in filter.Value)
                {
                    query.AddFilter(filter.Key, value, FromGridFilterType(type), false);
                }
            }

            if (sorting is { } sort && !string.IsNullOrEmpty(sort.Item1))
                query.Sorting = new QuerySorting { Property = sort.Item1, Direction = sort.Item2 };

            if (offset != null)
                query.AddOffset(offset.Value);

            if (limit != null)
                query.AddLimit(limit.Value);

            return query;
        }

        /// <summary>
        /// Builds a query from the data grid's filters alone, e.g. for counting the filtered rows.
        /// </summary>
        public static QueryObject FromBasicParts(Dictionary<string, IEnumerable<(string, string)>>? filters)
            => FromBasicParts(filters, null, null, null);

        /// <summary>
        /// Adds a filter; with overwrite the property's earlier filters are dropped first.
        /// </summary>
        public QueryObject AddFilter(string propertyName, object? value, FilterType filterType = FilterType.Equal, bool overwrite = true)
        {
            if (overwrite)
                Filters.RemoveAll(x => x.Property == propertyName);

            Filters.Add(new QueryFilter
            {
                Property = propertyName,
                Type = filterType,
                Value = value == null ? JValue.CreateNull() : JToken.FromObject(value, JsonSerializer.CreateDefault())
            });
            return this;
        }

        /// <summary>
        /// Adds an ordering. The wire carries one ordering, so an ordering already in the query
        /// (the grid's) stays first and this one applies only when none is set.
        /// </summary>
        public QueryObject AddOrder(string propertyName, OrderDirection direction)
        {
            Sorting ??= new QuerySorting { Property = propertyName, Direction = direction == OrderDirection.Desc ? "Descending" : "Ascending" };
            return this;
        }

        /// <summary>
        /// Adds an ascending ordering (see the overload with a direction).
        /// </summary>
        public QueryObject AddOrder(string propertyName) => AddOrder(propertyName, OrderDirection.Asc);

        /// <summary>
        /// Adds a filter on the property path the expression names, e.g. x => x.PrescriptionData.EesztId
        /// filters on "PrescriptionData.EesztId".
        /// </summary>
        public QueryObject AddFilter<T>(Expression<Func<T, object>> property, object? value, FilterType filterType = FilterType.Equal)
        {
            var names = new List<string>();
            var member = (property.Body is UnaryExpression unary ? unary.Operand : property.Body) as MemberExpression;
            while (member != null)
            {
                names.Insert(0, member.Member.Name);
                member = member.Expression as MemberExpression;
            }

            return AddFilter(string.Join(".", names), value, filterType);
        }

        public QueryObject AddLimit(int limit)
        {
            Limit = new QueryLimit { LimitValue = limit };
            return this;
        }

        public QueryObject AddOffset(int offset)
        {
            Offset = new QueryOffset { OffsetValue = offset };
            return this;
        }

        public Dictionary<string, string> GetQueryParams()
        {
            var parameters = new Dictionary<string, string>();

            if (Filters.Count > 0)
                parameters[FILTER_PARAM] = JsonConvert.SerializeObject(Filters, Formatting.None);

            if (Sorting != null)
            {
                parameters[ORDER_BY_PARAM] = Sorting.Property;
                parameters[ORDER_DIRECTION_PARAM] = Sorting.Direction;
            }

            if (Offset != null)
                parameters[OFFSET_PARAM] = Offset.OffsetValue.ToString();

            if (Limit != null)
                parameters[LIMIT_PARAM] = Limit.LimitValue.ToString();

            return parameters;
        }

        /// <summary>
        /// The grid's filter types are ExactMatch, From, To, Not and Contains.
        /// </summary>
        private static FilterType FromGridFilterType(string gridFilterType) => gridFilterType switch
        {
            "From" => FilterType.GreaterOrEqual,
            "To" => FilterType.LowerOrEqual,
            "Not" => FilterType.Not,
            "Contains" => FilterType.Contains,
            _ => FilterType.Equal
        };
    }

    /// <summary>
    /// One filter of a query.
    /// </summary>
    public class QueryFilter
    {
        public string Property { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public FilterType Type { get; set; }

        public JToken Value { get; set; }
    }

    /// <summary>
    /// The sorted property and its direction (Ascending or Descending).
    /// </summary>
    public class QuerySorting
    {
        public string Property { get; set; }

        public string Direction { get; set; }
    }

    /// <summary>
    /// How many rows to skip.
    /// </summary>
    public class QueryOffset
    {
        public int OffsetValue { get; set; }
    }

    /// <summary>
    /// How many rows to return at most.
    /// </summary>
    public class QueryLimit
    {
        public int LimitValue { get; set; }
    }
}
