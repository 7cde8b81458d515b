namespace Velranex.Core.Models.General.Popup
{
    /// <summary>
    /// Texts and kind of a message dialog; empty texts get the defaults of the kind.
    /// </summary>
    public class PopupSettings
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string CancelButtonText { get; set; }

        public string ConfirmButtonText { get; set; }

        public DialogType Type { get; set; }

        public object? Item { get; set; }
    }
}
