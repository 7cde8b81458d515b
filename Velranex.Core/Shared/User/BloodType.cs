namespace Velranex.Core.Shared.User
{
    /// <summary>
    /// ABO and Rh blood type.
    /// </summary>
    public enum BloodType
    {
        APositive,
        ANegative,
        BPositive,
        BNegative,
        ABPositive,
        ABNegative,
        ZeroPositive,
        ZeroNegative
    }
}
