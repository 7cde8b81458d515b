namespace Velranex.Core.Shared.Query
{
    /// <summary>
    /// The kind of entity a saved query runs on.
    /// </summary>
    public enum QueryTypeName
    {
        User,
        UserRelationship
    }
}
