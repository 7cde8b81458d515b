namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// Sex of a person.
    /// </summary>
    public enum Sex
    {
        Male,
        Female
    }
}
