namespace Velranex.Prescription.Shared.Common
{
    /// <summary>
    /// The change still to be sent for a product line of a form. The forms name the same states
    /// differently, so the names are aliases: a line loaded from the backend is Sync; a line added
    /// on the form is New (Add, Create, NoChange); an edited stored line is Modify (Edit,
    /// ModifyProduct); a stored line marked for removal is Delete (DeleteProduct).
    /// </summary>
    public enum ProductOperation
    {
        Sync,
        New,
        Add = New,
        Create = New,
        NoChange = New,
        Modify,
        Edit = Modify,
        ModifyProduct = Modify,
        Delete,
        DeleteProduct = Delete
    }
}
