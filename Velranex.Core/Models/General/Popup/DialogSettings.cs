namespace Velranex.Core.Models.General.Popup
{
    /// <summary>
    /// The value and title a form dialog opens with, and whether it is disabled or read-only.
    /// </summary>
    public class DialogSettings<T>
    {
        public T? Value { get; set; }

        public string? Title { get; set; }

        public bool Disabled { get; set; }

        public bool ReadOnly { get; set; }
    }
}
