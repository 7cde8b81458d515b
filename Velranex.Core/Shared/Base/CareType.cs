namespace Velranex.Core.Shared.Base
{
    /// <summary>
    /// Form of care a procedure belongs to.
    /// </summary>
    public enum CareType
    {
        Outpatient,
        Inpatient,
        DayCare
    }
}
