namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Family relation of a relative in the family anamnesis.
    /// </summary>
    public enum RelationshipType
    {
        Mother,
        Father,
        Sibling,
        Child,
        Grandparent,
        Other
    }
}
