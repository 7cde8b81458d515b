namespace Velranex.DataExchange.Dtos.Response
{
    /// <summary>
    /// A source dataset of a plan as the backend sends it.
    /// </summary>
    public class SourceDatasetResponse : EntityIdentifierDatasetResponse
    {
        public bool Overwrite { get; set; }

        public bool CheckUnique { get; set; }

        public bool Mandatory { get; set; }
    }
}
