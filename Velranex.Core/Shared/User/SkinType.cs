namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Fitzpatrick skin type.
    /// </summary>
    public enum SkinType
    {
        TypeI,
        TypeII,
        TypeIII,
        TypeIV,
        TypeV,
        TypeVI
    }
}
