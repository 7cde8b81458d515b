namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// NEAK financing data of dispensed prescriptions. Its calls come with the finance screens
    /// (the finance part of the module).
    /// </summary>
    public interface IFinanceService
    {
    }
}
