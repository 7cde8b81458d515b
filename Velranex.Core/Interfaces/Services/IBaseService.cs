using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;

namespace Velranex.Core.Interfaces.Services
{
    /// <summary>
    /// Client of the backend's base endpoints.
    /// </summary>
    public interface IBaseService
    {
        /// <summary>
        /// The model types of the catalogues the backend serves, by name.
        /// </summary>
        List<Type> BaseTypes { get; }

        /// <summary>
        /// Rows of the catalogue of type T, filtered, sorted and paged as the query says.
        /// </summary>
        Task<List<T>> GetBase<T>(QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);

        /// <summary>
        /// Rows of the catalogue whose model type is given at run time.
        /// </summary>
        Task<List<EntityBase>> GetBase(Type baseType, QueryObject? query = null, BackendResultDelegate? onSuccess = null, BackendResultDelegate? onLogicError = null, BackendResultDelegate? onSyntaxError = null, BackendResultDelegate? onUnspecifiedError = null);
    }
}
