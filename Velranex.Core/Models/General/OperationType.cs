namespace Velranex.Core.Models.General
{
    /// <summary>
    /// Whether a dialog creates a new element or edits an existing one; the callers' other names
    /// for these (Add, New, Update, Modify) share their values.
    /// </summary>
    public enum OperationType
    {
        Create,
        Edit,
        Add = Create,
        New = Create,
        Update = Edit,
        Modify = Edit
    }
}
