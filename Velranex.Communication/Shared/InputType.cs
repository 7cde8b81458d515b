namespace Velranex.Communication.Shared
{
    /// <summary>
    /// How the sender fills a template's manual parameter: typed text or a choice from its options.
    /// </summary>
    public enum InputType
    {
        Text,
        DropDown
    }
}
