namespace Velranex.Core.Shared.UI
{
    /// <summary>
    /// An operation the UI settings enable on a screen.
    /// </summary>
    public enum UiOperation
    {
        Create,
        Read,
        View,
        Update,
        Edit,
        Insert,
        Delete,
        ChangePassword,
        EditUsername,
        EditRemark,
        Complete,
        Uncomplete,
        Resend,
        OverrideCommChannels
    }
}
