namespace Velranex.Prescription.Interfaces.Services
{
    /// <summary>
    /// Dispensing in EESZT. The module registers it; no screen calls it, as booking and
    /// dispensing reach EESZT through <see cref="IDispenseService"/> on the backend.
    /// </summary>
    public interface IEesztDispenseService
    {
    }
}
