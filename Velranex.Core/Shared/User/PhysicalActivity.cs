namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// Level of a person's everyday physical activity.
    /// </summary>
    public enum PhysicalActivity
    {
        Sedentary,
        Light,
        Moderate,
        Active,
        VeryActive
    }
}
