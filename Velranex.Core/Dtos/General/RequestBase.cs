/*
 * Abstract base for request types with no members; its constructor is protected.
 */
namespace Velranex.Core.Dtos.General
{
    public abstract class RequestBase
    {
        protected RequestBase()
        { }
    }
}
