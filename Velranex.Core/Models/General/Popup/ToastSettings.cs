namespace Velranex.Core.Models.General.Popup
{
    /// <summary>
    /// Text and severity of a toast; ManualClose keeps it until the user closes it.
    /// </summary>
    public class ToastSettings
    {
        public string Message { get; set; }

        public ToastType Type { get; set; }

        public bool ManualClose { get; set; }
    }
}
