namespace Velranex.Core.Models.Db
{
    /// <summary>
    /// A stored prescription as the backend keeps it; the views name its key in filters.
    /// </summary>
    public class PrescriptionRecord
    {
        public int EntryId { get; set; }
    }
}
