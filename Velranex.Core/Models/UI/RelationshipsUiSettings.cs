namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Settings of the relationship pages: the relationship list and the relationship types.
    /// </summary>
    public class RelationshipsUiSettings
    {
        public RelationshipListUiSettings Relationships { get; set; }

        public RelationshipTypesUiSettings RelationshipTypes { get; set; }
    }
}
