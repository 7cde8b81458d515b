using Velranex.Prescription.Interfaces.Services;

namespace Velranex.Prescription.Implementations.Services
{
    /// <summary>
    /// Dispensing in EESZT; the module registers it and no screen calls it.
    /// </summary>
    public class EesztDispenseService : IEesztDispenseService
    {
    }
}
