namespace Velranex.Core.Models.General.Popup
{
    /// <summary>
    /// How a dialog was closed: PopupService answers None, Cancel or Confirm; the callers' other
    /// names for confirming and cancelling share those values.
    /// </summary>
    public enum PopupDialogResult
    {
        None,
        Cancel,
        Confirm,
        Yes = Confirm,
        Ok = Confirm,
        OKCancel_Ok = Confirm,
        Selected = Confirm,
        YesButton = Confirm,
        AcceptOption = Confirm,
        Negative = Cancel,
        Cancelled = Cancel,
        CloseButton = Cancel,
        Failure = Cancel
    }
}
