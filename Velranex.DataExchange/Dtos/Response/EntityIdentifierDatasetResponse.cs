using Velranex.Core.Shared.General;

namespace Velranex.DataExchange.Dtos.Response
{
    /// <summary>
    /// An identifier dataset of a plan as the backend sends it.
    /// </summary>
    public class EntityIdentifierDatasetResponse
    {
        public int? DatasetIndex { get; set; }

        public string? DatasetName { get; set; }

        public LocalizedString? Name { get; set; }

        public LocalizedString? Description { get; set; }
    }
}
