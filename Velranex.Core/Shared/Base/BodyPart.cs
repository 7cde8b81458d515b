namespace Velranex.Core.Shared.Base
{
    /// <summary>
    /// Region of the body a disease guide entry refers to.
    /// </summary>
    public enum BodyPart
    {
        Head,
        Neck,
        Chest,
        Abdomen,
        Back,
        Arms,
        Legs,
        Skin,
        Other
    }
}
