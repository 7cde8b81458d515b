namespace Velranex.Prescription.Implementations.Settings
{
    /// <summary>
    /// How a month splits into reporting periods; the value is the number of periods.
    /// </summary>
    public enum ReportDecadeType
    {
        MonthlyCount = 1,
        TwoPartsPerMonth = 2,
        FourPartsPerMonth = 4
    }
}
