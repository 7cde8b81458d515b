namespace Velranex.Prescription.Implementations.Settings
{
    /// <summary>
    /// A period of the month (quarters One to Four; halves use Two and Four); 0 is none chosen.
    /// </summary>
    public enum ReportDecadeIntervalType
    {
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4
    }
}
