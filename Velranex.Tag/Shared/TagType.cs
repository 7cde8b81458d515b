namespace Velranex.Tag.Shared
{
    /// <summary>
    /// What a tag is put on; the tag page lists the patient tags.
    /// </summary>
    public enum TagType
    {
        Patient
    }
}
