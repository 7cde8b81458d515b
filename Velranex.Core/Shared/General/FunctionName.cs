namespace Velranex.Core.Shared.General
{
    /// <summary>
    /// A function of a module that the user's module settings switch on or off.
    /// </summary>
    public enum FunctionName
    {
        List,
        Details,
        Create,
        Edit,
        Delete,
        Export
    }
}
